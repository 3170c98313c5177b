/*
 * Registers the database and SAP Business One infrastructure for the service API in a Microsoft
 * dependency-injection collection. The Ambiente settings decide whether the SAP repositories use
 * Service Layer implementations or DI API implementations.
 * AdicionarBindingsScopedParaInfraServicoApi is the entry point: it turns the Ambiente into one
 * DbConnectionString, registers the connection and session objects derived from it, and then
 * registers one of the two repository sets. A static ServiceProvider is rebuilt from the
 * collection at several points so registration code can resolve what it has already registered.
 * Resolve<T> reads from that provider, and the final provider is also handed to
 * PadraoParaInjecaoDependeciaDb.
 */
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Servico.API.Inicializacao;

public static partial class InjecaoDependenciasParaInfraBancoServicoApi
{
    /// <summary>
    /// Ignores its receiver and reads only from the static provider. It therefore sees only
    /// registrations that existed when AtualizarProvider last ran, returns null for a type not
    /// registered by then, and needs AtualizarProvider to have run at least once.
    /// </summary>
    public static T? Resolve<T>(this object? obj) where T : class
    {
         return ServiceProvider.GetService<T>();
    }

    public static readonly string ServiceIdExeArgumentName = "registered_service_id";

    /// <summary>
    /// Shared by every caller of this class and replaced on each AtualizarProvider call.
    /// </summary>
    private static IServiceProvider ServiceProvider { get; set; }

    private static void AtualizarProvider(this IServiceCollection services)
    {
        // Builds a fresh provider snapshot of the collection as it stands now. Services added
        // afterwards stay invisible to Resolve until the next call, which is why the registration
        // code rebuilds before each group of Resolve calls.
        ServiceProvider = services.BuildServiceProvider();
    }

    /// <summary>
    /// A single call gives callers every infrastructure binding for the given environment plus a
    /// rebuilt ServiceProvider.
    /// </summary>
    public static void AdicionarBindingsScopedParaInfraServicoApi(this IServiceCollection serviceCollection,
        Ambiente ambiente)
    {
        AdicionarScopedParaInfraBancoIntegridade(serviceCollection, ambiente);
    }

