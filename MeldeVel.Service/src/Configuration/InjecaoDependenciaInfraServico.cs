/*
 * Registers the application's services in a Microsoft dependency-injection collection and keeps
 * the built provider in a static property. CarregarInjecaoDependencia is the entry point. It first
 * adds either the direct database repositories or the Service Layer ones for the same domain
 * interfaces. It then adds shared singletons, licensing services and the domain and infrastructure
 * modules, and finally builds the provider. The provider and the collection are also handed to
 * PadraoParaInjecaoDependeciaDb, so both static holders point at the same instances, and Resolve
 * lets any object fetch a service from that provider.
 */
using System;
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using MeldeVel.Service.Servicos.Api.v2;
using Microsoft.Extensions.DependencyInjection;
using BoletosSap_ITodosOsBoletoReceberDoSap = MeldeVel.Dominio.Sbo.BoletosSap.ITodosOsBoletoReceberDoSap;
using BoletosSap_TodosOsBoletoReceberDoSap = MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.TodosOsBoletoReceberDoSap;
using Documentos_ITodasAsParcelasDosDocumentosDoSap = MeldeVel.Dominio.Sbo.Documentos.ITodasAsParcelasDosDocumentosDoSap;
using Documentos_TodasAsParcelasDosDocumentosDoSap = MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.TodasAsParcelasDosDocumentosDoSap;
using LancamentosContabil_ITodosOsLancamentoContabilDoSap = MeldeVel.Dominio.Sbo.LancamentosContabil.ITodosOsLancamentoContabilDoSap;
using LancamentosContabil_ITodosOsLancamentoContabilLinhaDoSap = MeldeVel.Dominio.Sbo.LancamentosContabil.ITodosOsLancamentoContabilLinhaDoSap;
using LancamentosContabil_TodosOsLancamentoContabilDoSap = MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilDoSap;
using LancamentosContabil_TodosOsLancamentoContabilLinhaDoSap = MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilLinhaDoSap;
using TodosOsParceiros_ITodosOsParceiros = MeldeVel.Dominio.Parceiros.ITodosOsParceiros;
using TodosOsParceiros_TodosOsParceiros = MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceiros;

namespace MeldeVel.Service.Configuration;

public static class InjecaoDependenciaInfraServico
{
    /// <summary>
    /// Extension on any object that ignores its receiver and asks the static ServiceProvider for T.
    /// GetService returns null when T has no registration, and the call throws if ServiceProvider
    /// has not been set yet. With the provider built by AtualizarProvider, scoped services fetched
    /// here come from the root provider, so they live as long as that provider rather than per
    /// scope.
    /// </summary>
    public static T Resolve<T>(this object obj) where T : class => ServiceProvider.GetService<T>();
    
    /// <summary>
    /// Read by Resolve and copied into PadraoParaInjecaoDependeciaDb; it stays null until
    /// AtualizarProvider runs or a caller assigns it.
    /// </summary>
    public static IServiceProvider ServiceProvider { get; set; }

    /// <summary>
    /// Builds a brand-new provider from the collection on every call and replaces the static one.
    /// Singletons created by an earlier provider are not carried over, so after a second call
    /// Resolve hands out fresh singleton instances. Services registered after the last call are not
    /// visible until it is called again.
    /// </summary>
    public static void AtualizarProvider(this IServiceCollection services)
    {
        ServiceProvider = services.BuildServiceProvider();
    }
    
