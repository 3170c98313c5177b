/*
 * Registers database-layer services with an ASP.NET Core dependency injection container. Most
 * entries map a domain filter interface to a concrete class from the Linq2Db infrastructure
 * namespaces. One public extension method fans out into three private groups (integrity,
 * repositories and filters), and the filter group fans out again into one helper per business
 * module. Every mapping written here uses a scoped lifetime, so each resolving scope, usually one
 * web request, gets its own instance. The helpers keep no state and only append descriptors to the
 * collection passed down from the entry point.
 */
namespace TortaRia.Web.API.Inicializacao
{
    using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
    using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;
    using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
    using MeldeVel.Dominio.Parceiros.Filtros;
    using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;
    using MeldeVel.Dominio.Sbo.Documentos.Filtros;
    using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;
    using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;
    using Microsoft.Extensions.DependencyInjection;

    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Call this once during startup on the application's service collection. The AddScoped
        /// calls below append rather than replace, so a second call would add duplicate
        /// descriptors. Plain resolution would then return the last one, and IEnumerable resolution
        /// would return every copy.
        /// </summary>
        public static void AdicionarBindingsScopedParaInfraBanco(this IServiceCollection serviceCollection)
        {
            // The three groups run in this fixed order. Order only matters if two groups register
            // the same interface, because the later registration then wins for ordinary
            // constructor injection.
            AdicionarScopedParaInfraBancoIntegridade(serviceCollection);
            AdicionarScopedParaInfraBancoRepositorios(serviceCollection);
            AdicionarScopedParaInfraBancoFiltros(serviceCollection);
        }

        /// <summary>
        /// This group adds no bindings of its own. It forwards to the web infrastructure
        /// registration extension, so the services it adds are whatever that method registers.
        /// </summary>
        private static void AdicionarScopedParaInfraBancoIntegridade(IServiceCollection serviceCollection)
        {
            serviceCollection.AdicionarBindingsScopedParaInfraWeb();
        }

        private static void AdicionarScopedParaInfraBancoRepositorios(IServiceCollection serviceCollection)
        {
            // Repository registration for this entry point goes through a single module helper.
            AdicionarScopedDosRepositoriosDoModuloCobrancabancaria(serviceCollection);
        }

        /// <summary>
        /// Each call adds one module's filter bindings. The helpers share nothing but the
        /// collection, so they can be reordered freely unless two of them map the same interface.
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
        /// Eighteen bindings for the cash-flow analysis filters, each pairing an interface from the
        /// AnalisesDeFluxo.Filtros domain namespace with the Linq2Db class of the same name minus
        /// the leading I.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloAnaliseFinanceira(IServiceCollection serviceCollection)
        {
            // A scoped service must not be held by a singleton. With scope validation on, which is
            // the default in the Development environment, resolving one from the root provider or
            // injecting it into a singleton throws at runtime.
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
            // This is the last entry of the module. A new analysis filter needs its own line here,
            // or any constructor asking for its interface fails to resolve.
            serviceCollection.AddScoped<IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar, FiltroAnaliseVisaoFluxoPorContasParaDesconsiderar>();
        }

