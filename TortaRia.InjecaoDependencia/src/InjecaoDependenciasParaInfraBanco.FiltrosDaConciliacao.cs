/*
 * Registers the data-access filter classes from the Linq2Db infrastructure as implementations of
 * the domain filter interfaces, so that code asking for an interface gets the matching
 * database-backed filter. Both methods work the same way: each line binds one interface to one
 * concrete class with a scoped lifetime. The container then creates at most one instance per
 * scope, and every consumer resolved in that scope shares it. The methods are private, so they run
 * only when other code in this partial class calls them with the collection being built.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Projetos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Usuarios;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Fills the collection with the card reconciliation filters, in four groups: card
        /// receipts, card movement imports, card movements, and sales movement and statement
        /// integrations. The method only adds descriptors; nothing is built until a scope resolves
        /// an interface. A resolve fails if its interface is never added, and adding an interface
        /// twice makes the later line win for single resolution.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloConciliacaoDeCartaoCredito(IServiceCollection serviceCollection)
        {
            // Card receipt filters are resolved by interface, so each domain interface here has
            // exactly one infrastructure class behind it.
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorId, FiltroComprovanteDeCartaoPorId>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorColecao, FiltroComprovanteDeCartaoPorColecao>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorComprovante, FiltroComprovanteDeCartaoPorComprovante>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDataDoDocumento, FiltroComprovanteDeCartaoPorDataDoDocumento>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorParcela, FiltroComprovanteDeCartaoPorParcela>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorStatusBaixa, FiltroComprovanteDeCartaoPorStatusBaixa>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorStatusReconhecimento, FiltroComprovanteDeCartaoPorStatusReconhecimento>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorStatusCancelado, FiltroComprovanteDeCartaoPorStatusCancelado>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorResumo, FiltroComprovanteDeCartaoPorResumo>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorListaDeResumos, FiltroComprovanteDeCartaoPorListaDeResumos>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDataDoResumo, FiltroComprovanteDeCartaoPorDataDoResumo>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDocBaixa, FiltroComprovanteDeCartaoPorDocBaixa>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorFilial, FiltroComprovanteDeCartaoPorFilial>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDocumento, FiltroComprovanteDeCartaoPorDocumento>();
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDataDeVencimento, FiltroComprovanteDeCartaoPorDataDeVencimento>();

            // Filters for card movement import records live in a separate namespace pair from the
            // movement filters below, so the same criterion name, such as consolidator or origin,
            // maps to a different interface in each group.
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorConsolidador, FiltraImportacaoDeMovimentoDeCartaoPorConsolidador>();
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato, FiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato>();
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorStatus, FiltraImportacaoDeMovimentoDeCartaoPorStatus>();
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao, FiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao>();
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato, FiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato>();
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorOrigem, FiltraImportacaoDeMovimentoDeCartaoPorOrigem>();

            // Card movement filters share the consolidator and origin criteria with the import
            // group, but they bind distinct interfaces, so resolving one never returns the other.
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorConsolidador, FiltraMovimentoDeCartaoPorConsolidador>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorOperadora, FiltraMovimentoDeCartaoPorOperadora>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorOrigem, FiltraMovimentoDeCartaoPorOrigem>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica, FiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorStatus, FiltraMovimentoDeCartaoPorStatus>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDataDaTransacao, FiltraMovimentoDeCartaoPorDataDaTransacao>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDataDeVencimento, FiltraMovimentoDeCartaoPorDataDeVencimento>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDataDeDebitoCredito, FiltraMovimentoDeCartaoPorDataDeDebitoCredito>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDepositoId, FiltraMovimentoDeCartaoPorDepositoId>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorLancamentoContabilId, FiltraMovimentoDeCartaoPorLancamentoContabilId>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa, FiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorImportacaoLinhaId, FiltraMovimentoDeCartaoPorImportacaoLinhaId>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorFilial, FiltraMovimentoDeCartaoPorFilial>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorContrato, FiltraMovimentoDeCartaoPorContrato>();
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorTipoDeMovimento, FiltraMovimentoDeCartaoPorTipoDeMovimento>();
            // The record count filter is registered like the rest, so it has the same scoped
            // lifetime as the criterion filters it may be combined with.
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorQuantidadeDeRegistros, FiltraMovimentoDeCartaoPorQuantidadeDeRegistros>();


            // Sales movement filters for the integration group are added first. The remittance
            // filters that follow come from the same namespaces.
            serviceCollection.AddScoped<IFiltroMovimentoDeVendaEExtratoPorFilial, FiltroMovimentoDeVendaEExtratoPorFilial>();
            serviceCollection.AddScoped<IFiltroMovimentoDeVendaEExtratoPorDataProcessamento, FiltroMovimentoDeVendaEExtratoPorDataProcessamento>();
            serviceCollection.AddScoped<IFiltroMovimentoDeVendaEExtratoPorDataVencimento, FiltroMovimentoDeVendaEExtratoPorDataVencimento>();
            // Remittance and statement filters reuse the processing date and branch criteria, but
            // as separate interfaces from the sales movement ones just above.
            serviceCollection.AddScoped<IFiltroRemessaEExtratoPorDataProcessamento, FiltroRemessaEExtratoPorDataProcessamento>();
            serviceCollection.AddScoped<IFiltroRemessaEExtratoPorStatus, FiltroRemessaEExtratoPorStatus>();
            serviceCollection.AddScoped<IFiltroRemessaEExtratoPorFilial, FiltroRemessaEExtratoPorFilial>();
        }

        /// <summary>
        /// Fills the collection with the bank reconciliation filters and the selection list
        /// providers, all with a scoped lifetime. The selection lists are added here rather than in
        /// the card method, so a collection built only through the card method would not resolve
        /// them.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloConciliacaoBancaria(IServiceCollection serviceCollection)
        {
            // The first four interfaces use the Processamento naming and their classes use the
            // Movimento naming. Resolution depends only on the pair written in each line, so
            // renaming either side means editing that line.
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorBanco, FiltraExtratoMovimentoPorBanco>();
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorStatus, FiltraExtratoMovimentoPorStatus>();
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorDataCriacao, FiltraExtratoMovimentoPorDataCriacao>();
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorDataExtrato, FiltraExtratoMovimentoPorDataExtrato>();
            // From here on, each interface and class pair uses the same Processamento naming.
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorIds, FiltraExtratoProcessamentoPorIds>();
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorUsuario, FiltraExtratoProcessamentoPorUsuario>();
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorContaBancaria, FiltraExtratoProcessamentoPorContaBancaria>();
            serviceCollection.AddScoped<IFiltraExtratoProcessamentoPorConfiguracaoExtrato, FiltraExtratoProcessamentoPorConfiguracaoExtrato>();
            // Each closed generic form of ITodasListaDeSelecao is its own service type. So the
            // users, accounting accounts and projects lists resolve independently, and any other
            // type argument has no registration here.
            serviceCollection.AddScoped<ITodasListaDeSelecao<UsuarioSbo>, TodosOsUsuariosSbo>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<ContaContabilDoSap>, TodosOsSboContaContabil>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboProjeto>, TodosOsSboProjeto>();
        }
    }
}
