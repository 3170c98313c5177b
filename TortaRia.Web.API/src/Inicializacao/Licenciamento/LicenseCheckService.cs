/*
 * Checks or initializes the product license for a signed-in user. It builds a
 * DadoConexaoLicenciamento from the SAP environment, the user's SAP code and this assembly's file
 * version, and hands it to IValidadorDeLicenciamento.
 */
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using System.Diagnostics;
using System.Reflection;

namespace TortaRia.Web.API.Inicializacao.Licenciamento
{
    public class LicenseCheckService
    {
        private readonly IValidadorDeLicenciamento _validadorDeLicenciamento;

        public LicenseCheckService(IValidadorDeLicenciamento validadorDeLicenciamento)
        {
            _validadorDeLicenciamento = validadorDeLicenciamento;
        }

        private string ObterVersao()
        {
            var asm = Assembly.GetExecutingAssembly();
            var fvi = FileVersionInfo.GetVersionInfo(asm.Location);
            // Reads the file version of the running assembly; an assembly without one gives an
            // empty version string.
            return fvi.FileVersion ?? string.Empty;
        }

        public void CheckLicense(Ambiente ambiente, UsuarioESenha usuarioESenha)
        {
            // SevidorSld is always empty and VerificarLicenca is always false here. Database
            // access uses the environment's server, company database and database credentials.
            var conexao = new DadoConexaoLicenciamento
            {
                ProdutoNome = Seguranca.ProdutoNome,
                VersaoAddon = ObterVersao(),
                NomeDoUsuarioSap = usuarioESenha.ObterCodigoDoUsuarioSap(),
                SevidorSld = string.Empty,
                VerificarLicenca = false,
                EhHana = ambiente.IsHana,
                NomeBancoDeDados = ambiente.CompanyDb,
                Servidor = ambiente.Server,
                UsuarioDb = ambiente.DbUser,
                SenhaDb = ambiente.DbPassword
            };
            _validadorDeLicenciamento.ChecarOuInicializarLicenca(conexao);
        }
    }
}
