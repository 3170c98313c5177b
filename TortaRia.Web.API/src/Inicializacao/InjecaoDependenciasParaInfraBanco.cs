using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Projetos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Inicializacao
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Registers every card-reconciliation filter with scoped lifetime, so one instance is
        /// shared within a single request scope and a new one is built for each request. A consumer
        /// that receives these filters must itself be scoped or transient. If a singleton takes
        /// one, the container rejects it when scope validation is on, and otherwise the singleton
        /// holds on to the first scope's instance. Each interface is registered exactly once here.
        /// Adding a second AddScoped for the same interface makes single-service resolution return
        /// the last registration, while IEnumerable resolution returns both.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloConciliacaoDeCartaoCredito(IServiceCollection serviceCollection)
        {
            // Filtro de comprovante

            // Filtro por id
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorId, FiltroComprovanteDeCartaoPorId>();

            // Filtro por lista de ids
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorColecao, FiltroComprovanteDeCartaoPorColecao>();

            // Filtro por comprovante
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorComprovante, FiltroComprovanteDeCartaoPorComprovante>();

            // Filtro por data do documento
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDataDoDocumento, FiltroComprovanteDeCartaoPorDataDoDocumento>();

            // Filtro por parcela
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorParcela, FiltroComprovanteDeCartaoPorParcela>();

            // Filtro por status de baixa
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorStatusBaixa, FiltroComprovanteDeCartaoPorStatusBaixa>();

            // Filtro por status de reconhecimento
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorStatusReconhecimento, FiltroComprovanteDeCartaoPorStatusReconhecimento>();

            // Filtro por status de cancelado
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorStatusCancelado, FiltroComprovanteDeCartaoPorStatusCancelado>();

            // Filtro por resumo
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorResumo, FiltroComprovanteDeCartaoPorResumo>();

            // Filtro por data do resumo
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDataDoResumo, FiltroComprovanteDeCartaoPorDataDoResumo>();

            // Filtro por documento de baixa
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDocBaixa, FiltroComprovanteDeCartaoPorDocBaixa>();

            // Filtro por filial
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorFilial, FiltroComprovanteDeCartaoPorFilial>();

            // Filtro por documento
            serviceCollection.AddScoped<IFiltroComprovanteDeCartaoPorDocumento, FiltroComprovanteDeCartaoPorDocumento>();

            //***** Filtros dos Movimentos de Importação ***** 
            // Filtro importação por consolidador
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorConsolidador, FiltraImportacaoDeMovimentoDeCartaoPorConsolidador>();

            // Filtro importação por tipo de extrato
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato, FiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato>();

            // Filtro importação por status
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorStatus, FiltraImportacaoDeMovimentoDeCartaoPorStatus>();

            // Filtro importação por data de criação
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao, FiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao>();

            // Filtro importação por data de extrato
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato, FiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato>();

            // Filtro importação por origem
            serviceCollection.AddScoped<IFiltraImportacaoDeMovimentoDeCartaoPorOrigem, FiltraImportacaoDeMovimentoDeCartaoPorOrigem>();

            // Filtro de movimentos por consolidador
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorConsolidador, FiltraMovimentoDeCartaoPorConsolidador>();

            // Filtro de movimentos por operadora
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorOperadora, FiltraMovimentoDeCartaoPorOperadora>();

            // Filtro de movimentos por Origem
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorOrigem, FiltraMovimentoDeCartaoPorOrigem>();

            // Filtro de movimentos por Serviço de conciliação automática
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica, FiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica>();

            // Filtro de movimentos por status
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorStatus, FiltraMovimentoDeCartaoPorStatus>();

            // Filtro de movimentos por dataDaTransacao
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDataDaTransacao, FiltraMovimentoDeCartaoPorDataDaTransacao>();

            // Filtro de movimentos por dataDeVencimento
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDataDeVencimento, FiltraMovimentoDeCartaoPorDataDeVencimento>();

            // Filtro de movimentos por Data de debito e credito
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDataDeDebitoCredito, FiltraMovimentoDeCartaoPorDataDeDebitoCredito>();

            // Filtro de movimentos por DepositoId
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorDepositoId, FiltraMovimentoDeCartaoPorDepositoId>();

            // Filtro de movimentos por LCM
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorLancamentoContabilId, FiltraMovimentoDeCartaoPorLancamentoContabilId>();

            // Filtro de movimentos da taxa antecipação por LCM
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa, FiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa>();

            // Filtro de movimentos por importação linha id
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorImportacaoLinhaId, FiltraMovimentoDeCartaoPorImportacaoLinhaId>();

            // Filtro de movimentos por filial
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorFilial, FiltraMovimentoDeCartaoPorFilial>();

            // Filtro de movimentos por contrato
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorContrato, FiltraMovimentoDeCartaoPorContrato>();

            // Filtro por tipo de movimento
            serviceCollection.AddScoped<IFiltraMovimentoDeCartaoPorTipoDeMovimento, FiltraMovimentoDeCartaoPorTipoDeMovimento>();

            // Filtro de Movimentos e-Extrato - Por filial
            serviceCollection.AddScoped<IFiltroMovimentoDeVendaEExtratoPorFilial, FiltroMovimentoDeVendaEExtratoPorFilial>();

            // Filtro de Movimentos e-Extrato - Por data processamento
            serviceCollection.AddScoped<IFiltroMovimentoDeVendaEExtratoPorDataProcessamento,
                FiltroMovimentoDeVendaEExtratoPorDataProcessamento>();

            // Filtro de Movimentos e-Extrato - Por data vencimento
            serviceCollection.AddScoped<IFiltroMovimentoDeVendaEExtratoPorDataVencimento,
                FiltroMovimentoDeVendaEExtratoPorDataVencimento>();
            
            // Filtro de Remessas e-Extrato - Por status
            serviceCollection.AddScoped<IFiltroRemessaEExtratoPorStatus, FiltroRemessaEExtratoPorStatus>();

            // Filtro de Remessas e-Extrato - Por data processamento
            serviceCollection.AddScoped<IFiltroRemessaEExtratoPorDataProcessamento, FiltroRemessaEExtratoPorDataProcessamento>();

            // Filtro de Remessas e-Extrato - Por filial
            serviceCollection.AddScoped<IFiltroRemessaEExtratoPorFilial, FiltroRemessaEExtratoPorFilial>();
        }

        
        /// <summary>
        /// Registers the bank-reconciliation statement-processing filters and the shared selection
        /// lists, all with scoped lifetime. This method and the card-reconciliation one touch
        /// disjoint interfaces, so the order in which the two are called does not change which
        /// implementation gets resolved.
        /// </summary>
        private static void AdicionarScopedDosFiltrosModuloConciliacaoBancaria(IServiceCollection serviceCollection)
        {
            #region Conciliacao Bancaria

            #region FiltroProcessamentoDoBancario

            // The interface names say "Processamento" but the implementations bound to them are
            // the "FiltraExtratoMovimento" classes. Keep that pairing when renaming either side,
            // because resolution goes by the interface type alone.
            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorBanco,
                    FiltraExtratoMovimentoPorBanco>();

            // Status filter for statement processing. It is bound to the "Movimento"
            // implementation in the same way as the bank filter above.
            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorStatus,
                    FiltraExtratoMovimentoPorStatus>();

            // Creation-date filter. It is bound to the "Movimento" implementation, as in the bank
            // filter above.
            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorDataCriacao,
                    FiltraExtratoMovimentoPorDataCriacao>();

            // Statement-date filter. It is bound to the "Movimento" implementation, as in the bank
            // filter above.
            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorDataExtrato,
                    FiltraExtratoMovimentoPorDataExtrato>();

            // From this registration on, the interface and the implementation share the
            // "Processamento" name.
            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorIds,
                    FiltraExtratoProcessamentoPorIds>();

            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorUsuario,
                    FiltraExtratoProcessamentoPorUsuario>();

            serviceCollection
                .AddScoped<IFiltraExtratoProcessamentoPorContaBancaria,
                    FiltraExtratoProcessamentoPorContaBancaria>();

            serviceCollection.AddScoped<ITodasListaDeSelecao<UsuarioSbo>, TodosOsUsuariosSbo>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<ContaContabilDoSap>, TodosOsSboContaContabil>();
            // Project selection list. Like the two above, it is scoped to the request and
            // registered inside the bank-reconciliation block, so it only becomes available if
            // this method runs.
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboProjeto>, TodosOsSboProjeto>();

            #endregion

            #endregion

        }
    }
}
