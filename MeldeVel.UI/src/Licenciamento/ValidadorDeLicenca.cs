using System.Reflection;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;
using MeldeVel.UI.Inicializacao;
using Nampula.DI;
using TortaRia.InjecaoDependencia.Licenciamentos;

namespace MeldeVel.UI.Licenciamento;

/// <summary>
/// The add-on's licence check: builds the licence connection data from the client's connection
/// and hands checking or initialising the licence to IValidadorDeLicenciamento, as the service's
/// validator does from its own connection. The add-on checks its licence only here, at the start
/// (the service's jobs check each company's licence before their work), so the licence server is
/// asked each time.
/// </summary>
public class ValidadorDeLicenca : IValidadorDeLicenca
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly ITodasInformacaoDoSistema _todasAsInformacaoDoSistema;
    private readonly IValidadorDeLicenciamento _validadorDeDeLicenciamento;

    public ValidadorDeLicenca()
    {
        _empresaDoSapConectada = InjecaoDependenciaInfraUi.Resolve<IEmpresaDoSapConectada>(this);
        _todasAsInformacaoDoSistema = InjecaoDependenciaInfraUi.Resolve<ITodasInformacaoDoSistema>(this);
        _validadorDeDeLicenciamento = InjecaoDependenciaInfraUi.Resolve<IValidadorDeLicenciamento>(this);
    }

    public void VerificarLicenciamento(List<EmpresaLicenciamento> empresas)
    {
        _validadorDeDeLicenciamento.VerificarLicenciamento(empresas);
    }

    public void ChecarOuInicializarLicenca(string bancoDeDados)
    {
        var conexao = Connection.Instance.ConnectionParameter;
        var informacaoDoSistema = _todasAsInformacaoDoSistema.ObterInformacaoDoSistema(_empresaDoSapConectada.CompanyDb);

        var dadoConexaoLicenciamento = new DadoConexaoLicenciamento
        {
            ProdutoNome = Seguranca.ProdutoNome,
            VersaoAddon = Assembly.GetExecutingAssembly().GetName().Version?.ToString(),
            NomeDoUsuarioSap = conexao.UserName,
            SevidorSld = string.Empty,
            NumeroDaInstalacao = informacaoDoSistema.NumeroDaInstalacao,
            VerificarLicenca = true,
            EhHana = Connection.Instance.IsHana,
            NomeBancoDeDados = bancoDeDados,
            Servidor = conexao.Server,
            UsuarioDb = conexao.DBUser,
            SenhaDb = conexao.DBPassword
        };
        dadoConexaoLicenciamento.SevidorSld = _validadorDeDeLicenciamento.ObterSLDLinkPeloBanco(dadoConexaoLicenciamento);

        _validadorDeDeLicenciamento.ChecarOuInicializarLicenca(dadoConexaoLicenciamento);
    }
}
