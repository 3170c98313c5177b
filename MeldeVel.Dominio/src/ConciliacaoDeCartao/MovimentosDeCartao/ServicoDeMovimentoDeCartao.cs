/*
 * Serves as the domain service for card movements (MovimentoDeCartao). It receives a large set of
 * repositories, filter objects and SAP-side collaborators through its constructor and keeps them
 * in readonly fields. Querying by DTO runs in one direction: a FiltroMovimentoDeCartao is first
 * checked for the date range its origin requires. It is then turned into a list of filter objects
 * by ObterListaDeFiltros. That list finally goes to the movement repository through the params
 * overload of ObterPor. Apart from the settable ChamadoPeloServico flag, the values set up here
 * are fixed once the instance is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Repository that both ObterPor overloads end in; it receives the final array of movement
        /// filters.
        /// </summary>
        private readonly ITodosMovimentoDeCartao _todosMovimentoDeCartao;
        /// <summary>
        /// The collaborators below are readonly, so they can only be assigned during construction
        /// and keep the same references for the life of the instance.
        /// </summary>
        private readonly ITodosComprovanteDeCartaoDoSap _todosComprovanteDeCartaoDoSap;
        private readonly IFiltroComprovanteDeCartaoPorParcela _filtroComprovanteDeCartaoPorParcela;
        private readonly IFiltroComprovanteDeCartaoPorStatusBaixa _filtroComprovanteDeCartaoPorStatusBaixa;
        private readonly IFiltroComprovanteDeCartaoPorStatusReconhecimento _filtroComprovanteDeCartaoPorStatusReconhecimento;
        private readonly IFiltroComprovanteDeCartaoPorStatusCancelado _filtroComprovanteDeCartaoPorStatusCancelado;
        private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContratoDeCartaoDeCredito;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IFiltraMovimentoDeCartaoPorConsolidador _filtraMovimentoDeCartaoPorConsolidador;
        private readonly IFiltraMovimentoDeCartaoPorContrato _filtraMovimentoDeCartaoPorContrato;
        private readonly IFiltraMovimentoDeCartaoPorDataDaTransacao _filtraMovimentoDeCartaoPorDataDaTransacao;
        private readonly IFiltraMovimentoDeCartaoPorDataDeDebitoCredito _filtraMovimentoDeCartaoPorDataDeDebitoCredito;
        private readonly IFiltraMovimentoDeCartaoPorDataDeVencimento _filtraMovimentoDeCartaoPorDataDeVencimento;
        private readonly IFiltraMovimentoDeCartaoPorDepositoId _filtraMovimentoDeCartaoPorDepositoId;
        private readonly IFiltraMovimentoDeCartaoPorFilial _filtraMovimentoDeCartaoPorFilial;
        private readonly IFiltraMovimentoDeCartaoPorImportacaoLinhaId _filtraMovimentoDeCartaoPorImportacaoLinhaId;
        private readonly IFiltraMovimentoDeCartaoPorQuantidadeDeRegistros _filtraMovimentoDeCartaoPorQuantidadeDeRegistros;
        private readonly IFiltraMovimentoDeCartaoPorLancamentoContabilId _filtraMovimentoDeCartaoPorLancamentoContabilId;
        private readonly IFiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa _filtraMovimentoDeCartaoPorLancamentoContabilIdTaxa;
        private readonly IFiltraMovimentoDeCartaoPorOperadora _filtraMovimentoDeCartaoPorOperadora;
        private readonly IFiltraMovimentoDeCartaoPorOrigem _filtraMovimentoDeCartaoPorOrigem;
        private readonly IFiltraMovimentoDeCartaoPorStatus _filtraMovimentoDeCartaoPorStatus;
        private readonly IFiltroComprovanteDeCartaoPorResumo _filtroComprovanteDeCartaoPorResumo;
        private readonly IFiltroComprovanteDeCartaoPorDataDoResumo _filtroComprovanteDeCartaoPorDataDoResumo;
        private readonly IFiltroComprovanteDeCartaoPorListaDeResumos _filtroComprovanteDeCartaoPorListaDeResumos;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosComprovanteDeCartaoLog _todosComprovanteDeCartaoLog;
        private readonly IFiltroComprovanteDeCartaoPorColecao _filtroComprovanteDeCartaoPorColecao;
        private readonly IFiltroComprovanteDeCartaoPorId _filtroComprovanteDeCartaoPorId;
        private readonly IFiltroComprovanteDeCartaoPorDocBaixa _filtroComprovanteDeCartaoPorDocBaixa;
        private readonly ITodasAsFilialDoContrato _todasAsFilialDoContrato;
        private readonly IServicoDeEquipamentoDeCartao _servicoDeEquipamentoDeCartao;
        private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        private readonly ITodosMotivosDeAjuste _todosMotivosDeAjuste;
        private readonly ITodosOsProdutosDoContrato _todosOsProdutosDoContrato;
        private readonly IFiltraMovimentoDeCartaoPorTipoDeMovimento _filtraMovimentoDeCartaoPorTipoDeMovimento;
        private readonly ITodasAsTaxaParcelamento _todasAsTaxaParcelamento;
        private readonly IFiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica _filtraMovimentoDeCartaoPorServicoConciliacaoAutomatica;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly ITodosOsDepositoSap _todosOsDepositoSap;
        /// <summary>
        /// Holds the company details returned by detalhesDaEmpresa.Obter(null) during construction;
        /// it is not re-read when a query runs, so later calls see the value fetched at build time.
        /// </summary>
        private readonly DetalheDaEmpresa _dadosDetalhesDaEmpresa;

        private const int NumeroZero = 0;
        private const int NumeroUm = 1;
        /// <summary>
        /// Two-letter literal matching the ISO 3166-1 alpha-2 code for Brazil; being const, its
        /// value is embedded at each use when compiled.
        /// </summary>
        private const string CodigoPaisBrasil = "BR";
        /// <summary>
        /// Const, so changing it requires recompiling every use rather than configuring an
        /// instance.
        /// </summary>
        private const int TamanhoPaginacao = 1000;
        private readonly ITodosComprovanteDeCartao _todosComprovanteDeCartao;
        private readonly IValidadorDeLicenca _validadorDeLicenca;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        /// <summary>
        /// Unlike the readonly fields, this flag can be changed after construction; it starts as
        /// false, the bool default, until a caller assigns it.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        /// <summary>
        /// The constructor here never assigns this readonly field, so instances built through it
        /// keep the initializer value of 150.
        /// </summary>
        private readonly int _nrComprovantePorDeposito = 150;

        /// <summary>
        /// Stores each injected collaborator in its field. The only work beyond assignment is
        /// calling detalhesDaEmpresa.Obter(null), so an exception from that call aborts
        /// construction. None of the arguments is checked for null here; a null dependency surfaces
        /// only when a member later uses it.
        /// </summary>
        public ServicoDeMovimentoDeCartao(
            ITodosMovimentoDeCartao todosMovimentoDeCartao,
            ITodosComprovanteDeCartaoDoSap todosComprovanteDeCartaoDoSap,
            IFiltroComprovanteDeCartaoPorParcela filtroComprovanteDeCartaoPorParcela,
            IFiltroComprovanteDeCartaoPorStatusBaixa filtroComprovanteDeCartaoPorStatusBaixa,
            IFiltroComprovanteDeCartaoPorStatusReconhecimento filtroComprovanteDeCartaoPorStatusReconhecimento,
            IFiltroComprovanteDeCartaoPorStatusCancelado filtroComprovanteDeCartaoPorStatusCancelado,
            IFiltroComprovanteDeCartaoPorResumo filtroComprovanteDeCartaoPorResumo,
            IFiltroComprovanteDeCartaoPorDataDoResumo filtroComprovanteDeCartaoPorDataDoResumo,
            IFiltroComprovanteDeCartaoPorListaDeResumos filtroComprovanteDeCartaoPorListaDeResumos,
            IFiltroComprovanteDeCartaoPorColecao filtroComprovanteDeCartaoPorColecao,
            IFiltroComprovanteDeCartaoPorId filtroComprovanteDeCartaoPorId,
            IFiltroComprovanteDeCartaoPorDocBaixa filtroComprovanteDeCartaoPorDocBaixa,
            IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito,
            IControleDeTransacao controleDeTransacao,
            IFiltraMovimentoDeCartaoPorConsolidador filtraMovimentoDeCartaoPorConsolidador,
            IFiltraMovimentoDeCartaoPorContrato filtraMovimentoDeCartaoPorContrato,
            IFiltraMovimentoDeCartaoPorDataDaTransacao filtraMovimentoDeCartaoPorDataDaTransacao,
            IFiltraMovimentoDeCartaoPorDataDeDebitoCredito filtraMovimentoDeCartaoPorDataDeDebitoCredito,
            IFiltraMovimentoDeCartaoPorDataDeVencimento filtraMovimentoDeCartaoPorDataDeVencimento,
            IFiltraMovimentoDeCartaoPorDepositoId filtraMovimentoDeCartaoPorDepositoId,
            IFiltraMovimentoDeCartaoPorFilial filtraMovimentoDeCartaoPorFilial,
            IFiltraMovimentoDeCartaoPorImportacaoLinhaId filtraMovimentoDeCartaoPorImportacaoLinhaId,
            IFiltraMovimentoDeCartaoPorLancamentoContabilId filtraMovimentoDeCartaoPorLancamentoContabilId,
            IFiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa filtraMovimentoDeCartaoPorLancamentoContabilIdTaxa,
            IFiltraMovimentoDeCartaoPorOperadora filtraMovimentoDeCartaoPorOperadora,
            IFiltraMovimentoDeCartaoPorOrigem filtraMovimentoDeCartaoPorOrigem,
            IFiltraMovimentoDeCartaoPorStatus filtraMovimentoDeCartaoPorStatus,
            IFiltraMovimentoDeCartaoPorQuantidadeDeRegistros filtraMovimentoDeCartaoPorQuantidadeDeRegistros,
            IUsuarioConectado usuarioConectado,
            ITodosComprovanteDeCartaoLog todosComprovanteDeCartaoLog,
            ITodasAsFilialDoContrato todasAsFilialDoContrato,
            IServicoDeEquipamentoDeCartao servicoDeEquipamentoDeCartao,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            ITodosMotivosDeAjuste todosMotivosDeAjuste,
            ITodosOsProdutosDoContrato todosOsProdutosDoContrato,
            IFiltraMovimentoDeCartaoPorTipoDeMovimento filtraMovimentoDeCartaoPorTipoDeMovimento,
            ITodasAsTaxaParcelamento todasAsTaxaParcelamento,
            IFiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica filtraMovimentoDeCartaoPorServicoConciliacaoAutomatica,
            ITodosSboVersion todosSboVersion,
            ITodosOsDepositoSap todosOsDepositoSap,
            ITodosComprovanteDeCartao todosComprovanteDeCartao,
            IEmpresaDoSapConectada empresaDoSapConectada,
            IValidadorDeLicenca validadorDeLicenca)
        {
            _todosMovimentoDeCartao = todosMovimentoDeCartao;
            _todosComprovanteDeCartaoDoSap = todosComprovanteDeCartaoDoSap;
            _filtroComprovanteDeCartaoPorParcela = filtroComprovanteDeCartaoPorParcela;
            _filtroComprovanteDeCartaoPorStatusBaixa = filtroComprovanteDeCartaoPorStatusBaixa;
            _filtroComprovanteDeCartaoPorStatusReconhecimento = filtroComprovanteDeCartaoPorStatusReconhecimento;
            _filtroComprovanteDeCartaoPorStatusCancelado = filtroComprovanteDeCartaoPorStatusCancelado;
            _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
            _controleDeTransacao = controleDeTransacao;
            _filtraMovimentoDeCartaoPorDepositoId = filtraMovimentoDeCartaoPorDepositoId;
            _filtraMovimentoDeCartaoPorLancamentoContabilId = filtraMovimentoDeCartaoPorLancamentoContabilId;
            _filtroComprovanteDeCartaoPorResumo = filtroComprovanteDeCartaoPorResumo;
            _filtroComprovanteDeCartaoPorDataDoResumo = filtroComprovanteDeCartaoPorDataDoResumo;
            _filtroComprovanteDeCartaoPorListaDeResumos = filtroComprovanteDeCartaoPorListaDeResumos;
            _usuarioConectado = usuarioConectado;
            _todosComprovanteDeCartaoLog = todosComprovanteDeCartaoLog;
            _filtroComprovanteDeCartaoPorColecao = filtroComprovanteDeCartaoPorColecao;
            _filtroComprovanteDeCartaoPorId = filtroComprovanteDeCartaoPorId;
            _filtroComprovanteDeCartaoPorDocBaixa = filtroComprovanteDeCartaoPorDocBaixa;
            _todasAsFilialDoContrato = todasAsFilialDoContrato;
            _servicoDeEquipamentoDeCartao = servicoDeEquipamentoDeCartao;
            _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
            // Company details are resolved at construction time rather than per query, so the
            // service does not hit that source again on each call.
            _dadosDetalhesDaEmpresa = detalhesDaEmpresa.Obter(null);
            _filtroComprovanteDeCartaoPorStatusCancelado = filtroComprovanteDeCartaoPorStatusCancelado;
            _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
            _controleDeTransacao = controleDeTransacao;
            _filtraMovimentoDeCartaoPorConsolidador = filtraMovimentoDeCartaoPorConsolidador;
            _filtraMovimentoDeCartaoPorContrato = filtraMovimentoDeCartaoPorContrato;
            _filtraMovimentoDeCartaoPorDataDaTransacao = filtraMovimentoDeCartaoPorDataDaTransacao;
            _filtraMovimentoDeCartaoPorDataDeDebitoCredito = filtraMovimentoDeCartaoPorDataDeDebitoCredito;
            _filtraMovimentoDeCartaoPorDataDeVencimento = filtraMovimentoDeCartaoPorDataDeVencimento;
            _filtraMovimentoDeCartaoPorDepositoId = filtraMovimentoDeCartaoPorDepositoId;
            _filtraMovimentoDeCartaoPorFilial = filtraMovimentoDeCartaoPorFilial;
            _filtraMovimentoDeCartaoPorImportacaoLinhaId = filtraMovimentoDeCartaoPorImportacaoLinhaId;
            _filtraMovimentoDeCartaoPorLancamentoContabilId = filtraMovimentoDeCartaoPorLancamentoContabilId;
            _filtraMovimentoDeCartaoPorLancamentoContabilIdTaxa = filtraMovimentoDeCartaoPorLancamentoContabilIdTaxa;
            _filtraMovimentoDeCartaoPorOperadora = filtraMovimentoDeCartaoPorOperadora;
            _filtraMovimentoDeCartaoPorOrigem = filtraMovimentoDeCartaoPorOrigem;
            _filtraMovimentoDeCartaoPorStatus = filtraMovimentoDeCartaoPorStatus;
            _filtroComprovanteDeCartaoPorResumo = filtroComprovanteDeCartaoPorResumo;
            _filtroComprovanteDeCartaoPorDataDoResumo = filtroComprovanteDeCartaoPorDataDoResumo;
            _filtraMovimentoDeCartaoPorQuantidadeDeRegistros = filtraMovimentoDeCartaoPorQuantidadeDeRegistros;
            _usuarioConectado = usuarioConectado;
            _todosComprovanteDeCartaoLog = todosComprovanteDeCartaoLog;
            _filtroComprovanteDeCartaoPorColecao = filtroComprovanteDeCartaoPorColecao;
            _filtroComprovanteDeCartaoPorId = filtroComprovanteDeCartaoPorId;
            _todasAsFilialDoContrato = todasAsFilialDoContrato;
            _servicoDeEquipamentoDeCartao = servicoDeEquipamentoDeCartao;
            _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _todosMotivosDeAjuste = todosMotivosDeAjuste;
            _todosOsProdutosDoContrato = todosOsProdutosDoContrato;
            _filtraMovimentoDeCartaoPorTipoDeMovimento = filtraMovimentoDeCartaoPorTipoDeMovimento;
            _todasAsTaxaParcelamento = todasAsTaxaParcelamento;
            _filtraMovimentoDeCartaoPorServicoConciliacaoAutomatica =
                filtraMovimentoDeCartaoPorServicoConciliacaoAutomatica;
            _todosSboVersion = todosSboVersion;
            _todosOsDepositoSap = todosOsDepositoSap;
            // Obter(null) is invoked again here; since this assignment runs later, the field ends
            // up holding the result of this call.
            _dadosDetalhesDaEmpresa = detalhesDaEmpresa.Obter(null);
            _todosComprovanteDeCartao = todosComprovanteDeCartao;
            _empresaDoSapConectada = empresaDoSapConectada;
            _validadorDeLicenca = validadorDeLicenca;
        }

        /// <summary>
        /// Hands the filter objects straight to the repository with no date validation, so callers
        /// of this overload are not subject to the checks in ValidaDataFiltroProcesso. Called with
        /// no arguments, params supplies an empty array rather than null.
        /// </summary>
        public List<MovimentoDeCartao> ObterPor(params IFiltraMovimentoDeCartao[] filtros)
        {
            // The repository decides how the filters combine; this method adds nothing to the list
            // it returns.
            return _todosMovimentoDeCartao.ObterPor(filtros);
        }

        /// <summary>
        /// Entry point for a filter DTO. Validation comes first so that a request missing its
        /// required dates throws before ObterListaDeFiltros builds anything and before any query
        /// reaches the repository.
        /// </summary>
        public List<MovimentoDeCartao> ObterPor(FiltroMovimentoDeCartao filtro)
        {
            ValidaDataFiltroProcesso(filtro);
            // Turns the DTO into individual filter objects that the params overload can accept.
            var filtros = ObterListaDeFiltros(filtro);
            // Converting to an array reuses the params overload, so both query routes reach
            // _todosMovimentoDeCartao.ObterPor the same way.
            return ObterPor(filtros.ToArray());
        }

        /// <summary>
        /// Requires a complete date range matching the filter's origin. Only presence is checked:
        /// neither the order of start and end nor the span between them is validated. A null filter
        /// fails with NullReferenceException on the first read of Origem.
        /// </summary>
        private void ValidaDataFiltroProcesso(FiltroMovimentoDeCartao filtro)
        {
            // Origem is an int, so it is compared with the enum value cast to int. Example: Origem
            // = (int)TipoDeConciliacao.Venda, DataTransacaoInicio set and DataTransacaoTermino
            // null fails the second HasValue test and throws.
            if (filtro.Origem == (int)TipoDeConciliacao.Venda)
            {
                // Both ends are required; a single missing date is enough to reject the filter.
                if (!filtro.DataTransacaoInicio.HasValue || !filtro.DataTransacaoTermino.HasValue)
                {
                    // Thrown as a plain Exception, so callers cannot catch this case by a specific
                    // type and only the message tells it apart from other failures.
                    throw new Exception("Informar o período de 'Data da Transação' para filtrar os movimentos");
                }
            }

            // Checked independently of the previous block. For an Origem equal to neither Venda
            // nor Pagamento, no date pair is required and the method returns without throwing.
            if (filtro.Origem == (int)TipoDeConciliacao.Pagamento)
            {
                // A payment origin is validated on the debit/credit date pair instead of the
                // transaction dates. The transaction dates may be left empty in this case.
                if (!filtro.DataDebitoCreditoInicio.HasValue || !filtro.DataDebitoCreditoTermino.HasValue)
                {
                    // Same plain Exception type as the sales case; only the message distinguishes
                    // which date pair was missing.
                    throw new Exception("Informar o período de 'Data Debito/Credito' para filtar os movimentos");
                }
            }
        }
    }
}
