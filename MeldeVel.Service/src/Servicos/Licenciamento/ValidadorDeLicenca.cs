/*
 * Collects the connection details a license check needs and passes them to an injected
 * IValidadorDeLicenciamento, which does the verification itself. The constructor takes every
 * collaborator from the static service provider, so that provider must be built before an instance
 * is created. ChecarOuInicializarLicenca reads the executing assembly's version, the SAP user,
 * server and database credentials from the connection service, and the installation number of the
 * connected company. It then fills SevidorSld by trying the link stored in the database first, and
 * falls back to the server fields of a live SAPbobsCOM company.
 */
using MeldeVel.Dominio.Licenciamentos;
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;

namespace MeldeVel.Service.Servicos.Licenciamento;

public class ValidadorDeLicenca : IValidadorDeLicenca
{
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ITodasInformacaoDoSistema _todasAsInformacaoDoSistema;

    private readonly IValidadorDeLicenciamento _validadorDeDeLicenciamento;

    /// <summary>
    /// GetRequiredService throws if a service is not registered, so construction fails unless all
    /// five services are in the provider.
    /// </summary>
    public ValidadorDeLicenca()
    {
        _controleDeTransacao = InjecaoDependenciaInfraServico.ServiceProvider
            .GetRequiredService<IControleDeTransacao>();
        _empresaDoSapConectada = InjecaoDependenciaInfraServico.ServiceProvider
            .GetRequiredService<IEmpresaDoSapConectada>();
        _usuarioConectado = InjecaoDependenciaInfraServico.ServiceProvider
            .GetRequiredService<IUsuarioConectado>();

        _todasAsInformacaoDoSistema = InjecaoDependenciaInfraServico.ServiceProvider
            .GetRequiredService<ITodasInformacaoDoSistema>();


        _validadorDeDeLicenciamento = InjecaoDependenciaInfraServico.ServiceProvider
            .GetRequiredService<IValidadorDeLicenciamento>();
    }

    public void VerificarLicenciamento(List<EmpresaLicenciamento> empresas)
    {
        // Delegates directly, with no checks of its own.
        _validadorDeDeLicenciamento.VerificarLicenciamento(empresas);
    }

    public void ChecarOuInicializarLicenca(string bancoDeDados)
    {
        // Version can be null, and VersaoAddon is then null as well.
        var versaoDoAddon = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        var servicoDeConexao =
            InjecaoDependenciaInfraServico.ServiceProvider.GetRequiredService<IInformacoesAmbiente>()
                .ServicoDeConexao;


        // The installation number is looked up by the connected company's CompanyDb, not by the
        // bancoDeDados argument.
        var informacaoDoSistema = _todasAsInformacaoDoSistema.ObterInformacaoDoSistema(_empresaDoSapConectada.CompanyDb);

        // SevidorSld starts empty and is filled afterwards, because the link lookup receives this
        // whole object. EhHana is true for any DBProviderEnum other than 0.
        DadoConexaoLicenciamento dadoConexaoLicenciamento = new()
        {
            ProdutoNome = Seguranca.ProdutoNome,
            VersaoAddon = versaoDoAddon,
            NomeDoUsuarioSap = servicoDeConexao.Connection.SAPUserName,

            SevidorSld = string.Empty,
            NumeroDaInstalacao = informacaoDoSistema.NumeroDaInstalacao,
            VerificarLicenca = false,

            EhHana = (servicoDeConexao.Connection.DBProviderEnum == 0) == false,
            NomeBancoDeDados = bancoDeDados,
            Servidor = servicoDeConexao.Connection.ServerName,
            InstanciaNome = servicoDeConexao.Connection.InstanceName,
            UsuarioDb = servicoDeConexao.Connection.DBUser,
            SenhaDb = servicoDeConexao.Connection.DBPassword
        };

        dadoConexaoLicenciamento.SevidorSld = ObterLinkSld(dadoConexaoLicenciamento);

        _validadorDeDeLicenciamento.ChecarOuInicializarLicenca(dadoConexaoLicenciamento);
    }

    private string ObterLinkSld(DadoConexaoLicenciamento dadoConexaoLicenciamento)
    {
        // A null, empty or whitespace-only link from the database falls through to the live
        // company.
        var linkSld = _validadorDeDeLicenciamento.ObterSLDLinkPeloBanco(dadoConexaoLicenciamento);
        if (!string.IsNullOrWhiteSpace(linkSld))
        {
            return linkSld;
        }

        return ObterLinkSldEmpresaSap();
    }

    private string ObterLinkSldEmpresaSap()
    {
        var company = _controleDeTransacao.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);

        return ObterCaminhoDoSld(company);
    }

    public string ObterCaminhoDoSld(SAPbobsCOM.ICompany company)
    {
        var servidorSld = company.LicenseServer;
        servidorSld = string.IsNullOrWhiteSpace(servidorSld) ? company.SLDServer : servidorSld;

        if (string.IsNullOrWhiteSpace(servidorSld))
        {
            servidorSld = (company.Server ?? string.Empty).Split(':').FirstOrDefault() ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(servidorSld))
            {
                servidorSld += ":40000";
            }
        }

        if (!servidorSld.Contains("https://"))
        {
            servidorSld = "https://" + servidorSld;
        }
        return servidorSld;
    }
}