    private static void AdicionarScopedParaInfraBancoIntegridade(this IServiceCollection serviceCollection,
        Ambiente ambiente)
    {
        // Every registration below closes over this single instance.
        var dbConnectionString = ObterConnectionString(ambiente);

        // All three connection-string interfaces return the same captured object, so although they
        // are registered as scoped, every scope shares one instance.
        serviceCollection.AddScoped<IDbConnectionString>((_) => dbConnectionString);
        serviceCollection.AddScoped<IDbConnectionStringApi>((_) => dbConnectionString);
        serviceCollection.AddScoped<IDbConnectionStringByServico>(_ => dbConnectionString);
        serviceCollection.AddScoped<IDataConnectionFactory, DataConnectionFactory>();
        serviceCollection.AddScoped<MapeamentoCache>();
        // EmpresaLogada, BancoDeDadosAddon, TipoDeAmbiente, EmpresaLocalLogada, UsuarioConectado
        // and TiposDeConexaoComBancoDeDados are created anew in each scope, but all copy their
        // values from the shared connection string.
        serviceCollection.AddScoped<IEmpresaLogada>((ctx) => new EmpresaLogada { CompanyDb = dbConnectionString.CompanyDb });
        // Unlike the objects registered around it, this one is built once here and returned to
        // every scope.
        var empresaDoSapConectada = new EmpresaDoSapConectada
            (dbConnectionString.AmbienteCloud, dbConnectionString.IsHana) { CompanyDb = dbConnectionString.CompanyDb };
        serviceCollection.AddScoped<IEmpresaDoSapConectada>((_) => empresaDoSapConectada);

        serviceCollection.AddScoped<IBancoDeDadosAddon>((ctx) => new BancoDeDadosAddon { BancoDeDados = dbConnectionString.BancoDeDadosDoAddon });
        serviceCollection.AddScoped<ITipoDeAmbiente>((ctx) => new TipoDeAmbiente
        {
            AmbienteCloud = dbConnectionString.AmbienteCloud
        });

        serviceCollection.AddScoped<IEmpresaLocalLogada>((ctx) => new EmpresaLocalLogada { BancoDeDados = dbConnectionString.CompanyDb });
        serviceCollection.AddScoped<IUsuarioConectado>((ctx) => new UsuarioConectado
        {
            UserName = dbConnectionString.UserName,
            Password = dbConnectionString.Password
        });
        // Must be registered before the branch below, because the DI API path resolves
        // ITiposDeConexaoComBancoDeDados while it is still registering services.
        serviceCollection.AddScoped<ITiposDeConexaoComBancoDeDados>((ctx) => new TiposDeConexaoComBancoDeDados
        {
            EhHana = dbConnectionString.IsHana
        });

        // Service Layer bindings are chosen only when the flag is set and a Service Layer value is
        // present. For example, UseServiceLayer true with an empty ServiceLayer string falls back
        // to the DI API bindings.
        if (ambiente.UseServiceLayer && !String.IsNullOrEmpty(ambiente.ServiceLayer))
        {
            AdicionarScopedParaSboComServiceLayer(serviceCollection);
        }
        else
        {
            AdicionarScopedParaSboSemServiceLayer(serviceCollection);
        }

        // Rebuilds after the branch so the published provider contains the repository bindings
        // from whichever path ran.
        AtualizarProvider(serviceCollection);

        // Exposes the same provider and collection through PadraoParaInjecaoDependeciaDb's static
        // properties.
        PadraoParaInjecaoDependeciaDb.ServiceProvider = ServiceProvider;
        PadraoParaInjecaoDependeciaDb.ServiceCollection = serviceCollection;
    }

    private static DbConnectionString ObterConnectionString(Ambiente ambiente)
    {
        // SapUser and SapPassword fall back to empty strings when null; the other settings are
        // copied as they are, nulls included.
        return new DbConnectionString(null, null)
        {
            IsHana = ambiente.IsHana,
            Server = ambiente.Server,
            DbUser = ambiente.DbUser,
            DbPassword = ambiente.DbPassword,
            CompanyDb = ambiente.CompanyDb,
            UserName = ambiente.SapUser ?? string.Empty,
            Password = ambiente.SapPassword ?? string.Empty,
            AmbienteCloud = ambiente.AmbienteCloud,
            BancoDoAddon = ambiente.BancoDoAddon,
            ServiceLayer = ambiente.ServiceLayer
        };
    }