    /// <summary>
    /// All registrations must be in the collection before the provider is built at the end of this
    /// method. Anything added after this method returns needs another AtualizarProvider call before
    /// it can be resolved.
    /// </summary>
    public static void CarregarInjecaoDependencia(this IServiceCollection servicesCollection, bool isServiceLayer = false)
    {
        // Both helper methods map the same domain interfaces, so only one of them runs. With the
        // default false the types without the Sl suffix are used, and with true the types ending
        // in Sl.
        if (isServiceLayer)
            AdicionarScopedParaSboComServiceLayer(servicesCollection);
        else
            AdicionarScopedParaSboSemServiceLayer(servicesCollection);
        
        // Singletons are created once per built provider and shared by every scope.
        servicesCollection.AddSingleton<IUserFieldRepository, UserFieldRepository>();
        servicesCollection.AddScoped<ApiCobrancaV2>();
        servicesCollection.AddScoped<ISboCompanyFactory, SboCompanyFactory>();
        servicesCollection.AddSingleton<IDataConnectionFactory, DataConnectionFactory>();
        servicesCollection.AddSingleton<MapeamentoCache>();
        servicesCollection.AddSingleton<IMeldeVelMigrationRunner, MeldeVelMigrationRunner>();
        servicesCollection.AddSingleton<IMeldeVelCobrancaMigrationRunner, MeldeVelCobrancaMigrationRunner>();
        servicesCollection.AddSingleton<IDefaultNamespace, DefaultNamespace>();
        servicesCollection.AddSingleton<ITableUserRepository, UserTableRepository>();
        servicesCollection.AddSingleton<IVersionInfoSbo, VersionInfoSbo>();
        servicesCollection.AddSingleton<IVersionRepositorySbo, VersionRepositorySbo>();
        AdicionarScopedParaLicenciamento(servicesCollection);
        
        // These library registrations come after the local ones, and every registration uses Add
        // rather than TryAdd. So for any service type both register, a single resolve returns the
        // library's implementation.
        TortaRia.InjecaoDependencia.InjecaoDependenciasParaDominio.CarregarInjecaoDependenciaDominio(servicesCollection);
        TortaRia.InjecaoDependencia.InjecaoDependenciasParaInfraBanco.CarregarInjecaoDependenciaParaInfra(servicesCollection);

        // Built last so the provider includes every registration above, the library modules'
        // included.
        AtualizarProvider(servicesCollection);

        // Assigned after AtualizarProvider so PadraoParaInjecaoDependeciaDb receives the newly
        // built provider rather than an earlier or null one.
        PadraoParaInjecaoDependeciaDb.ServiceProvider = ServiceProvider;
        PadraoParaInjecaoDependeciaDb.ServiceCollection = servicesCollection;
    }
    
    /// <summary>
    /// Licensing validators and the data extraction service are scoped, so each scope created from
    /// the provider gets its own instance of each.
    /// </summary>
    private static void AdicionarScopedParaLicenciamento(IServiceCollection servicesCollection)
    {
        servicesCollection.AddScoped<IValidadorDeLicenciamento, Servicos.Licenciamento.ValidadorDeLicenciamento>();
        servicesCollection.AddScoped<IValidadorDeLicenca, Servicos.Licenciamento.ValidadorDeLicenca>();
        servicesCollection.AddScoped<IServicoDeExtracaoDeDados, ServicoDeExtracaoDeDados>();
    }

