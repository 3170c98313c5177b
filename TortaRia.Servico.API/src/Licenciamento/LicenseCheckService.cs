/*
 * Builds the connection data for a license check from the configured environment and hands it to
 * the licensing validator. The add-on version comes from the running assembly's file version, and
 * the product name comes from Seguranca.
 */
using System.Diagnostics;
using System.Reflection;
using TortaRia.InjecaoDependencia.Licenciamentos;
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using MeldeVel.Dominio.AutorizacoesDeUsuario;

namespace TortaRia.Servico.API.Licenciamento;

public class LicenseCheckService(IValidadorDeLicenciamento validadorDeLicenciamento)
{
    private string ObterVersao()
    {
        var assembly = Assembly.GetExecutingAssembly();
        var versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
        // An assembly file without version information yields an empty string instead of null.
        return versionInfo.FileVersion ?? string.Empty;
    }

    public void CheckLicense(Ambiente ambiente)
    {
        // The database server, name, credentials and SAP user are copied from the environment,
        // while VerificarLicenca is always sent as false and SevidorSld as empty.
        var objConexao = new DadoConexaoLicenciamento
                         {
                             ProdutoNome = Seguranca.ProdutoNome,
                             VersaoAddon = ObterVersao(),
                             SevidorSld = string.Empty,
                             VerificarLicenca = false,
                             EhHana = ambiente.IsHana,
                             NomeBancoDeDados = ambiente.CompanyDb,
                             Servidor = ambiente.Server,
                             UsuarioDb = ambiente.DbUser,
                             SenhaDb = ambiente.DbPassword,
                             NomeDoUsuarioSap = ambiente.SapUser
                         };

        validadorDeLicenciamento.ChecarOuInicializarLicenca(objConexao);
    }
}