    /// <summary>
    /// DI API path. It registers SboCompanyFactory and builds an SboApiCompany and a
    /// ControleDeTransacoes from objects resolved during registration, so the order of
    /// registrations and provider rebuilds matters.
    /// </summary>
    private static void AdicionarScopedParaSboSemServiceLayer(IServiceCollection serviceCollection)
    {
        // Rebuilds so that ITiposDeConexaoComBancoDeDados, registered before this method was
        // called, can be resolved below.
        AtualizarProvider(serviceCollection);
        serviceCollection.AddScoped<ISboCompanyFactory, SboCompanyFactory>();
        // This is a second registration of DataConnectionFactory for the same interface; Microsoft
        // DI resolves a single service from the last registration of its type.
        serviceCollection.AddScoped<IDataConnectionFactory, DataConnectionFactory>();

        // Resolved from the root provider, so the single SboApiCompany built here, and the
        // connection-type object it receives, are shared by every scope.
        var tiposDeConexao = serviceCollection.Resolve<ITiposDeConexaoComBancoDeDados>();
        var sboCompany = new SboApiCompany(tiposDeConexao!);
        serviceCollection.AddScoped<ISboCompany<SAPbobsCOM.ICompany>>((x) => sboCompany);

        // Rebuilds again so the factory and company registrations just added become resolvable.
        AtualizarProvider(serviceCollection);
        // The lambda below captures these three instances. Each scope gets a new
        // ControleDeTransacoes, but every one of them wraps these same objects taken from the
        // provider built above, not from the requesting scope.
        var companyFactory = serviceCollection.Resolve<ISboCompanyFactory>();
        var dataConnectionFactory = serviceCollection.Resolve<IDataConnectionFactory>();
        var empresaDoSapConectada = serviceCollection.Resolve<IEmpresaDoSapConectada>();
        serviceCollection.AddScoped<IControleDeTransacao>((x) =>
            new ControleDeTransacoes(companyFactory: companyFactory!,
                dataConnectionFactory: dataConnectionFactory!,
                empresaDoSapConectada: empresaDoSapConectada!)
        );
        serviceCollection.AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSap>();
        serviceCollection.AddScoped<ITodosOsDocumentosDoSap, TodosOsDocumentosDoSap>();
        serviceCollection.AddScoped<ITodosOsSboExtratoBancario, TodosOsSboExtratoBancario>();
        serviceCollection.AddScoped<ITodosOsAdiantamentoDeCliente, TodosOsAdiantamentoDeCliente>();
        serviceCollection.AddScoped<ITodosOsContasAReceberDoSap, TodosOsContasAReceberDoSap>();
        serviceCollection.AddScoped<ITodosOsLancamentoContabilDoSap, TodosOsLancamentoContabilDoSap>();
        serviceCollection.AddScoped<ITodosOsLancamentoContabilLinhaDoSap, TodosOsLancamentoContabilLinhaDoSap>();
        serviceCollection.AddScoped<ITodasAsNotasFiscalXmlDoSap, TodasAsNotasFiscalXmlDoSap>();
        serviceCollection.AddScoped<ITodasAsReconciliacaoInternaSap, TodasAsReconciliacaoInternaSap>();
        serviceCollection.AddScoped<ITodasAsReconciliacaoExternaSap, TodasAsReconciliacaoExternaSap>();
        serviceCollection.AddScoped<ITodosOsBoletoReceberDoSap, TodosOsBoletoReceberDoSap>();
        serviceCollection.AddScoped<ITodosOsPreLancamentoContabilSap, TodosOsPreLancamentoContabilSap>();
        serviceCollection.AddScoped<ITodasAsConsultaFormatadaDoSap, TodasAsConsultaFormatadaDoSap>();
        serviceCollection.AddScoped<ITodosOsDepositoChequeSap, TodosOsDepositoChequeSap>();
        serviceCollection.AddScoped<ITodosOsAnexosSbo, TodosOsAnexosSbo>();
        serviceCollection.AddScoped<ITodasAsParcelasDosDocumentosDoSap, TodasAsParcelasDosDocumentosDoSap>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<Parceiro>, TodosOsParceiros>();
        serviceCollection.AddScoped<ITodosOsContaPagarDoSap, TodosOsContaPagarDoSap>();
        serviceCollection.AddScoped<ITodosOsDepositoSap, TodosOsDepositoSap>();
        serviceCollection.AddScoped<ITodosOsParceiros, TodosOsParceiros>();
        serviceCollection.AddScoped<ITodasAsContasBancariasDoParceiro, TodasAsContasBancariasDoParceiro>();
        serviceCollection.AddScoped<ITodosOsParceiroContato, TodosOsParceiroContato>();
        serviceCollection.AddScoped<ITodasAsContasAPagar, TodasAsContasAPagar>();
        serviceCollection.AddScoped<ITodasAsTransacoesDeStatusDeBaixa, TodasAsTransacoesDeStatusDeBaixa>();
        serviceCollection.AddScoped<ConversaoParceiroEmXml>();
        // Registering concrete classes lets consumers request the class itself rather than an
        // interface.
        serviceCollection.AddScoped<TodosOsLancamentoContabilLinhaDoSap>();
        serviceCollection.AddScoped<TodosOsParceiros>();
        serviceCollection.AddScoped<ConversaoParceiroEmXml>();
    }