        /// <summary>
        /// Five bindings for the VAN integration history filters, from the IntegracaosVanOnline
        /// domain and Linq2Db filter namespaces.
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
        /// Six bindings for the B1Bank migration filters, pairing the
        /// CobrancaBancaria.ProcessosDeMigracao.B1Bank domain interfaces with their Linq2Db
        /// implementations.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloMigracao(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IFiltroBoletoB1BankPorCarteira, FiltroBoletoB1BankPorCarteira>();
            serviceCollection.AddScoped<IFiltroBoletoB1BankPorLancamento, FiltroBoletoB1BankPorLancamento>();
            serviceCollection.AddScoped<IFiltroBoletoB1BankPorStatus, FiltroBoletoB1BankPorStatus>();
            serviceCollection.AddScoped<IFiltroBoletoB1BankPorVencimento, FiltroBoletoB1BankPorVencimento>();
            // The two id-based filters are registered like the others. Nothing here limits or
            // checks the id lists they will receive.
            serviceCollection.AddScoped<IFiltroBoletoB1BankPorFilialIds, FiltroBoletoB1BankPorFilialIds>();
            serviceCollection.AddScoped<IFiltroBoletoB1BankPorBoletoIds, FiltroBoletoB1BankPorBoletoIds>();
        }

        /// <summary>
        /// This helper covers four domain areas from separate namespaces: SAP documents (two
        /// bindings), SAP boletos (eight), ledger account balances (three) and partners with their
        /// contacts (fifteen).
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloFiltrosSbo(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IFiltroDocumentoSapPorTipo, FiltroDocumentoSapPorTipo>();
            serviceCollection.AddScoped<IFiltroDocumentoSapPorDocumentoIds, FiltroDocumentoSapPorDocumentoIds>();
            
            // The eight boleto filters come from the Sbo.BoletosSap namespaces and run through the
            // vencimento and document-date filters.
            serviceCollection.AddScoped<IFiltroBoletoDoSapFilialIds, FiltroBoletoDoSapFilialIds>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorDocumentoTipo, FiltroBoletoDoSapPorDocumentoTipo>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorFormaDePagamento, FiltroBoletoDoSapPorFormaDePagamento>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorIds, FiltroBoletoDoSapPorIds>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorStatusIds, FiltroBoletoDoSapPorStatusIds>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorTipo, FiltroBoletoDoSapPorTipo>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorVencimento, FiltroBoletoDoSapPorVencimento>();
            serviceCollection.AddScoped<IFiltroBoletoDoSapPorDataDoDocumento, FiltroBoletoDoSapPorDataDoDocumento>();
            // Account-balance filters come from the Sbo.SaldosContaContabil namespaces. Their
            // block has no blank line separating it from the boleto entries above.
            serviceCollection.AddScoped<IFiltroSaldoContaContabilPorContas, FiltroSaldoContaContabilPorContas>();
            serviceCollection.AddScoped<IFiltroSaldoContaContabilPorContaCaixa, FiltroSaldoContaContabilPorContaCaixa>();
            serviceCollection.AddScoped<IFiltroSaldoContaContabilPorDataBase, FiltroSaldoContaContabilPorDataBase>();

            // The Parceiros namespaces supply eleven partner filters, followed by four contact
            // filters whose interfaces start with IFiltroParceiroContato.
            serviceCollection.AddScoped<IFiltroParceiroPorCodigo, FiltroParceiroPorCodigo>();
            serviceCollection.AddScoped<IFiltroParceiroPorEmail, FiltroParceiroPorEmail>();
            serviceCollection.AddScoped<IFiltroParceiroPorTelefone, FiltroParceiroPorTelefone>();
            serviceCollection.AddScoped<IFiltroParceiroPorCelular, FiltroParceiroPorCelular>();
            serviceCollection.AddScoped<IFiltroParceiroPorCnpjCpf, FiltroParceiroPorCnpjCpf>();
            serviceCollection.AddScoped<IFiltroParceiroPorTipo, FiltroParceiroPorTipo>();
            // The row-limit and paginated-total filters share the scoped lifetime, so within one
            // scope every consumer of each interface receives the same instance.
            serviceCollection.AddScoped<IFiltroParceiroPorLimitarLinha, FiltroParceiroPorLimitarLinha>();
            serviceCollection.AddScoped<IFiltroParceiroPorTotalPaginados, FiltroParceiroPorTotalPaginados>();
            serviceCollection.AddScoped<IFiltroParceiroPorPessoaJuridica, FiltroParceiroPorPessoaJuridica>();
            serviceCollection.AddScoped<IFiltroParceiroPorIdentificadores, FiltroParceiroPorIdentificadores>();
            serviceCollection.AddScoped<IFiltroParceiroPorDadosFiscais, FiltroParceiroPorDadosFiscais>();
            // The contact filters repeat the partner field set (email, telephone and mobile) and
            // add lookup by partner code. They need separate interfaces because each interface can
            // map to only one implementation for plain resolution.
            serviceCollection.AddScoped<IFiltroParceiroContatoPorParceiroCodigo, FiltroParceiroContatoPorParceiroCodigo>();
            serviceCollection.AddScoped<IFiltroParceiroContatoPorEmail, FiltroParceiroContatoPorEmail>();
            serviceCollection.AddScoped<IFiltroParceiroContatoPorTelefone, FiltroParceiroContatoPorTelefone>();
            serviceCollection.AddScoped<IFiltroParceiroContatoPorCelular, FiltroParceiroContatoPorCelular>();
        }
    }
}
