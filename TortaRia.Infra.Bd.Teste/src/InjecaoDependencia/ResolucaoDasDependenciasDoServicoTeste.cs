/*
 * Fills one ServiceCollection in four steps. First come the fixed context values, then the
 * infrastructure repositories and factories, then the domain registrations and finally the
 * database registrations of TortaRia.InjecaoDependencia. The test then builds a provider with
 * ValidateOnBuild, so building fails when any registered implementation type has a constructor
 * parameter with no registration. Validation cannot look inside factory lambdas, so what a lambda
 * resolves, such as the two factories of ControleDeTransacoes, is checked only through those
 * services' own registrations. The test passes only if building and disposing the provider throws
 * nothing.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.InjecaoDependencia;
using TortaRia.InjecaoDependencia.Licenciamentos;
using DominioMeldeVel = MeldeVel.Dominio;
using Linq2Db = MeldeVel.Infra.BancoDeDados.Linq2Db;

namespace TortaRia.Infra.Bd.Teste.InjecaoDependencia;

/// <summary>
/// Builds the service collection the way the Windows service does at start-up (the context values
/// of SetStartup, the shared registrations and the SAP repositories without Service Layer of
/// InjecaoDependenciaInfraServico, then TortaRia.InjecaoDependencia's domain and database registrations) and has the
/// container check, without creating them, that every registered service can be built from what is
/// registered (several repositories read the company database in their constructors, which is not
/// here). The service's own net48 classes (its API module and its licence wrapper) are left out.
/// </summary>
public class ResolucaoDasDependenciasDoServicoTeste
{
    [Fact]
    public void TodoServicoRegistradoPeloServicoDoWindowsResolve()
    {
        // The order matters. For a service registered more than once,
        // Microsoft.Extensions.DependencyInjection resolves the last registration, so a later call
        // can replace an entry made by an earlier one.
        var servicos = new ServiceCollection();
        RegistrarContextoComoOServico(servicos);
        RegistrarInfraComoOServico(servicos);
        // Runs after the local registrations, so any interface it registers again takes precedence
        // over the version registered above.
        InjecaoDependenciasParaDominio.CarregarInjecaoDependenciaDominio(servicos);
        InjecaoDependenciasParaInfraBanco.CarregarInjecaoDependenciaParaInfra(servicos);

        // Record.Exception catches what BuildServiceProvider throws instead of letting it end the
        // test. With ValidateOnBuild, that is an AggregateException whose message lists every
        // service that could not be constructed. Dispose releases the provider once it has been
        // built.
        var falha = Record.Exception(() => servicos.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true }).Dispose());

        // Assert.True with the exception's message, rather than Assert.Null, puts the container's
        // list of failing services into the test output.
        Assert.True(falha == null, falha?.Message);
    }

    private static void RegistrarContextoComoOServico(IServiceCollection servicos)
    {
        // These values are only data. The provider is validated, never asked for a service, so the
        // server named here is not contacted.
        var conexao = new DbConnectionString { Server = "localhost", CompanyDb = "SBODEMOBR", BancoDoAddon = "IntegrationBank" };
        // Created once outside the lambdas, so every scope receives this same object. It is also
        // handed to ControleDeTransacoes, so both work on one shared instance.
        var empresaDoSapConectada = new EmpresaDoSapConectadaParaTeste(false, false) { CompanyDb = conexao.CompanyDb };
        // Created once as well and returned by its lambda to every scope. A Loose Moq object
        // answers its members with default values.
        var sboCompany = new Mock<ISboCompany<ICompany>>().Object;

        // Most lambdas below build a new object per scope; only those returning the locals above
        // share one instance.
        servicos.AddScoped<IInformacoesAmbiente>(_ => new InformacoesAmbiente { NomeMaquina = Environment.MachineName });
        servicos.AddScoped<IDbConnectionString>(_ => conexao);
        servicos.AddScoped<IDbConnectionStringApi>(_ => new Mock<IDbConnectionStringApi>().Object);
        servicos.AddScoped<IBancoDeDadosAddon>(_ => new BancoDeDadosAddon { BancoDeDados = conexao.BancoDoAddon });
        servicos.AddScoped<ITipoDeAmbiente>(_ => new TipoDeAmbiente { AmbienteCloud = false });
        servicos.AddScoped<ITiposDeConexaoComBancoDeDados>(_ => new TiposDeConexaoComBancoDeDados { EhHana = false });
        servicos.AddScoped<IEmpresaLogada>(_ => new EmpresaLogadaParaTeste { CompanyDb = conexao.CompanyDb });
        servicos.AddScoped<IEmpresaDoSapConectada>(_ => empresaDoSapConectada);
        servicos.AddScoped<IUsuarioConectado>(_ => new UsuarioConectadoParaTeste { UserId = 1 });
        servicos.AddScoped<ISboCompany<ICompany>>(_ => sboCompany);
        // The factory lambda resolves ISboCompanyFactory and IDataConnectionFactory only when
        // IControleDeTransacao is first requested in a scope, so this registration alone does not
        // make validation check them.
        servicos.AddScoped<IControleDeTransacao>(x => new ControleDeTransacoes(
            x.GetRequiredService<ISboCompanyFactory>(), x.GetRequiredService<IDataConnectionFactory>(), empresaDoSapConectada));
        // Both local-company entries point at the same CompanyDb as the connection string.
        servicos.AddScoped<IEmpresaLocal>(_ => new EmpresaLocal { BancoDeDados = conexao.CompanyDb });
        servicos.AddScoped<IEmpresaLocalLogada>(_ => new EmpresaLocalLogada { BancoDeDados = conexao.CompanyDb });
    }

    private static void RegistrarInfraComoOServico(IServiceCollection servicos)
    {
        // Each interface is paired with its Linq2Db class, and validation inspects that class's
        // constructor. A repository whose constructor needs a service missing from this list makes
        // the test fail.
        servicos.AddScoped<DominioMeldeVel.Sbo.CamposDeUsuario.ITodosOsCamposDeUsuariosDoSap, Linq2Db.Sbo.CamposDeUsuario.TodosOsCamposDeUsuariosDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.Documentos.ITodosOsDocumentosDoSap, Linq2Db.Sbo.Documentos.TodosOsDocumentosDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.ExtratosBancarios.ITodosOsSboExtratoBancario, Linq2Db.Sbo.ExtratosBancarios.TodosOsSboExtratoBancario>();
        servicos.AddScoped<DominioMeldeVel.Sbo.Adiantamentos.ITodosOsAdiantamentoDeCliente, Linq2Db.Sbo.Adiantamentos.TodosOsAdiantamentoDeCliente>();
        servicos.AddScoped<DominioMeldeVel.Sbo.ContasRecebers.ITodosOsContasAReceberDoSap, Linq2Db.Sbo.ContasRecebers.TodosOsContasAReceberDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.LancamentosContabil.ITodosOsLancamentoContabilDoSap, Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.LancamentosContabil.ITodosOsLancamentoContabilLinhaDoSap, Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilLinhaDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.NotasFiscal.ITodasAsNotasFiscalXmlDoSap, Linq2Db.Sbo.NotasFiscal.TodasAsNotasFiscalXmlDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.ReconciliacoesInterna.ITodasAsReconciliacaoInternaSap, Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.BoletosSap.ITodosOsBoletoReceberDoSap, Linq2Db.Sbo.BoletosSap.TodosOsBoletoReceberDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.ReconciliacoesExternas.ITodasAsReconciliacaoExternaSap, Linq2Db.Sbo.ReconciliacoesExternas.TodasAsReconciliacaoExternaSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.PreLancamentoContabil.ITodosOsPreLancamentoContabilSap, Linq2Db.Sbo.PreLancamentosContabil.TodosOsPreLancamentoContabilSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.ConsultasFormatada.ITodasAsConsultaFormatadaDoSap, Linq2Db.Sbo.ConsultasFormatada.TodasAsConsultaFormatadaDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.DepositosCheque.ITodosOsDepositoChequeSap, Linq2Db.Sbo.DepositosCheque.TodosOsDepositoChequeSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.AnexosDocumentos.ITodosOsAnexosSbo, Linq2Db.Sbo.AnexosDocumentos.TodosOsAnexosSbo>();
        servicos.AddScoped<DominioMeldeVel.Sbo.Documentos.ITodasAsParcelasDosDocumentosDoSap, Linq2Db.Sbo.Documentos.TodasAsParcelasDosDocumentosDoSap>();
        servicos.AddScoped<DominioMeldeVel.Comum.ListaDeSelecao.ITodasListaDeSelecao<DominioMeldeVel.Parceiros.Parceiro>, Linq2Db.Parceiros.TodosOsParceiros>();
        servicos.AddScoped<DominioMeldeVel.Sbo.ContasPagar.ITodosOsContaPagarDoSap, Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap>();
        servicos.AddScoped<DominioMeldeVel.Sbo.Depositos.ITodosOsDepositoSap, Linq2Db.Sbo.Depositos.TodosOsDepositoSap>();
        servicos.AddScoped<DominioMeldeVel.Parceiros.ITodosOsParceiros, Linq2Db.Parceiros.TodosOsParceiros>();
        servicos.AddScoped<DominioMeldeVel.Parceiros.ITodasAsContasBancariasDoParceiro, Linq2Db.Parceiros.TodasAsContasBancariasDoParceiro>();
        servicos.AddScoped<DominioMeldeVel.Parceiros.ITodosOsParceiroContato, Linq2Db.Parceiros.TodosOsParceiroContato>();
        servicos.AddScoped<DominioMeldeVel.Pagamentos.OrdemDePagamento.ContasAPagar.ITodasAsContasAPagar, Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar.TodasAsContasAPagar>();
        servicos.AddScoped<DominioMeldeVel.Pagamentos.OrdemDePagamento.ContasAPagar.ITodasAsTransacoesDeStatusDeBaixa, Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar.TodasAsTransacoesDeStatusDeBaixa>();
        // Concrete registrations let consumers take these classes directly, not through an
        // interface. Without them, such a constructor parameter would fail validation.
        servicos.AddScoped<Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilLinhaDoSap>();
        servicos.AddScoped<Linq2Db.Parceiros.TodosOsParceiros>();
        servicos.AddScoped<Linq2Db.Parceiros.ConversaoParceiroEmXml>();

        // Singletons are built at most once per provider, while ISboCompanyFactory is scoped, so
        // each scope gets its own factory.
        servicos.AddSingleton<IUserFieldRepository, UserFieldRepository>();
        servicos.AddScoped<ISboCompanyFactory, SboCompanyFactory>();
        servicos.AddSingleton<IDataConnectionFactory, DataConnectionFactory>();
        servicos.AddSingleton<MapeamentoCache>();
        servicos.AddSingleton<IMeldeVelMigrationRunner, MeldeVelMigrationRunner>();
        servicos.AddSingleton<IMeldeVelCobrancaMigrationRunner, MeldeVelCobrancaMigrationRunner>();
        // A Loose Moq object satisfies IDefaultNamespace; its members return default values such
        // as null, zero or false.
        servicos.AddSingleton<IDefaultNamespace>(_ => new Mock<IDefaultNamespace>().Object);
        servicos.AddSingleton<ITableUserRepository, UserTableRepository>();
        servicos.AddSingleton<IVersionInfoSbo, VersionInfoSbo>();
        servicos.AddSingleton<IVersionRepositorySbo, VersionRepositorySbo>();
        // The scoped licence validator's constructor dependencies, like those of every type-mapped
        // registration, are part of what validation checks.
        servicos.AddScoped<IValidadorDeLicenciamento, MeldeVel.Service.Servicos.Licenciamento.ValidadorDeLicenciamento>();
        servicos.AddScoped<IServicoDeExtracaoDeDados, ServicoDeExtracaoDeDados>();
        // The service's licence wrapper (net48) checks the licence at every job; here only its place is taken.
        servicos.AddScoped(_ => new Mock<DominioMeldeVel.Licenciamentos.IValidadorDeLicenca>().Object);
    }
}