    /// <summary>
    /// Service Layer path: each repository interface bound on the DI API path is bound here to its
    /// Sl counterpart, and transaction control uses ControleDeTransacaoByRequest. Nothing is
    /// resolved during these registrations, so no provider rebuild happens here; the caller's
    /// rebuild after the branch picks them up.
    /// </summary>
    private static void AdicionarScopedParaSboComServiceLayer(IServiceCollection serviceCollection)
    {
        serviceCollection
            .AddScoped<IControleDeTransacao, ControleDeTransacaoByRequest>();
        serviceCollection
            .AddScoped<IServiceLayerApi, ServiceLayerApi>();
        serviceCollection
            .AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsDocumentosDoSap, TodosOsDocumentosDoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsSboExtratoBancario, TodosOsSboExtratoBancarioSl>();
        serviceCollection
            .AddScoped<ITodosOsAdiantamentoDeCliente, TodosOsAdiantamentoDeClienteSl>();
        serviceCollection
            .AddScoped<ITodosOsContasAReceberDoSap, TodosOsContasAReceberDoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsLancamentoContabilDoSap, TodosOsLancamentoContabilDoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsLancamentoContabilLinhaDoSap, TodosOsLancamentoContabilLinhaDoSapSl>();
        serviceCollection
            .AddScoped<ITodasAsNotasFiscalXmlDoSap, TodasAsNotasFiscalXmlDoSapSl>();
        serviceCollection
            .AddScoped<ITodasAsReconciliacaoInternaSap, TodasAsReconciliacaoInternaSapSl>();
        serviceCollection
            .AddScoped<ITodosOsBoletoReceberDoSap, TodosOsBoletoReceberDoSapSl>();
        serviceCollection
            .AddScoped<ITodasAsReconciliacaoExternaSap, TodasAsReconciliacaoExternaSapSl>();
        serviceCollection
            .AddScoped<ITodosOsPreLancamentoContabilSap, TodosOsPreLancamentoContabilSapSl>();
        serviceCollection
            .AddScoped<ITodasAsConsultaFormatadaDoSap, TodasAsConsultaFormatadaDoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsDepositoChequeSap, TodosOsDepositoChequeSapSl>();
        serviceCollection
            .AddScoped<ITodosOsAnexosSbo, TodosOsAnexosSboSl>();
        serviceCollection
            .AddScoped<ITodasAsParcelasDosDocumentosDoSap, TodasAsParcelasDosDocumentosDoSapSl>();
        serviceCollection
            .AddScoped<ITodasListaDeSelecao<Parceiro>, TodosOsParceirosSl>();
        serviceCollection
            .AddScoped<ITodosOsContaPagarDoSap, TodosOsContaPagarDoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsDepositoSap, TodosOsDepositoSapSl>();
        serviceCollection
            .AddScoped<ITodosOsParceiros, TodosOsParceirosSl>();
        serviceCollection
            .AddScoped<ITodasAsContasBancariasDoParceiro, TodasAsContasBancariasDoParceiroSl>();
        serviceCollection
            .AddScoped<ITodosOsParceiroContato, TodosOsParceiroContatoSl>();
        serviceCollection
            .AddScoped<ITodasAsContasAPagar, TodasAsContasAPagarSl>();
        serviceCollection
            .AddScoped<ITodasAsTransacoesDeStatusDeBaixa, TodasAsTransacoesDeStatusDeBaixaSl>();
        serviceCollection
            .AddScoped<TodosOsLancamentoContabilLinhaDoSapSl>();
        serviceCollection
            .AddScoped<TodosOsParceirosSl>();
        // Only this path registers IPermissao.
        serviceCollection
            .AddScoped<IPermissao, PermissaoSl>();
    }
}
