/*
 * Reconciles card settlement movements with their receipts and gets the receipts ready for
 * write-off, one contract at a time. ProcessarConciliacaoDePagamentoPorComprovante gives all
 * movements of a contract the same consolidator code. It then sends each movement type to the
 * adjustment, cancellation or ProcessarPagamento handler, and ProcessarPagamento matches each
 * movement to its receipt by line id. ProcessarConciliacaoDePagamentoPorResumoDeVenda finds
 * receipts by sales summary, summary date and installment instead, or by line id for manually
 * reconciled movements. Both paths copy the movement's bank data, dates, commission, cost centers
 * and ledger accounts onto each receipt, then pass each contract's collected receipts and
 * movements to BaixaComprovantes. The receipt filters are instance fields that every lookup
 * overwrites, so lookups must run one after another.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Marks each settlement movement as processed and fills its receipts. A movement whose
        /// lookup returns no receipts is still marked Processado and still goes to
        /// BaixaComprovantes in listaDeMovimentosProcessados.
        /// </summary>
        private void ProcessarConciliacaoDePagamentoPorResumoDeVenda(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> movimentoComErro, Action<string> progresso = null)
        {
            List<TipoDeMovimentoCartaoEnum> listaDeTipoDeMovimento = new List<TipoDeMovimentoCartaoEnum>() { TipoDeMovimentoCartaoEnum.LiquidacaoCredito, TipoDeMovimentoCartaoEnum.LiquidacaoDebito, TipoDeMovimentoCartaoEnum.Antecipacao };

            // Only these three settlement types decide which contracts are visited. The inner loop
            // then reads only the settlement movements of that contract group.
            var grupoDeMovimentoPorContratos = movimentos
                .Where(m => listaDeTipoDeMovimento.Contains(m.TipoDeMovimentoEnum))
                .GroupBy(c => new { c.ContratoCodigo });

            // Each pass handles one contract code: it loads the contract once, collects that
            // contract's receipts and movements, and writes them off in a single BaixaComprovantes
            // call.
            foreach (var grupoDeContrato in grupoDeMovimentoPorContratos)
            {
	            // The contract supplies the branch, the cost centers, the ledger accounts and the
	            // GravarNrComprovanteLcmDeposito flag for every receipt in this group.
	            var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(grupoDeContrato.Key.ContratoCodigo);

                List<ComprovanteDeCartaoSap> listaDeComprovanteDeCartao = new List<ComprovanteDeCartaoSap>();

                List<MovimentoDeCartao> listaDeMovimentosProcessados = new List<MovimentoDeCartao>();

                // The movement is added to listaDeMovimentosProcessados here, and
                // ObterComprovantesParaBaixa adds it again once per receipt, so the list can hold
                // the same movement several times.
                foreach (MovimentoDeCartao movimentoLiquidado in grupoDeContrato)
                {
                    movimentoLiquidado.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;

                    listaDeMovimentosProcessados.Add(movimentoLiquidado);

                    List<ComprovanteDeCartaoSap> comprovantesDoResumo;

                    // A manually reconciled movement already names its receipt line, so only that
                    // line is fetched. Every other movement is matched through its sales summary.
                    if (movimentoLiquidado.ConciliadoManual == true.To<int>())
                    {
                        // The id filter is a shared field, so this assignment replaces whatever id
                        // list the previous movement left in it.
                        _filtroComprovanteDeCartaoPorId.ListIds = new List<int>() { movimentoLiquidado.ComprovanteDeCartaoLinhaId };

                        comprovantesDoResumo = _todosComprovanteDeCartaoDoSap.ObterPor(_filtroComprovanteDeCartaoPorId);
                    }
                    else
                    {
                        // Uses the defaults: only receipts that are not written off and not
                        // cancelled.
                        comprovantesDoResumo = ObterComprovantesDoResumoParaBaixa(movimentoLiquidado);
                    }

                    // Mutates the fetched receipts in place and appends them to the contract's
                    // lists; nothing is saved until BaixaComprovantes runs.
                    ObterComprovantesParaBaixa(comprovantesDoResumo, movimentoLiquidado, contratoCartao, listaDeComprovanteDeCartao, listaDeMovimentosProcessados);
                }

                // The ids of all receipts gathered for the contract are used to load the matching
                // records from the second repository, which BaixaComprovantes also receives.
                var idsDosComprovantes = listaDeComprovanteDeCartao
                    .Select(c => c.Id).ToList();

                var comprovantes = _todosComprovanteDeCartao.ObterPor(idsDosComprovantes);

                // Progress is reported once per contract, after its receipts are prepared and
                // before the write-off.
                progresso?.Invoke($"Processando conciliação de Venda contrato [{contratoCartao.NumeroDoContrato}]");

                // Receives the whole contract group too, not only the movements that produced
                // receipts.
                BaixaComprovantes(listaDeComprovanteDeCartao, movimentoComErro, grupoDeContrato.ToList(), listaDeMovimentosProcessados, comprovantes, contratoCartao.GravarNrComprovanteLcmDeposito);
            }
        }

        /// <summary>
        /// Copies the settlement data of one movement onto each receipt it paid and queues both for
        /// write-off. Calling it with an empty receipt list changes nothing.
        /// </summary>
        private void ObterComprovantesParaBaixa(List<ComprovanteDeCartaoSap> comprovantesDoResumo,
            MovimentoDeCartao movimentoLiquidado,
            ContratoDeCartaoDeCredito contratoCartao,
            List<ComprovanteDeCartaoSap> listaDeComprovanteDeCartao,
            List<MovimentoDeCartao> listaDeMovimentosProcessados)
        {
            // The commission is the movement's administration rate applied to the receipt's
            // installment, rounded to two places with Math.Round's default to-even rule. For
            // example, 3.19 and 47.90 give 1.52801, which rounds to 1.53, and an exact midpoint
            // such as 0.125 rounds to 0.12.
            foreach (var comprovanteDeCartao in comprovantesDoResumo)
            {
	            // These fields are overwritten on every receipt, whatever values the receipt
	            // already held.
	            comprovanteDeCartao.NumeroDoDocNsu = movimentoLiquidado.NumeroDoComprovante;
                comprovanteDeCartao.NumeroDoResumoDeVenda = movimentoLiquidado.NumeroDoResumo.ToString();
                comprovanteDeCartao.DataDoResumoDeVenda = movimentoLiquidado.DataDoResumo;
                comprovanteDeCartao.Banco = movimentoLiquidado.Banco;
                comprovanteDeCartao.Agencia = movimentoLiquidado.Agencia;
                comprovanteDeCartao.ContaCorrente = movimentoLiquidado.ContaCorrente;
                comprovanteDeCartao.DataDaBaixa = Convert.ToDateTime((movimentoLiquidado.DataDebitoCredito));
                comprovanteDeCartao.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento;
                comprovanteDeCartao.MovimentoPagamentoId = movimentoLiquidado.Id;
                comprovanteDeCartao.TipoMovimentoEnum = movimentoLiquidado.TipoDeMovimentoEnum;

                //Atribui o codigo da filial ao comprovante
                if (contratoCartao.FilialId > 0 && comprovanteDeCartao.FilialId <= 0)
                {
                    // The contract's branch fills the receipt only when the receipt has none (zero
                    // or negative) and the contract has a positive one; an existing branch is
                    // kept.
                    comprovanteDeCartao.FilialId = contratoCartao.FilialId;
                }

                // Atribui os centros de custos do contrato ao comprovante
                if (contratoCartao.HabilitarCentrosDeCustos)
                {
                    // Copied only when the contract enables cost centers; otherwise the receipt
                    // keeps its own values.
                    comprovanteDeCartao.HabilitarCentrosDeCustos = contratoCartao.HabilitarCentrosDeCustos;
                    comprovanteDeCartao.CentroDeCustos1 = contratoCartao.CentroDeCustos;
                    comprovanteDeCartao.CentroDeCustos2 = contratoCartao.CentroDeCustos2;
                    comprovanteDeCartao.CentroDeCustos3 = contratoCartao.CentroDeCustos3;
                    comprovanteDeCartao.CentroDeCustos4 = contratoCartao.CentroDeCustos4;
                    comprovanteDeCartao.CentroDeCustos5 = contratoCartao.CentroDeCustos5;
                }

                //Calcula o valor da comissão
                comprovanteDeCartao.ValorComissao = Math.Round((movimentoLiquidado.PercentualTaxaAdministracao * comprovanteDeCartao.ValorDaParcela) / 100, 2);

                //Atribui a data de vencimento no comprovante 
                comprovanteDeCartao.DataDeVencimento = comprovanteDeCartao.DataDeVencimento == DateTime.MinValue ?
                    Convert.ToDateTime((movimentoLiquidado.DataDebitoCredito)) : comprovanteDeCartao.DataDeVencimento;

                //Atribui a data do reconhecimento no comprovante 
                comprovanteDeCartao.DataDoReconhecimento = comprovanteDeCartao.DataDoReconhecimento == DateTime.MinValue ?
                    Convert.ToDateTime((movimentoLiquidado.DataDebitoCredito)) : comprovanteDeCartao.DataDoReconhecimento;

                //Atribui o campo que indica que o comprovante será reconhecido 
                comprovanteDeCartao.Reconhecido = Convert.ToInt32(true);

                // Runs after the movement fields are copied, because the accounts depend on the
                // movement's type, product, bank and account.
                ObterContaContabilParaOComprovanteParaABaixa(movimentoLiquidado, contratoCartao, comprovanteDeCartao);

                // The result depends only on the movement and the contract, so every pass of the
                // loop stores the same value on the movement.
                movimentoLiquidado.Comprovante = ObterComprovante(movimentoLiquidado, contratoCartao);

                listaDeComprovanteDeCartao.Add(comprovanteDeCartao);

                listaDeMovimentosProcessados.Add(movimentoLiquidado);
            }
        }
        /// <summary>
        /// Sets both ledger accounts of a receipt from the contract. An advance (Antecipacao) posts
        /// to the advance account and every other type posts to the bank account. Either way the
        /// lookup is narrowed by the movement's product, bank and current account.
        /// </summary>
        private void ObterContaContabilParaOComprovanteParaABaixa(MovimentoDeCartao movimentoLiquidado, ContratoDeCartaoDeCredito contratoCartao, ComprovanteDeCartaoSap comprovanteDeCartao)
        {
            //Busca contas contabeis dos contratos de acordo com a linha do Cr
            comprovanteDeCartao.ContaContabilBaixa = movimentoLiquidado.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.Antecipacao ?
                                         _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao, TipoDeContaContabilEnum.ContaContabilAntecipacao, movimentoLiquidado.Produto, null, movimentoLiquidado.Banco, movimentoLiquidado.ContaCorrente) :
                                         _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao, TipoDeContaContabilEnum.ContaContabilBanco, movimentoLiquidado.Produto, null, movimentoLiquidado.Banco, movimentoLiquidado.ContaCorrente);

            // The commission account depends only on the product, so no bank or account is passed.
            comprovanteDeCartao.ContaContabilComissao = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao, TipoDeContaContabilEnum.ContaContabilComissao, movimentoLiquidado.Produto, null, null, null);
        }
        /// <summary>
        /// Returns the receipts of the movement's summary, day and installment. The write-off
        /// status searched for is taken from baixado; with ignorarBaixa that status is not filtered.
        /// </summary>
        private List<ComprovanteDeCartaoSap> ObterComprovantesDoResumoParaBaixa(MovimentoDeCartao movimento, bool baixado = false, bool ignorarBaixa = false)
        {
            // The filter objects are shared fields. Each call overwrites their criteria before
            // querying, so two lookups must not run interleaved.
            List<IFiltroComprovanteDeCartao> filtros = new List<IFiltroComprovanteDeCartao>() {
                _filtroComprovanteDeCartaoPorResumo,
                _filtroComprovanteDeCartaoPorDataDoResumo,
                _filtroComprovanteDeCartaoPorParcela,
                _filtroComprovanteDeCartaoPorStatusBaixa,
                _filtroComprovanteDeCartaoPorStatusCancelado
            };
            // Start and end date are both the summary date, so the search covers that single day
            // only.
            _filtroComprovanteDeCartaoPorResumo.NumeroDoResumo = movimento.NumeroDoResumo;
            _filtroComprovanteDeCartaoPorDataDoResumo.DataDeInicio = movimento.DataDoResumo;
            _filtroComprovanteDeCartaoPorDataDoResumo.DataDeTermino = movimento.DataDoResumo;
            // Leading zeros are stripped so the installment matches however it is stored on the
            // receipt. For example, "003" becomes "3".
            _filtroComprovanteDeCartaoPorParcela.Parcela = movimento.NumeroDaParcela.TrimStart('0');
            _filtroComprovanteDeCartaoPorStatusCancelado.Cancelado = Convert.ToInt32(false);
            // false gives 0 and true gives 1. When ignorarBaixa is set the field is still
            // assigned, but its filter is removed from the local list below.
            _filtroComprovanteDeCartaoPorStatusBaixa.Baixado = Convert.ToInt32(baixado);
            if (ignorarBaixa) filtros.Remove(_filtroComprovanteDeCartaoPorStatusBaixa);
            // All filters in the list are applied together in one query.
            var comprovantesDoResumo = _todosComprovanteDeCartaoDoSap.ObterPor(filtros.ToArray());

            return comprovantesDoResumo;
        }
        /// <summary>
        /// The entry point for payment reconciliation. Only movement types whose write-off grouping
        /// mode is one of the three listed below are dispatched to a handler.
        /// </summary>
        private void ProcessarConciliacaoDePagamentoPorComprovante(List<MovimentoDeCartao> movimentos, Action<string> progresso = null, List<MovimentoDeCartao> movimentoComErro = null)
        {
            List<TipoAgrupadorNaBaixaEnum> listaDeAgrupamentoNaBaixa =
                new List<TipoAgrupadorNaBaixaEnum>() {
                    TipoAgrupadorNaBaixaEnum.Agrupar,
                    TipoAgrupadorNaBaixaEnum.AgruparMesmoComprovanteDoRegistro,
                    TipoAgrupadorNaBaixaEnum.AgruparMesmoNsuEParcelaCasoMultimoeio
                };

            List<MovimentoDeCartao> movimentoParaReconciliar = new List<MovimentoDeCartao>();

            // Groups the movements by contract and gives every movement the consolidator code of
            // the first movement in its group, so one consolidator applies per contract. For
            // example, if a contract's movements arrive with codes 7, 9 and 7, all three end up
            // with 7.
            movimentos
                .GroupBy(m => m.ContratoCodigo)
                .Select(m => new { m.Key, currentId = m.First().ConsolidadorCodigo, list = m.ToList() })
                .ToList()
                .ForEach(m =>
                {
                    m.list.ForEach(c => c.ConsolidadorCodigo = m.currentId);
                    movimentoParaReconciliar.AddRange(m.list);
                });

            // Because the sort by movement type comes before GroupBy, which keeps the order in
            // which keys first appear, the type groups are handled in ascending order of the enum.
            var gruposDeMovimento = movimentoParaReconciliar
                .OrderBy(c => c.TipoDeMovimentoEnum)
                .Where(c => listaDeAgrupamentoNaBaixa.Contains(c.AgrupadorNaBaixa))
                .GroupBy(c => new { c.TipoDeMovimentoEnum });

            foreach (var grupoDeMovimento in gruposDeMovimento)
            {
                try
                {
                    // Each handler gets every movement of that type from the original list,
                    // whatever its grouping mode; the grouping filter only decides which types get
                    // handled. Types not named in a case are skipped without any change.
                    switch (grupoDeMovimento.Key.TipoDeMovimentoEnum)
                    {
                        case TipoDeMovimentoCartaoEnum.AjusteCredito:
                        case TipoDeMovimentoCartaoEnum.AjusteDebito:
                        case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                            List<MovimentoDeCartao> listaDeAjusteDebito = movimentos
                                .Where(m => m.TipoDeMovimentoEnum == grupoDeMovimento.Key.TipoDeMovimentoEnum)
                                .ToList();

                            // Debit, credit and rental adjustments share
                            // ProcessarAjusteDePagamento.
                            ProcessarAjusteDePagamento(listaDeAjusteDebito, progresso);

                            break;
                        case TipoDeMovimentoCartaoEnum.Cancelamento:
                        case TipoDeMovimentoCartaoEnum.ChargeBack:
                        case TipoDeMovimentoCartaoEnum.CancelamentoParcial:
                            List<MovimentoDeCartao> listaDeCancelamento = movimentos
                                .Where(m => m.TipoDeMovimentoEnum == grupoDeMovimento.Key.TipoDeMovimentoEnum)
                                .ToList();

                            // Cancellations, partial cancellations and chargebacks share one
                            // handler.
                            ProcessarCancelamentoDePagamento(listaDeCancelamento, progresso);

                            break;

                        case TipoDeMovimentoCartaoEnum.Antecipacao:
                        case TipoDeMovimentoCartaoEnum.LiquidacaoCredito:
                        case TipoDeMovimentoCartaoEnum.LiquidacaoDebito:
                            List<MovimentoDeCartao> listaDeProcessar = movimentos
                                .Where(m => m.TipoDeMovimentoEnum == grupoDeMovimento.Key.TipoDeMovimentoEnum)
                                .ToList();

                            // Advances and both kinds of settlement are matched receipt by receipt
                            // in ProcessarPagamento.
                            ProcessarPagamento(listaDeProcessar, movimentoComErro, progresso);

                            break;
                    }
                }
                catch (Exception ex)
                {
                    // On failure, each movement of the failing type group is passed to
                    // MudarStatusEAdicionarObservaoNoMovimento with the exception message.
                    grupoDeMovimento.ToList().ForEach(m => MudarStatusEAdicionarObservaoNoMovimento(m,
                        $"Não foi possivel realizar o processamento do arquivo, Mensagem:{ex.Message}"));


                    movimentoComErro?.AddRange(grupoDeMovimento);
                    // Rethrowing stops the loop, so the type groups that come later are not
                    // processed.
                    throw;
                }
            }
        }

        /// <summary>
        /// Matches each movement to its receipt by receipt line id and gets the receipt ready for
        /// write-off, one contract group at a time. Receipts, comparison records and consolidators
        /// are loaded once per contract rather than once per movement.
        /// </summary>
        private void ProcessarPagamento(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> movimentoComErro, Action<string> progresso = null)
        {
            var grupoDeMovimentoPorContrato = movimentos.GroupBy(c =>
                new { c.ContratoCodigo });

            foreach (var grupo in grupoDeMovimentoPorContrato)
            {
	            var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(grupo.Key.ContratoCodigo);

                List<ComprovanteDeCartaoSap> listaDeComprovanteDeCartao = new List<ComprovanteDeCartaoSap>();

                List<MovimentoDeCartao> listaDeMovimentosProcessados = new List<MovimentoDeCartao>();

                // The ids can repeat when several movements point to the same receipt line.
                var comprovanteIds = grupo.Select(c => c.ComprovanteDeCartaoLinhaId).ToList();

                var comprovantes = _todosComprovanteDeCartaoDoSap.ObterPorComprovantesIds(comprovanteIds);

                // Loaded for every id of the group, including receipts whose movement is later
                // skipped; BaixaComprovantes receives them as they are.
                var comprovantesParaGravarNcCr = _todosComprovanteDeCartao.ObterPor(comprovanteIds);

                var consolidadoresCodigo = grupo.Select(m => m.ConsolidadorCodigo).ToList();

                var consolidadoresCartao = _servicoDeContratoDeCartaoDeCredito.ObterConsolidadoresPor(consolidadoresCodigo);

                // Each movement has its own try block, so one failing movement does not stop the
                // rest of the contract or its write-off.
                foreach (var movimentoLiquidado in grupo)
                {
	                try
	                {
                        var comprovanteDeCartao = comprovantes
                            .FirstOrDefault(c => c.Id == movimentoLiquidado.ComprovanteDeCartaoLinhaId);

                        // A movement with no matching receipt is skipped with its status
                        // unchanged. It is added neither to listaDeMovimentosProcessados nor to
                        // movimentoComErro.
                        if (comprovanteDeCartao == null)
                        {
                            continue;
                        }

                        movimentoLiquidado.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;

                        comprovanteDeCartao.NumeroDoDocNsu = movimentoLiquidado.NumeroDoComprovante;
                        comprovanteDeCartao.NumeroDoResumoDeVenda = movimentoLiquidado.NumeroDoResumo.ToString();
                        comprovanteDeCartao.DataDoResumoDeVenda = movimentoLiquidado.DataDoResumo;
                        comprovanteDeCartao.DataTransacaoCartao = movimentoLiquidado.DataDaTransacao;
                        comprovanteDeCartao.Banco = movimentoLiquidado.Banco;
                        comprovanteDeCartao.Agencia = movimentoLiquidado.Agencia;
                        comprovanteDeCartao.ContaCorrente = movimentoLiquidado.ContaCorrente;
                        comprovanteDeCartao.TipoMovimentoEnum = movimentoLiquidado.TipoDeMovimentoEnum;
                        comprovanteDeCartao.DataDaBaixa = Convert.ToDateTime((movimentoLiquidado.DataDebitoCredito));
                        comprovanteDeCartao.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento;
                        comprovanteDeCartao.MovimentoPagamentoId = movimentoLiquidado.Id;
                        // Unlike the sales summary path, this path also copies the transaction
                        // date and the manual-reconciliation flag onto the receipt.
                        comprovanteDeCartao.ConciliadoManual = movimentoLiquidado.ConciliadoManual;

                        //Atribui o codigo da filial ao comprovante
                        if (contratoCartao.FilialId > 0 && comprovanteDeCartao.FilialId == 0)
                        {
                            // Here the contract's branch is used only when the receipt's branch is
                            // exactly zero; the sales summary path also replaces negative values.
                            comprovanteDeCartao.FilialId = contratoCartao.FilialId;
                        }

                        // Atribui os centros de custos do contrato ao comprovante
                        if (contratoCartao.HabilitarCentrosDeCustos)
                        {
                            comprovanteDeCartao.HabilitarCentrosDeCustos = contratoCartao.HabilitarCentrosDeCustos;
                            comprovanteDeCartao.CentroDeCustos1 = contratoCartao.CentroDeCustos;
                            comprovanteDeCartao.CentroDeCustos2 = contratoCartao.CentroDeCustos2;
                            comprovanteDeCartao.CentroDeCustos3 = contratoCartao.CentroDeCustos3;
                            comprovanteDeCartao.CentroDeCustos4 = contratoCartao.CentroDeCustos4;
                            comprovanteDeCartao.CentroDeCustos5 = contratoCartao.CentroDeCustos5;
                        }

                        //Caso o campo "HabilitaCentrosDeCustosParaAjustes" for igual a true atribui os campos
                        if (contratoCartao.HabilitaCentroDeCustosParaAjustes)
                        {
                            // Runs after the normal cost centers, so when a contract enables both,
                            // the adjustment cost centers are the ones kept.
                            comprovanteDeCartao.HabilitarCentrosDeCustos = contratoCartao.HabilitaCentroDeCustosParaAjustes;
                            comprovanteDeCartao.CentroDeCustos1 = contratoCartao.CentroDeCustosAjustes;
                            comprovanteDeCartao.CentroDeCustos2 = contratoCartao.CentroDeCustosAjustes2;
                            comprovanteDeCartao.CentroDeCustos3 = contratoCartao.CentroDeCustosAjustes3;
                            comprovanteDeCartao.CentroDeCustos4 = contratoCartao.CentroDeCustosAjustes4;
                            comprovanteDeCartao.CentroDeCustos5 = contratoCartao.CentroDeCustosAjustes5;
                        }

                        // The default commission is the movement's administration fee plus its
                        // advance fee, taken as amounts and not computed from a rate.
                        comprovanteDeCartao.ValorComissao = movimentoLiquidado.TaxaDeAdministracao + movimentoLiquidado.TaxaDeAntecipacao;

                        // The consolidator code was aligned per contract by the caller, so the
                        // movements of one contract normally resolve to the same consolidator. If
                        // none matches, the property access below throws and the catch records the
                        // movement.
                        var consolidador = consolidadoresCartao.FirstOrDefault(c => c.Codigo == movimentoLiquidado.ConsolidadorCodigo);

                        //Caso o campo do ContabilizarPorDiferenca igual a true pega o valor total da parcela e subtrai pelo valor da parcela.
                        if (consolidador.ContabilizarPorDiferenca)
                        {
                            // When the consolidator posts by difference, the commission becomes
                            // the receipt's installment minus the amount actually paid. For
                            // example, 100.00 - 97.20 = 2.80. This replaces the sum of the fees.
                            decimal valor = comprovanteDeCartao.ValorDaParcela - movimentoLiquidado.ValorDaParcela;

                            comprovanteDeCartao.ValorComissao = valor;
                        }

                        //Atribui a data de vencimento no comprovante 
                        comprovanteDeCartao.DataDeVencimento = (comprovanteDeCartao.DataDeVencimento == DateTime.MinValue || comprovanteDeCartao.DataDeVencimento == DateTime.FromOADate(0)) ?
                    Convert.ToDateTime((movimentoLiquidado.DataDebitoCredito)) : comprovanteDeCartao.DataDeVencimento;

                        //Atribui a data do reconhecimento no comprovante 
                        comprovanteDeCartao.DataDoReconhecimento = (comprovanteDeCartao.DataDoReconhecimento == DateTime.MinValue || comprovanteDeCartao.DataDoReconhecimento == DateTime.FromOADate(0)) ?
                            Convert.ToDateTime((movimentoLiquidado.DataDebitoCredito)) : comprovanteDeCartao.DataDoReconhecimento;

                        //Atribui o campo que indica que o comprovante será reconhecido 
                        comprovanteDeCartao.Reconhecido = Convert.ToInt32(true);

                        // Dates default to the debit/credit date when they hold either
                        // DateTime.MinValue or the OLE Automation zero date. After that, the
                        // ledger accounts are resolved.
                        ObterContaContabilParaOComprovanteParaABaixa(movimentoLiquidado, contratoCartao, comprovanteDeCartao);

                        // On this path the receipt number is stored on the receipt, not on the
                        // movement.
                        var comprovanteSap = ObterComprovante(movimentoLiquidado, contratoCartao);

                        comprovanteDeCartao.Comprovante = comprovanteSap;

                        // When the number comes from the CR user field, both the receipt number
                        // and the NSU are left-padded with zeros and cut to 20 characters. For
                        // example, "12345" becomes fifteen zeros followed by 12345, and a
                        // 22-character value keeps only its first 20 characters.
                        if (contratoCartao.OrigemNumeroDoComprovanteEnum == OrigemNumeroDoComprovanteEnum.CampoDeUsuarioDoCr)
                        {
                            comprovanteDeCartao.Comprovante = comprovanteSap.PadLeft(20, '0').Substring(0, 20);
                            comprovanteDeCartao.NumeroDoDocNsu = movimentoLiquidado.NumeroDoComprovante.PadLeft(20, '0').Substring(0, 20);
                        }

                        listaDeComprovanteDeCartao.Add(comprovanteDeCartao);

                        listaDeMovimentosProcessados.Add(movimentoLiquidado);
	                }
	                catch (Exception ex)
	                {
                        // The exception message goes into the movement's observations. The
                        // movement is collected only when an error list was given, and it is never
                        // queued for write-off.
                        movimentoLiquidado.Observacoes = ex.Message;

		                movimentoComErro?.Add(movimentoLiquidado);
                    }
                }

	            // Reported once per contract, after all its movements have been tried.
	            progresso?.Invoke($"Processando conciliação de Pagamento do contrato [{contratoCartao.NumeroDoContrato}]");

                // Unlike the sales summary path, this call also passes the contract's
                // GerarComprovanteCartao flag.
                BaixaComprovantes(listaDeComprovanteDeCartao, movimentoComErro, grupo.ToList(), listaDeMovimentosProcessados, comprovantesParaGravarNcCr, contratoCartao.GravarNrComprovanteLcmDeposito, contratoCartao.GerarComprovanteCartao);
            }
        }

    }
}
