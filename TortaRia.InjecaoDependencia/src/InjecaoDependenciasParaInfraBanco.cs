/*
 * Registers the data-access filter classes with the .NET dependency injection container, each
 * under its own interface and with a scoped lifetime, so every scope (in ASP.NET Core, typically
 * one per request) gets one shared instance of each filter. The public extension method is the
 * entry point: it registers the repositories first, then calls one helper per module to add that
 * module's filters. The helpers only add service descriptors and share no state. Their order does
 * not matter, because each registers interfaces that no other helper registers.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;
using MeldeVel.Infra.Conciliacao;
using MeldeVel.Infra.Conciliacao.WebServices;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia;

public static partial class InjecaoDependenciasParaInfraBanco
{
    /// <summary>
    /// Call once at startup on the application's IServiceCollection, before the provider is built.
    /// Calling it twice adds a duplicate descriptor for every interface. A plain resolve then
    /// returns the last registration, while GetServices returns both.
    /// </summary>
    public static void CarregarInjecaoDependenciaParaInfra(this IServiceCollection serviceCollection)
    {
        // Repositories and filters are separate sets of descriptors, so swapping these two calls
        // changes nothing at resolve time. The container only checks dependencies when a service
        // is resolved, not when it is registered.
        AdicionarScopedParaInfraBancoRepositorios(serviceCollection);
        // Every filter is registered as scoped. Resolving one from the root provider, or injecting
        // it into a singleton, fails when scope validation is on, and otherwise shares a single
        // instance for the app's lifetime.
        AdicionarScopedParaInfraBancoFiltros(serviceCollection);
    }
    
    /// <summary>
    /// Splits the filter registrations by business module so that each group can be found and
    /// edited in one place. Adding a new module means writing a helper and adding a call here.
    /// </summary>
    private static void AdicionarScopedParaInfraBancoFiltros(IServiceCollection serviceCollection)
    {
        AdicionarScopedDosFiltrosDoModuloCobrancaBancaria(serviceCollection);
        AdicionarScopedDosFiltrosModuloDoPagamento(serviceCollection);
        AdicionarScopedDosFiltrosModuloConciliacaoDeCartaoCredito(serviceCollection);
        AdicionarScopedDosFiltrosModuloConciliacaoBancaria(serviceCollection);
        AdicionarScopedDosFiltrosModuloFiltrosSbo(serviceCollection);
        AdicionarScopedDosFiltrosModuloMigracao(serviceCollection);
        AdicionarScopedDosFiltrosModuloIntegracaoVanOnline(serviceCollection);
        AdicionarScopedDosFiltrosModuloAnaliseFinanceira(serviceCollection);
    }

    /// <summary>
    /// Adds the 18 cash-flow analysis filters. Each interface comes from the domain analysis
    /// namespace and is paired with the class of the same name minus the leading "I".
    /// </summary>
    private static void AdicionarScopedDosFiltrosModuloAnaliseFinanceira(IServiceCollection serviceCollection)
    {
        // Pairing is by generic arguments only. If a concrete class does not implement its
        // interface, the AddScoped constraint rejects it at compile time.
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoCategorias, FiltroAnaliseVisaoFluxoCategorias>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorContaCaixa, FiltroAnaliseVisaoFluxoPorContaCaixa>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorFiliais, FiltroAnaliseVisaoFluxoPorFiliais>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorItemsFluxo, FiltroAnaliseVisaoFluxoPorItemsFluxo>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorPeriodo, FiltroAnaliseVisaoFluxoPorPeriodo>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorProjetos, FiltroAnaliseVisaoFluxoPorProjetos>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorSituacaoBoleto, FiltroAnaliseVisaoFluxoPorSituacaoBoleto>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorStatusBoleto, FiltroAnaliseVisaoFluxoPorStatusBoleto>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorTipoMovimento, FiltroAnaliseVisaoFluxoPorTipoMovimento>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorTipoFluxo, FiltroAnaliseVisaoFluxoPorTipoFluxo>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorUmaCategoria, FiltroAnaliseVisaoFluxoPorUmaCategoria>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorUmaContaTransacao, FiltroAnaliseVisaoFluxoPorUmaContaTransacao>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorUmaFilial, FiltroAnaliseVisaoFluxoPorUmaFilial>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorUmItemFluxo, FiltroAnaliseVisaoFluxoPorUmItemFluxo>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorUmProjeto, FiltroAnaliseVisaoFluxoPorUmProjeto>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorUmParceiro, FiltroAnaliseVisaoFluxoPorUmParceiro>();
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoTiposDocumento, FiltroAnaliseVisaoFluxoTiposDocumento>();
        // Registered under its own interface like the rest. Code that needs this filter must ask
        // for IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar directly, because it cannot be
        // reached through any of the other filter interfaces.
        serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar, FiltroAnaliseVisaoFluxoPorContasParaDesconsiderar>();
    }

    
    /// <summary>
    /// Adds the five filters for the integration history records, with the same
    /// one-interface-to-one-class pattern as the other groups.
    /// </summary>
    private static void AdicionarScopedDosFiltrosModuloIntegracaoVanOnline(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<IFiltroHistoricoIntegracaoVanApiPorBanco, FiltroHistoricoIntegracaoVanApiPorBanco>();
        serviceCollection.AddScoped<IFiltroHistoricoIntegracaoVanApiPorProcesso, FiltroHistoricoIntegracaoVanApiPorProcesso>();
        serviceCollection.AddScoped<IFiltroHistoricoIntegracaoVanApiPorStatus, FiltroHistoricoIntegracaoVanApiPorStatus>();
        serviceCollection.AddScoped<IFiltroHistoricoIntegracaoVanApiPorDataProcesso, FiltroHistoricoIntegracaoVanApiPorDataProcesso>();
        serviceCollection.AddScoped<IFiltroHistoricoIntegracaoVanApiPorDataArquivo, FiltroHistoricoIntegracaoVanApiPorDataArquivo>();
    }
    
    /// <summary>
    /// Adds the six boleto filters used by the migration process. Their interfaces and classes come
    /// from the CobrancaBancaria ProcessosDeMigracao namespaces, which is why this group lives
    /// apart from the other boleto filters below.
    /// </summary>
    private static void AdicionarScopedDosFiltrosModuloMigracao(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<IFiltroBoletoB1BankPorCarteira,FiltroBoletoB1BankPorCarteira>();
        serviceCollection.AddScoped<IFiltroBoletoB1BankPorLancamento,FiltroBoletoB1BankPorLancamento>();
        serviceCollection.AddScoped<IFiltroBoletoB1BankPorStatus,FiltroBoletoB1BankPorStatus>();
        serviceCollection.AddScoped<IFiltroBoletoB1BankPorVencimento,FiltroBoletoB1BankPorVencimento>();
        serviceCollection.AddScoped<IFiltroBoletoB1BankPorFilialIds,FiltroBoletoB1BankPorFilialIds>();
        serviceCollection.AddScoped<IFiltroBoletoB1BankPorBoletoIds,FiltroBoletoB1BankPorBoletoIds>();
    }

    /// <summary>
    /// Groups four families of filters, 36 registrations in total: SAP documents, SAP boletos,
    /// ledger account balances, and partners with their contacts. The blank lines separate the
    /// families, and each family has its own domain and Linq2Db namespace pair.
    /// </summary>
    private static void AdicionarScopedDosFiltrosModuloFiltrosSbo(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<IFiltroDocumentoSapPorParceiroCodigo, FiltroDocumentoSapPorParceiroCodigo>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorStatus, FiltroDocumentoSapPorStatus>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorTipo,FiltroDocumentoSapPorTipo>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorDocumentoIds,FiltroDocumentoSapPorDocumentoIds>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorNumeroDocumento,FiltroDocumentoSapPorNumeroDocumento>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorLimitarLinha,FiltroDocumentoSapPorLimitarLinha>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorTotalPaginados,FiltroDocumentoSapPorTotalPaginados>();
        serviceCollection.AddScoped<IFiltroDocumentoSapPorOrder,FiltroDocumentoSapPorOrder>();
        
        // The boleto filters have names distinct from the document filters above, so each
        // interface here resolves to exactly one class.
        serviceCollection.AddScoped<IFiltroBoletoDoSapFilialIds, FiltroBoletoDoSapFilialIds>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorDocumentoTipo, FiltroBoletoDoSapPorDocumentoTipo>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorFormaDePagamento, FiltroBoletoDoSapPorFormaDePagamento>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorIds, FiltroBoletoDoSapPorIds>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorStatusIds, FiltroBoletoDoSapPorStatusIds>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorTipo,FiltroBoletoDoSapPorTipo>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorVencimento, FiltroBoletoDoSapPorVencimento>();
        serviceCollection.AddScoped<IFiltroBoletoDoSapPorDataDoDocumento, FiltroBoletoDoSapPorDataDoDocumento>();
        
        // Adds the four balance filters. Like every other registration here, each one is keyed by
        // its interface type, so consumers inject the interface and never the concrete class.
        serviceCollection.AddScoped<IFiltroSaldoContaContabilPorContas, FiltroSaldoContaContabilPorContas>();
        serviceCollection.AddScoped<IFiltroSaldoContaContabilPorContaCaixa, FiltroSaldoContaContabilPorContaCaixa>();
        serviceCollection.AddScoped<IFiltroSaldoContaContabilPorDataBase, FiltroSaldoContaContabilPorDataBase>();
        serviceCollection.AddScoped<IFiltroSaldoContaContabilPorFilial, FiltroSaldoContaContabilPorFilial>();
        
        // The partner filters and the contact filters below are separate interface sets. A filter
        // with a similar name, such as one by email, must be injected through the interface of the
        // entity it targets.
        serviceCollection.AddScoped<IFiltroParceiroPorCodigo,FiltroParceiroPorCodigo>();
        serviceCollection.AddScoped<IFiltroParceiroPorEmail,FiltroParceiroPorEmail>();
        serviceCollection.AddScoped<IFiltroParceiroPorTelefone,FiltroParceiroPorTelefone>();
        serviceCollection.AddScoped<IFiltroParceiroPorCelular,FiltroParceiroPorCelular>();
        serviceCollection.AddScoped<IFiltroParceiroPorCnpjCpf,FiltroParceiroPorCnpjCpf>();
        serviceCollection.AddScoped<IFiltroParceiroPorTipo,FiltroParceiroPorTipo>();
        serviceCollection.AddScoped<IFiltroParceiroPorLimitarLinha,FiltroParceiroPorLimitarLinha>();
        serviceCollection.AddScoped<IFiltroParceiroPorTotalPaginados,FiltroParceiroPorTotalPaginados>();
        serviceCollection.AddScoped<IFiltroParceiroPorPessoaJuridica,FiltroParceiroPorPessoaJuridica>();
        serviceCollection.AddScoped<IFiltroParceiroPorIdentificadores,FiltroParceiroPorIdentificadores>();
        serviceCollection.AddScoped<IFiltroParceiroPorDadosFiscais,FiltroParceiroPorDadosFiscais>();

        // Adds the last five registrations in this method, the contact filters, which follow the
        // same scoped one-interface-to-one-class rule as every group above.
        serviceCollection.AddScoped<IFiltroParceiroContatoPorParceiroTipo,FiltroParceiroContatoPorParceiroTipo>();
        serviceCollection.AddScoped<IFiltroParceiroContatoPorParceiroCodigo,FiltroParceiroContatoPorParceiroCodigo>();
        serviceCollection.AddScoped<IFiltroParceiroContatoPorEmail,FiltroParceiroContatoPorEmail>();
        serviceCollection.AddScoped<IFiltroParceiroContatoPorTelefone,FiltroParceiroContatoPorTelefone>();
        serviceCollection.AddScoped<IFiltroParceiroContatoPorCelular,FiltroParceiroContatoPorCelular>();
    }
}