    /// <summary>
    /// Direct database variant, in which each domain repository interface maps to its
    /// implementation without the Sl suffix, all of them scoped.
    /// </summary>
    private static void AdicionarScopedParaSboSemServiceLayer(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSap>();
        serviceCollection.AddScoped<ITodosOsDocumentosDoSap, TodosOsDocumentosDoSap>();
        serviceCollection.AddScoped<ITodosOsSboExtratoBancario, TodosOsSboExtratoBancario>();
        serviceCollection.AddScoped<Dominio.Sbo.Adiantamentos.ITodosOsAdiantamentoDeCliente, Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos.TodosOsAdiantamentoDeCliente>();
        serviceCollection.AddScoped<Dominio.Sbo.ContasRecebers.ITodosOsContasAReceberDoSap, Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers.TodosOsContasAReceberDoSap>();
        serviceCollection.AddScoped<LancamentosContabil_ITodosOsLancamentoContabilDoSap, LancamentosContabil_TodosOsLancamentoContabilDoSap>();
        serviceCollection.AddScoped<LancamentosContabil_ITodosOsLancamentoContabilLinhaDoSap, LancamentosContabil_TodosOsLancamentoContabilLinhaDoSap>();
        serviceCollection.AddScoped<Dominio.Sbo.NotasFiscal.ITodasAsNotasFiscalXmlDoSap, Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal.TodasAsNotasFiscalXmlDoSap>();
        serviceCollection.AddScoped<Dominio.Sbo.ReconciliacoesInterna.ITodasAsReconciliacaoInternaSap, Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSap>();
        serviceCollection.AddScoped<BoletosSap_ITodosOsBoletoReceberDoSap, BoletosSap_TodosOsBoletoReceberDoSap>();
        serviceCollection.AddScoped<Dominio.Sbo.ReconciliacoesExternas.ITodasAsReconciliacaoExternaSap, Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas.TodasAsReconciliacaoExternaSap>();
        serviceCollection.AddScoped<Dominio.Sbo.PreLancamentoContabil.ITodosOsPreLancamentoContabilSap, Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil.TodosOsPreLancamentoContabilSap>();
        serviceCollection.AddScoped<Dominio.Sbo.ConsultasFormatada.ITodasAsConsultaFormatadaDoSap, Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada.TodasAsConsultaFormatadaDoSap>();
        serviceCollection.AddScoped<Dominio.Sbo.DepositosCheque.ITodosOsDepositoChequeSap, Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque.TodosOsDepositoChequeSap>();
        serviceCollection.AddScoped<Dominio.Sbo.AnexosDocumentos.ITodosOsAnexosSbo, Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos.TodosOsAnexosSbo>();
        serviceCollection.AddScoped<Documentos_ITodasAsParcelasDosDocumentosDoSap, Documentos_TodasAsParcelasDosDocumentosDoSap>();
        serviceCollection.AddScoped<Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<Dominio.Parceiros.Parceiro>,Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceiros>();
        serviceCollection.AddScoped<Dominio.Sbo.ContasPagar.ITodosOsContaPagarDoSap, Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSap>();
        serviceCollection.AddScoped<Dominio.Sbo.Depositos.ITodosOsDepositoSap, Infra.BancoDeDados.Linq2Db.Sbo.Depositos.TodosOsDepositoSap>();
        serviceCollection.AddScoped<TodosOsParceiros_ITodosOsParceiros, TodosOsParceiros_TodosOsParceiros>();
        serviceCollection.AddScoped<Dominio.Parceiros.ITodasAsContasBancariasDoParceiro,Infra.BancoDeDados.Linq2Db.Parceiros.TodasAsContasBancariasDoParceiro>();
        serviceCollection.AddScoped<Dominio.Parceiros.ITodosOsParceiroContato, Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceiroContato>();
        serviceCollection.AddScoped<ITodasAsContasAPagar, TodasAsContasAPagar>();
        serviceCollection.AddScoped<ITodasAsTransacoesDeStatusDeBaixa, TodasAsTransacoesDeStatusDeBaixa>();
        serviceCollection.AddScoped<ConversaoParceiroEmXml>();
        // Registered by concrete type so consumers can ask for this class directly; within one
        // scope that instance is distinct from the one behind
        // LancamentosContabil_ITodosOsLancamentoContabilLinhaDoSap.
        serviceCollection.AddScoped<LancamentosContabil_TodosOsLancamentoContabilLinhaDoSap>();
        serviceCollection.AddScoped<TodosOsParceiros>();
        serviceCollection.AddScoped<ConversaoParceiroEmXml>();
    }

