/*
 * Settles card movements against SAP card receipts in three ways. It computes deposit divergences
 * for conciliated movements, identifies movements by document/NSU number, and dispatches payment
 * conciliation by grouping mode. For divergences, every movement first takes its receipt value.
 * Only eligible movements on contracts that validate values are then recalculated, from SAP
 * receipt installments summed per movement. Identification groups movements by consolidator and
 * then by contract, sets properties on the filter objects held in the service's fields, and
 * queries SAP receipts in pages of TamanhoPaginacao. All lookups in both flows are paged by that
 * same field.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Mutates the given movements in place and returns nothing. Afterwards
        /// ValorBaixadoNoDeposito is always set, and only the validated subset also gets
        /// ValorDaDivergencia and ConciliadoComDivergencia.
        /// </summary>
        public void PreencherDivergenciasDosConciliados(List<MovimentoDeCartao> movimentos)
        {
            // This default runs before any filtering, so movements that are not validated below
            // keep their receipt value as the deposited amount.
            movimentos.ForEach(m => m.ValorBaixadoNoDeposito = m.ComprovanteDeCartaoValor);

            var movimentosParaVerificar = movimentos.Where(EhLiquidacaoAutomaticaPorResumoDaRede).ToList();

            // With no eligible movement, the method returns before any contract or receipt lookup.
            if (!movimentosParaVerificar.Any())
                return;

            var codigosDosContratos = movimentosParaVerificar.Select(m => m.ContratoCodigo).Distinct().ToArray();
            // Contracts are fetched once for all distinct codes, and only the codes flagged
            // ValidarValoresConciliacaoAutomatica are kept.
            var contratosQueValidamValores = _servicoDeContratoDeCartaoDeCredito
                .ObterPor(codigosDosContratos)
                .Where(c => c.ValidarValoresConciliacaoAutomatica)
                .Select(c => c.Codigo)
                .ToList();

            var movimentosAValidar = movimentosParaVerificar
                .Where(m => contratosQueValidamValores.Contains(m.ContratoCodigo))
                .ToList();

            var valoresBaixadosPorMovimento = ObterValoresBaixadosPorMovimento(movimentosAValidar);

            foreach (var movimento in movimentosAValidar)
            {
                // When no SAP receipt was found for the movement, ValorBaixadoNoDeposito stays at
                // the receipt value set at the start of the method.
                if (valoresBaixadosPorMovimento.TryGetValue(movimento.Id, out var valorBaixado))
                    movimento.ValorBaixadoNoDeposito = valorBaixado;

                // For example, a gross installment of 100.00 with 98.50 settled gives a divergence
                // of 1.50 and a flag of true. Settling more than the gross gives a negative
                // divergence, which is also flagged.
                movimento.ValorDaDivergencia = movimento.ValorBrutoDaParcela - movimento.ValorBaixadoNoDeposito;
                movimento.ConciliadoComDivergencia = movimento.ValorDaDivergencia != 0;
            }
        }

        /// <summary>
        /// Returns a map from movement id to the sum of the installment values of its SAP receipts.
        /// Movements without receipts are simply absent from the map.
        /// </summary>
        private Dictionary<int, decimal> ObterValoresBaixadosPorMovimento(List<MovimentoDeCartao> movimentos)
        {
            var idsDosMovimentos = movimentos.Select(m => m.Id).Distinct().ToList();

            var idsDosComprovantes = ObterIdsDosComprovantesBaixados(idsDosMovimentos);

            // An empty receipt list returns an empty map without querying SAP receipts.
            if (!idsDosComprovantes.Any())
                return new Dictionary<int, decimal>();

            var comprovantesDoSap = ObterComprovantesDoSapPorIds(idsDosComprovantes);

            // Only receipts pointing back to a requested movement are kept. For example, receipts
            // of 40 and 60 both linked to movement 7 give the entry {7: 100}.
            return comprovantesDoSap
                .Where(c => idsDosMovimentos.Contains(c.MovimentoPagamentoId))
                .GroupBy(c => c.MovimentoPagamentoId)
                .ToDictionary(g => g.Key, g => g.Sum(c => c.ValorDaParcela));
        }

        /// <summary>
        /// Queries receipt links page by page. With a page size of 500, for example, 1,250 ids give
        /// three calls of 500, 500 and 250.
        /// </summary>
        private List<int> ObterIdsDosComprovantesBaixados(List<int> idsDosMovimentos)
        {
            var idsTodos = new List<int>();

            var indice = 0;
            while (indice < idsDosMovimentos.Count)
            {
                var idsPaginados = idsDosMovimentos
                    .Skip(indice)
                    .Take(TamanhoPaginacao)
                    .ToList();

                idsTodos.AddRange(_todosComprovanteDeCartao
                    .ObterPorMovimentosDePagamento(idsPaginados)
                    .Select(c => c.ComprovanteId));

                // The index advances by the actual page size, so the final short page ends the
                // loop.
                indice += idsPaginados.Count;
            }

            // Several movements can link to the same receipt, so duplicate receipt ids are removed
            // before the SAP lookup.
            return idsTodos.Distinct().ToList();
        }

        /// <summary>
        /// Loads SAP receipts by id, in the same pages as above, and keeps them in query order.
        /// </summary>
        private List<MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.ComprovanteDeCartaoSap> ObterComprovantesDoSapPorIds(List<int> idsDosComprovantes)
        {
            var comprovantesDoSap = new List<MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.ComprovanteDeCartaoSap>();

            var indice = 0;
            while (indice < idsDosComprovantes.Count)
            {
                var idsPaginados = idsDosComprovantes
                    .Skip(indice)
                    .Take(TamanhoPaginacao)
                    .ToList();

                comprovantesDoSap.AddRange(_todosComprovanteDeCartaoDoSap.ObterPorComprovantesIds(idsPaginados));

                indice += idsPaginados.Count;
            }

            return comprovantesDoSap;
        }

        /// <summary>
        /// A movement qualifies only when all four conditions hold: consolidator code "001",
        /// grouping by card sales summary, not conciliated manually, and a type of credit
        /// settlement, debit settlement or advance.
        /// </summary>
        private static bool EhLiquidacaoAutomaticaPorResumoDaRede(MovimentoDeCartao movimento)
        {
            var tiposElegiveis = new[]
            {
                TipoDeMovimentoCartaoEnum.LiquidacaoCredito,
                TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
                TipoDeMovimentoCartaoEnum.Antecipacao
            };

            // ConciliadoManual is compared with Convert.ToInt32(false), that is 0, so movements
            // marked as manually conciliated are excluded.
            return movimento.ConsolidadorCodigo == "001"
                   && movimento.AgrupadorNaBaixa == TipoAgrupadorNaBaixaEnum.ConciliarPorResumoDeVendasDoCartao
                   && movimento.ConciliadoManual == Convert.ToInt32(false)
                   && tiposElegiveis.Contains(movimento.TipoDeMovimentoEnum);
        }

        /// <summary>
        /// Returns "Datas divergentes" only when the processing date is earlier than the receipt's
        /// document date. Equal or later dates return an empty string.
        /// </summary>
        private string ValidarDatasDivergentes(MovimentoDeCartao movimento, MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.ComprovanteDeCartaoSap comprovanteDeCartao, Dominio.ConciliacaoDeCartao.ConsolidadorCartao.ConsolidadorDeCartao consolidador)
        {
            var datasDivergentes = string.Empty;

            var comparaDatas = movimento.DataDoProcessamento.CompareTo(comprovanteDeCartao.DataDoDocumento);
            if (comparaDatas < 0)
                datasDivergentes = "Datas divergentes";

            return datasDivergentes;
        }

        /// <summary>
        /// Appends every identified movement to listaDeMovimentosIdentificados and fills its
        /// partner, receipt and value fields. Movements without a matching receipt are left
        /// untouched.
        /// </summary>
        private void ObterMovimentosIdentificadosPorDocumentoNsu(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> listaDeMovimentosIdentificados, int filialFiltro)
        {
            var listaDeTipoAgrupadorNaBaixaEnum = new List<TipoAgrupadorNaBaixaEnum>
                { TipoAgrupadorNaBaixaEnum.AssumirValorBaixado, TipoAgrupadorNaBaixaEnum.NaoAgrupar };

            var codigosDosContratos = movimentos.GroupBy(m => m.ContratoCodigo).Select(m => m.Key).ToList();
            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPor(codigosDosContratos.ToArray());
            var consolidadoresDeCartao = _todosConsolidadorDeCartao.ObterTodos();
            var filiaisDoContrato = new List<FilialDoContrato>();

            var possuiContratoComConciliacaoConsolidada = contratos.Any(c => c.ConciliacaoConsolidada);
            // A filialFiltro of 0 means no single branch was chosen, so branches come from each
            // contract instead.
            var filtroPorFiliaisUsuario = filialFiltro == 0;

            // Contract branches are loaded only when some contract has consolidated conciliation
            // and no branch was chosen.
            if (possuiContratoComConciliacaoConsolidada && filtroPorFiliaisUsuario)
            {
                codigosDosContratos = contratos.Select(c => c.Codigo).Distinct().ToList();
                filiaisDoContrato = _todasAsFilialDoContrato.ObterTodosPorContrato(codigosDosContratos);
            }

            // Movements with a blank consolidator code, or with grouping AssumirValorBaixado or
            // NaoAgrupar, never reach identification.
            foreach (var grupoConsolidador in movimentos.Where(c =>
                                 !string.IsNullOrWhiteSpace(c.ConsolidadorCodigo) &&
                                 !listaDeTipoAgrupadorNaBaixaEnum.Contains(c.AgrupadorNaBaixa))
                             .GroupBy(c => c.ConsolidadorCodigo))
            {
                // When no consolidator matches the code, a new default instance is used, so later
                // calls always receive a non-null object.
                var consolidador = consolidadoresDeCartao.FirstOrDefault(c => c.Codigo == grupoConsolidador.Key) ??
                                   new Dominio.ConciliacaoDeCartao.ConsolidadorCartao.ConsolidadorDeCartao();

                foreach (var grupoContrato in grupoConsolidador.GroupBy(c => c.ContratoCodigo))
                {
                    var contrato =
                        contratos.FirstOrDefault(c => c.Codigo == grupoContrato.Key) ??
                        new ContratoDeCartaoDeCredito();

                    var documentosNSU = new HashSet<string>();
                    var parcelasPorCartao = new HashSet<string>();
                    var datasDeDocumento = new HashSet<DateTime>();
                    var filiais = new HashSet<int>();

                    var filiaisUsuario = new List<int>();

                    if (filialFiltro > 0)
                        filiaisUsuario.Add(filialFiltro);

                    // For a consolidated contract without a chosen branch, all branches registered
                    // for that contract form the allowed list.
                    if (contrato.ConciliacaoConsolidada && filtroPorFiliaisUsuario)
                    {
                        var filiaisDoMovimentoContrato = filiaisDoContrato.Where(f => f.ContratoCodigo == contrato.Codigo).ToList();
                        var codigoDaFiliais = filiaisDoMovimentoContrato.Select(f => f.FilialId).ToList();
                        filiaisUsuario.AddRange(codigoDaFiliais);
                    }

                    // Candidates need a receipt number that normalizes to non-empty, no
                    // authorization, an installment number that is not blank or all zeros, no card
                    // number and, for consolidated contracts, a branch in the allowed list.
                    var movimentosIdentificacao = grupoContrato.Where(m =>
                            m.ConsolidadorCodigo == consolidador.Codigo &&
                            m.ContratoCodigo == contrato.Codigo &&
                            NormalizarNumero(m.NumeroDoComprovante, null) != string.Empty && string.IsNullOrWhiteSpace(m.NumeroDaAutorizacao) &&
                            !string.IsNullOrWhiteSpace(m.NumeroDaParcela?.TrimStart('0')) &&
                            (!contrato.ConciliacaoConsolidada || filiaisUsuario.Contains(m.FilialId)) &&
                            string.IsNullOrWhiteSpace(m.NumeroDoCartao))
                        .ToList();

                    // Fills the NSU, installment, date and branch sets from the candidates.
                    // filiaisUsuario is passed by ref, so the list used by the filter below may be
                    // a different one.
                    PreencherListaDeFiltros(filialFiltro, movimentosIdentificacao, contrato, documentosNSU, parcelasPorCartao, consolidador,
                        datasDeDocumento, filiais, ref filiaisUsuario);

                    var todosComprovanteDeCartaoDoSap = new List<MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.ComprovanteDeCartaoSap>();

                    var iteradorFiltro = new List<Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro.IFiltroComprovanteDeCartao>
                    {
                        _filtroComprovanteDeCartaoPorColecao,
                        _filtroComprovanteDeCartaoPorStatusBaixa,
                        _filtroComprovanteDeCartaoPorStatusCancelado
                    };

                    // The filters are shared service fields, so their properties are overwritten
                    // for each contract and must be set before ObterPor is called.
                    _filtroComprovanteDeCartaoPorColecao.Parcelas = parcelasPorCartao.ToList();
                    _filtroComprovanteDeCartaoPorColecao.DatasDeDocumento = datasDeDocumento.ToList();
                    _filtroComprovanteDeCartaoPorColecao.Filiais = filiaisUsuario;
                    // Both settings are 0, so only receipts that are neither cancelled nor already
                    // settled are returned.
                    _filtroComprovanteDeCartaoPorStatusCancelado.Cancelado = Convert.ToInt32(false);
                    _filtroComprovanteDeCartaoPorStatusBaixa.Baixado = Convert.ToInt32(false);
                    _filtroComprovanteDeCartaoPorColecao.UsarDataDaTransacao = contrato.UsarDataTransacaoCartao;

                    var total = documentosNSU.Count();
                    // Only the NSU list changes between pages; installments, dates and branches
                    // stay the same for every page of this contract.
                    for (var datasDeDocumentoPaginado = 0; datasDeDocumentoPaginado < total; datasDeDocumentoPaginado += TamanhoPaginacao)
                    {
                        _filtroComprovanteDeCartaoPorColecao.DocumentosNsu = documentosNSU.Skip(datasDeDocumentoPaginado).Take(TamanhoPaginacao).ToList();
                        var comprovanteDeCartaoDoSap = _todosComprovanteDeCartaoDoSap.ObterPor(iteradorFiltro.ToArray());

                        // A null or empty result adds nothing.
                        if (comprovanteDeCartaoDoSap != null && comprovanteDeCartaoDoSap.Any())
                            todosComprovanteDeCartaoDoSap
                                .AddRange(comprovanteDeCartaoDoSap);
                    }

                    // When nothing was found for this contract, its movements stay unidentified
                    // and the next contract is processed.
                    if (!todosComprovanteDeCartaoDoSap.Any())
                        continue;

                    foreach (var movimento in movimentosIdentificacao)
                    {
                        var comprovantesDeCartao =
                            ObterComprovantesDoMovimento(todosComprovanteDeCartaoDoSap, movimento, contrato, consolidador, true);

                        if (comprovantesDeCartao.Any() == false)
                            continue;

                        var comprovante = ObterComprovanteDoMovimento(movimento, comprovantesDeCartao);
                        // The observations are built before the fields below are overwritten, so
                        // they see the movement's previous receipt data.
                        movimento.Observacoes = PreencherObservacoesSeNecessario(contrato, movimento, comprovante, consolidador);
                        movimento.CodigoDoParceiro = comprovante.CodigoDoParceiro;
                        movimento.NomeDoParceiro = comprovante.NomeDoParceiro;
                        movimento.ComprovanteDeCartaoCodigo = comprovante.DocNumero;
                        movimento.ComprovanteDeCartaoLinhaId = comprovante.Id;
                        movimento.Identificado = Convert.ToInt32(true);
                        movimento.ComprovanteDeCartaoValor = comprovante.ValorDaParcela;
                        // Identification marks the movement as automatic by setting Identificado
                        // to 1 and ConciliadoManual to 0.
                        movimento.ConciliadoManual = Convert.ToInt32(false);
                        listaDeMovimentosIdentificados.Add(movimento);
                    }
                }
            }
        }

        /// <summary>
        /// When novaTransacao is true, the work runs in a new transaction scope. Otherwise it joins
        /// whatever transaction the caller already holds.
        /// </summary>
        public void ProcessarConciliacaoDePagamento(List<MovimentoDeCartao> movimentos, bool novaTransacao = true, Action<string> progresso = null, List<MovimentoDeCartao> movimentoComErro = null)
        {
            if (novaTransacao)
            {
                using (var controleDeTransacao = _controleDeTransacao.Crie())
                {
                    ProcessarConciliacaoDePagamentoComOuSemTransacao(movimentos, progresso, movimentoComErro);
                    // Complete is reached only if processing returns normally. An exception
                    // disposes the scope without completing it.
                    controleDeTransacao.Complete();
                }
            }
            else
                ProcessarConciliacaoDePagamentoComOuSemTransacao(movimentos, progresso, movimentoComErro);
        }

        private void ProcessarConciliacaoDePagamentoComOuSemTransacao(List<MovimentoDeCartao> movimentos, Action<string> progresso, List<MovimentoDeCartao> movimentoComErro)
        {
            // Movements are grouped by the integer value of their grouping mode and processed in
            // ascending order of that value.
            foreach (var grupoDeMovimentosAgrupados in movimentos.GroupBy(m => new { AgrupadoPor = Convert.ToInt32(m.AgrupadorNaBaixa) })
                         .OrderBy(x => x.Key.AgrupadoPor))
            {
                // Grouping values not listed in these cases match no branch, and those movements
                // are skipped.
                switch ((TipoAgrupadorNaBaixaEnum)grupoDeMovimentosAgrupados.Key.AgrupadoPor)
                {
                    case TipoAgrupadorNaBaixaEnum.NaoAgrupar:
                    case TipoAgrupadorNaBaixaEnum.ConciliarPorCobrancaUnica:
                    case TipoAgrupadorNaBaixaEnum.AssumirValorBaixado:

                        ProcessarConciliacaoDePagamentoPorComprovante(grupoDeMovimentosAgrupados.ToList(), progresso, movimentoComErro);

                        break;

                    case TipoAgrupadorNaBaixaEnum.ConciliarPorResumoDeVendasDoCartao:

                        ProcessarConciliacaoDePagamentoPorResumoDeVenda(grupoDeMovimentosAgrupados.ToList(), movimentoComErro, progresso);

                        break;
                }
            }
        }
    }
}