    /// <summary>
    /// Service Layer variant, which maps the same interfaces as the direct database set to the
    /// types ending in Sl. Changing the flag swaps the implementation behind each interface without
    /// touching the code that consumes it.
    /// </summary>
    private static void AdicionarScopedParaSboComServiceLayer(IServiceCollection serviceCollection)
    {
        // Singleton, so one ServiceLayerApi per built provider is shared across all scopes while
        // the Sl repositories are scoped.
        serviceCollection.AddSingleton<IServiceLayerApi, ServiceLayerApi>();
        serviceCollection.AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSapSl>();
        serviceCollection.AddScoped<ITodosOsDocumentosDoSap, TodosOsDocumentosDoSapSl>();
        serviceCollection.AddScoped<ITodosOsSboExtratoBancario, TodosOsSboExtratoBancarioSl>();
        serviceCollection.AddScoped<Dominio.Sbo.Adiantamentos.ITodosOsAdiantamentoDeCliente, Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos.TodosOsAdiantamentoDeClienteSl>();
        serviceCollection.AddScoped<Dominio.Sbo.ContasRecebers.ITodosOsContasAReceberDoSap, Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers.TodosOsContasAReceberDoSapSl>();
        serviceCollection.AddScoped<LancamentosContabil_ITodosOsLancamentoContabilDoSap, Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilDoSapSl>();
        serviceCollection.AddScoped<LancamentosContabil_ITodosOsLancamentoContabilLinhaDoSap, Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilLinhaDoSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.NotasFiscal.ITodasAsNotasFiscalXmlDoSap, Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal.TodasAsNotasFiscalXmlDoSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.ReconciliacoesInterna.ITodasAsReconciliacaoInternaSap, Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna.TodasAsReconciliacaoInternaSapSl>();
        serviceCollection.AddScoped<BoletosSap_ITodosOsBoletoReceberDoSap, Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.TodosOsBoletoReceberDoSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.ReconciliacoesExternas.ITodasAsReconciliacaoExternaSap, Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas.TodasAsReconciliacaoExternaSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.PreLancamentoContabil.ITodosOsPreLancamentoContabilSap, Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil.TodosOsPreLancamentoContabilSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.ConsultasFormatada.ITodasAsConsultaFormatadaDoSap, Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada.TodasAsConsultaFormatadaDoSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.DepositosCheque.ITodosOsDepositoChequeSap, Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque.TodosOsDepositoChequeSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.AnexosDocumentos.ITodosOsAnexosSbo, Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos.TodosOsAnexosSboSl>();
        serviceCollection.AddScoped<Documentos_ITodasAsParcelasDosDocumentosDoSap, Infra.BancoDeDados.Linq2Db.Sbo.Documentos.TodasAsParcelasDosDocumentosDoSapSl>();
        serviceCollection.AddScoped<Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<Dominio.Parceiros.Parceiro>, Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceirosSl>();
        serviceCollection.AddScoped<Dominio.Sbo.ContasPagar.ITodosOsContaPagarDoSap, Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.TodosOsContaPagarDoSapSl>();
        serviceCollection.AddScoped<Dominio.Sbo.Depositos.ITodosOsDepositoSap, Infra.BancoDeDados.Linq2Db.Sbo.Depositos.TodosOsDepositoSapSl>();
        serviceCollection.AddScoped<TodosOsParceiros_ITodosOsParceiros, Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceirosSl>();
        serviceCollection.AddScoped<Dominio.Parceiros.ITodasAsContasBancariasDoParceiro, Infra.BancoDeDados.Linq2Db.Parceiros.TodasAsContasBancariasDoParceiroSl>();
        serviceCollection.AddScoped<Dominio.Parceiros.ITodosOsParceiroContato, Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceiroContatoSl>();
        serviceCollection.AddScoped<ITodasAsContasAPagar, TodasAsContasAPagarSl>();
        serviceCollection.AddScoped<ITodasAsTransacoesDeStatusDeBaixa, TodasAsTransacoesDeStatusDeBaixaSl>();
        // Concrete Service Layer types registered on their own to match the concrete registrations
        // in the direct database set; the Service Layer journal entries take the database line
        // repository too.
        serviceCollection.AddScoped<Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil.TodosOsLancamentoContabilLinhaDoSapSl>();
        serviceCollection.AddScoped<LancamentosContabil_TodosOsLancamentoContabilLinhaDoSap>();
        serviceCollection.AddScoped<Infra.BancoDeDados.Linq2Db.Parceiros.TodosOsParceirosSl>();
    }
}
