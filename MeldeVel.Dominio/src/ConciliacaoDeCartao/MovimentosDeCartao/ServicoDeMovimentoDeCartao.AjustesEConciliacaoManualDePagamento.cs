/*
 * Adjustment and manual-reconciliation rules for card payment movements, with their reversal. The
 * two adjustment handlers copy data from a movement and its contract onto the receipt line the
 * movement points to. They pass that receipt to GerarDepositoPorCancelamento, copy the resulting
 * DocBaixa into the movement's DepositoFinanceiroId and write a log row.
 * PrepararEGravarLcmAjustePagamento builds and saves a balanced journal entry, with optional fee
 * lines. The manual entry points filter movements by type and send them either to reconciliation
 * or to journal generation. DesfazerConciliacaoDePagamento groups movements by type and reverses
 * each group inside one transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Settles a credit-adjustment movement against the receipt line whose id is already in
        /// movimentoDeCartao.ComprovanteDeCartaoLinhaId; ConciliacaoDePagamentoManual sets that id
        /// before adjustments are processed. The receipt is loaded twice, once from
        /// _todosComprovanteDeCartaoDoSap as the object that gets filled in and once through
        /// _todosComprovanteDeCartao as a one-id list, and both are handed to
        /// GerarDepositoPorCancelamento.
        /// </summary>
        private void ProcessarBaixarPorAjusteCreditoPagamentoPorContrato(MovimentoDeCartao movimentoDeCartao, ContratoDeCartaoDeCredito contratoCartao)
        {
            var comprovanteDeCartao = _todosComprovanteDeCartaoDoSap.ObterPor(movimentoDeCartao.ComprovanteDeCartaoLinhaId);

            var comprovantesDeCartao = _todosComprovanteDeCartao.ObterPor(new List<int>
            {
                comprovanteDeCartao.Id
            });

            // Both accounts are resolved per contract and per movement product. The cancellation
            // account is the same as in the rental variant below; only the second account,
            // ContaContabilAjusteCredito, differs.
            comprovanteDeCartao.ContaContabilCancelamento = _servicoDeContratoDeCartaoDeCredito
                .ObterContaContabil(
                    contratoCartao,
                    TipoDeContaContabilEnum.ContaContabilCancelamento,
                    movimentoDeCartao.Produto);

            comprovanteDeCartao.ContaContabil = _servicoDeContratoDeCartaoDeCredito
                .ObterContaContabil(
                    contratoCartao,
                    TipoDeContaContabilEnum.ContaContabilAjusteCredito,
                    movimentoDeCartao.Produto);

            comprovanteDeCartao.NumeroDoDocNsu = movimentoDeCartao.NumeroDoComprovante;
            comprovanteDeCartao.NumeroDoResumoDeVenda = movimentoDeCartao.NumeroDoResumo.ToString();
            comprovanteDeCartao.DataDoResumoDeVenda = movimentoDeCartao.DataDoResumo;
            comprovanteDeCartao.MotivoDoCancelamento = movimentoDeCartao.MotivoAjuste;
            comprovanteDeCartao.DataDoCancelamento = Convert.ToDateTime(movimentoDeCartao.DataDebitoCredito);
            comprovanteDeCartao.OrigemDoCancelamento = movimentoDeCartao.TipoDeAjuste;
            comprovanteDeCartao.NumeroDoProcessoDeChargeBack =  movimentoDeCartao.NumeroDoProcesso;
            comprovanteDeCartao.DataDoProcesso = movimentoDeCartao.DataDoProcessamento;
            comprovanteDeCartao.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ProcessarAjustes;
            comprovanteDeCartao.MovimentoPagamentoId = movimentoDeCartao.Id;

            // The contract's branch is only a fallback. A receipt with FilialId 0 and a contract
            // with FilialId 3 gets 3, while a receipt already on branch 5 keeps 5. A contract
            // branch of 0 or less never overwrites anything.
            if (comprovanteDeCartao.FilialId == 0 && contratoCartao.FilialId > 0)
                comprovanteDeCartao.FilialId = contratoCartao.FilialId;

            // Math.Round on a decimal with no mode rounds half to even, so a fee of 1.225 becomes
            // 1.22 and 1.235 becomes 1.24.
            comprovanteDeCartao.ValorComissao = Math.Round(movimentoDeCartao.TaxaDeAdministracao, 2);

            // In this credit variant, cost centers are copied only when the contract enables them
            // for adjustments. Otherwise the receipt keeps whatever cost centers it already had.
            if (contratoCartao.HabilitaCentroDeCustosParaAjustes)
            {
                comprovanteDeCartao.HabilitarCentrosDeCustos = contratoCartao.HabilitaCentroDeCustosParaAjustes;
                comprovanteDeCartao.CentroDeCustos1 = contratoCartao.CentroDeCustosAjustes;
                comprovanteDeCartao.CentroDeCustos2 = contratoCartao.CentroDeCustosAjustes2;
                comprovanteDeCartao.CentroDeCustos3 = contratoCartao.CentroDeCustosAjustes3;
                comprovanteDeCartao.CentroDeCustos4 = contratoCartao.CentroDeCustosAjustes4;
                comprovanteDeCartao.CentroDeCustos5 = contratoCartao.CentroDeCustosAjustes5;
            }

            // The receipt is wrapped in a list because GerarDepositoPorCancelamento works on
            // lists. DocBaixa is read back from this same instance afterwards, so the movement
            // receives whatever value the call leaves there.
            var comprovantesDeCartaoSap = new List<ComprovanteDeCartaoSap> { comprovanteDeCartao };

            // default(TipoDeConciliacao) is the enum's zero value.
            GerarDepositoPorCancelamento(comprovantesDeCartaoSap, comprovantesDeCartao, false, default(TipoDeConciliacao));

            movimentoDeCartao.DepositoFinanceiroId = comprovantesDeCartaoSap[0].DocBaixa;

            // DepositoId reads DocBaixa from comprovanteDeCartao, which is the same object as
            // comprovantesDeCartaoSap[0], so it matches the DepositoFinanceiroId just stored.
            // Origem stores the integer value of TipoDeConciliacao.Automatica.
            var log = new ComprovanteDeCartaoLog
            {
                Usuario = _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                ComprovanteId = comprovanteDeCartao.Id,
                DepositoId = comprovanteDeCartao.DocBaixa,
                MensagemLog = $"Baixado por Ajuste Crédito",
                Origem = Convert.ToInt32(TipoDeConciliacao.Automatica)
            };

            _todosComprovanteDeCartaoLog.Incluir(new List<ComprovanteDeCartaoLog> { log });
        }

        /// <summary>
        /// Same flow as the credit-adjustment handler above, with three differences: it books to
        /// ContaContabilAjusteAluguel, it logs a rental message, and it copies the cost centers
        /// unconditionally.
        /// </summary>
        private void ProcessarBaixarPorAjusteAluguelPagamentoPorContrato(MovimentoDeCartao movimentoDeCartao, ContratoDeCartaoDeCredito contratoCartao)
        {
            var comprovanteDeCartao = _todosComprovanteDeCartaoDoSap.ObterPor(movimentoDeCartao.ComprovanteDeCartaoLinhaId);

            var comprovantesDeCartao = _todosComprovanteDeCartao.ObterPor(new List<int>
            {
                comprovanteDeCartao.Id
            });

            comprovanteDeCartao.ContaContabilCancelamento = _servicoDeContratoDeCartaoDeCredito
                .ObterContaContabil(
                    contratoCartao,
                    TipoDeContaContabilEnum.ContaContabilCancelamento,
                    movimentoDeCartao.Produto);

            comprovanteDeCartao.ContaContabil = _servicoDeContratoDeCartaoDeCredito
                .ObterContaContabil(
                    contratoCartao,
                    TipoDeContaContabilEnum.ContaContabilAjusteAluguel,
                    movimentoDeCartao.Produto);

            comprovanteDeCartao.NumeroDoDocNsu = movimentoDeCartao.NumeroDoComprovante;
            comprovanteDeCartao.NumeroDoResumoDeVenda = movimentoDeCartao.NumeroDoResumo.ToString();
            comprovanteDeCartao.DataDoResumoDeVenda = movimentoDeCartao.DataDoResumo;
            comprovanteDeCartao.MotivoDoCancelamento = movimentoDeCartao.MotivoAjuste;
            comprovanteDeCartao.DataDoCancelamento = Convert.ToDateTime(movimentoDeCartao.DataDebitoCredito);
            comprovanteDeCartao.OrigemDoCancelamento = movimentoDeCartao.TipoDeAjuste;
            comprovanteDeCartao.NumeroDoProcessoDeChargeBack = movimentoDeCartao.NumeroDoProcesso;
            comprovanteDeCartao.DataDoProcesso = movimentoDeCartao.DataDoProcessamento;
            comprovanteDeCartao.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ProcessarAjustes;
            comprovanteDeCartao.MovimentoPagamentoId = movimentoDeCartao.Id;

            if (comprovanteDeCartao.FilialId == 0 && contratoCartao.FilialId > 0)
                comprovanteDeCartao.FilialId = contratoCartao.FilialId;

            comprovanteDeCartao.ValorComissao = Math.Round(movimentoDeCartao.TaxaDeAdministracao, 2);

            // There is no guard here, so with the contract flag off the receipt gets
            // HabilitarCentrosDeCustos false, yet all five contract cost centers are still copied
            // onto it.
            comprovanteDeCartao.HabilitarCentrosDeCustos = contratoCartao.HabilitaCentroDeCustosParaAjustes;
            comprovanteDeCartao.CentroDeCustos1 = contratoCartao.CentroDeCustosAjustes;
            comprovanteDeCartao.CentroDeCustos2 = contratoCartao.CentroDeCustosAjustes2;
            comprovanteDeCartao.CentroDeCustos3 = contratoCartao.CentroDeCustosAjustes3;
            comprovanteDeCartao.CentroDeCustos4 = contratoCartao.CentroDeCustosAjustes4;
            comprovanteDeCartao.CentroDeCustos5 = contratoCartao.CentroDeCustosAjustes5;

            var comprovantesDeCartaoSap = new List<ComprovanteDeCartaoSap> { comprovanteDeCartao };

            GerarDepositoPorCancelamento(comprovantesDeCartaoSap, comprovantesDeCartao, false, default(TipoDeConciliacao));

            movimentoDeCartao.DepositoFinanceiroId = comprovantesDeCartaoSap[0].DocBaixa;

            var log = new ComprovanteDeCartaoLog
            {
                Usuario = _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                ComprovanteId = comprovanteDeCartao.Id,
                DepositoId = comprovanteDeCartao.DocBaixa,
                MensagemLog = $"Baixado por Ajuste Aluguel",
                Origem = Convert.ToInt32(TipoDeConciliacao.Automatica)
            };

            _todosComprovanteDeCartaoLog.Incluir(new List<ComprovanteDeCartaoLog> { log });
        }

        /// <summary>
        /// Builds one journal entry with a debit line on contaDebito and a credit line on
        /// contaCredito, adds fee lines depending on the two flags, applies contract cost centers
        /// and returns the int from _todosOsLancamentoContabilDoSap.Incluir. There are three
        /// shapes. The plain shape has two lines. Full cancellation with fee reversal has four
        /// lines, with the amount raised by the fee. Partial cancellation has three lines: the fee
        /// is added to the debit and balanced by a commission credit. estornarTarifaNoCancelamento
        /// has no effect when ehCancelaParcial is true.
        /// </summary>
        private int PrepararEGravarLcmAjustePagamento(ContratoDeCartaoDeCredito contrato,
            MovimentoDeCartao movimentoDeCartao,
            string contaDebito,
            string contaCredito,
            decimal valorDebitoCredito,
            string historicoLcm,
            bool ehCancelaParcial = false,
            DateTime? dataDoLancamento = null,
            bool estornarTarifaNoCancelamento = false)
        {
            // All three dates come from dataDoLancamento when it is given, and otherwise from the
            // movement's DataDoProcessamento.
            var lancamento = new LancamentoContabil
            {
                DataVencimento = dataDoLancamento ?? movimentoDeCartao.DataDoProcessamento,
                DataLancamento = dataDoLancamento ?? movimentoDeCartao.DataDoProcessamento,
                DataReferencia = dataDoLancamento ?? movimentoDeCartao.DataDoProcessamento,
                Historico = historicoLcm
            };

            // Full cancellation with fee reversal. With a value of 100 and a fee of 3, the amount
            // becomes 103, so the main debit and credit are both 103. The two fee lines below then
            // add a debit of 3 and a credit of 3, and the entry balances at 106 on each side.
            if (estornarTarifaNoCancelamento && !ehCancelaParcial)
            {
                valorDebitoCredito = valorDebitoCredito + movimentoDeCartao.TaxaDeAdministracao;
            }

            // LinhaId numbers the lines from 0 in the order they are added.
            int linhaId = 0;
            // For a partial cancellation, the debit carries the value plus the fee while the
            // credit keeps the bare value. With 100 and a fee of 3, that gives a debit of 103 and
            // a credit of 100, and the commission credit of 3 added later balances it.
            var linhaDebito = new LancamentoContabilLinha
            {
                LinhaId = linhaId,
                ContaContabil = contaDebito,
                FilialId = contrato.FilialId,
                DataLancamento = lancamento.DataLancamento,
                Historico = historicoLcm,
                ValorDebito = ehCancelaParcial
                    ? valorDebitoCredito + movimentoDeCartao.TaxaDeAdministracao
                    : valorDebitoCredito,
                ValorCredito = 0
            };
            lancamento.Linhas.Add(linhaDebito);

            linhaId += 1;
            var linhaCredito = new LancamentoContabilLinha
            {
                LinhaId = linhaId,
                ContaContabil = contaCredito,
                FilialId = contrato.FilialId,
                DataLancamento = lancamento.DataLancamento,
                Historico = historicoLcm,
                ValorDebito = 0,
                ValorCredito = valorDebitoCredito
            };
            lancamento.Linhas.Add(linhaCredito);

            // Despite their names, linhaCreditoTarifa posts the fee as a debit on contaCredito and
            // linhaDebitoTarifa posts it as a credit on the contract's ContaContabilComissao.
            if (estornarTarifaNoCancelamento && !ehCancelaParcial)
            {
                linhaId += 1;
                var linhaCreditoTarifa = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contaCredito,
                    FilialId = contrato.FilialId,
                    DataLancamento = lancamento.DataLancamento,
                    Historico = historicoLcm,
                    ValorDebito = movimentoDeCartao.TaxaDeAdministracao,
                    ValorCredito = 0
                };
                lancamento.Linhas.Add(linhaCreditoTarifa);
                linhaId += 1;
                var linhaDebitoTarifa= new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contrato.ContaContabilComissao,
                    FilialId = contrato.FilialId,
                    DataLancamento = lancamento.DataLancamento,
                    Historico = historicoLcm,
                    ValorDebito = 0,
                    ValorCredito = movimentoDeCartao.TaxaDeAdministracao
                };
                lancamento.Linhas.Add(linhaDebitoTarifa);
            }

            // Cost centers are applied only after every line has been added, so the fee and
            // commission lines receive them too. Both branches save the entry the same way and
            // differ only in the commission line.
            if (!ehCancelaParcial)
            {
                if (contrato.HabilitaCentroDeCustosParaAjustes)
                {
                    foreach (var l in lancamento.Linhas)
                    {
                        l.CentroDeCusto = contrato.CentroDeCustosAjustes;
                        l.CentroDeCusto2 = contrato.CentroDeCustosAjustes2;
                        l.CentroDeCusto3 = contrato.CentroDeCustosAjustes3;
                        l.CentroDeCusto4 = contrato.CentroDeCustosAjustes4;
                        l.CentroDeCusto5 = contrato.CentroDeCustosAjustes5;
                    }
                }

                // The entry is saved and the int returned by Incluir is passed back to the caller.
                return _todosOsLancamentoContabilDoSap.Incluir(lancamento);
            }
            else
            {
                // For a partial cancellation, this commission credit carries the fee. It balances
                // the fee that was added to the debit line above.
                linhaId += 1;
                var linhaCreditoComissao = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contrato.ContaContabilComissao,
                    FilialId = contrato.FilialId,
                    DataLancamento = lancamento.DataLancamento,
                    Historico = historicoLcm,
                    ValorDebito = 0,
                    ValorCredito = movimentoDeCartao.TaxaDeAdministracao
                };
                lancamento.Linhas.Add(linhaCreditoComissao);

                // Same cost-center rule as the full branch, covering the three lines of a partial
                // cancellation.
                if (contrato.HabilitaCentroDeCustosParaAjustes)
                {
                    foreach (var l in lancamento.Linhas)
                    {
                        l.CentroDeCusto = contrato.CentroDeCustosAjustes;
                        l.CentroDeCusto2 = contrato.CentroDeCustosAjustes2;
                        l.CentroDeCusto3 = contrato.CentroDeCustosAjustes3;
                        l.CentroDeCusto4 = contrato.CentroDeCustosAjustes4;
                        l.CentroDeCusto5 = contrato.CentroDeCustosAjustes5;
                    }
                }

                return _todosOsLancamentoContabilDoSap.Incluir(lancamento);
            }
        }

        /// <summary>
        /// Public entry point with no type filter: every movement goes straight to
        /// ConciliacaoDePagamentoManual, which splits adjustments from other movements itself.
        /// </summary>
        public void ProcessarConciliacaoDePagamentoManual(List<MovimentoDeCartao> movimentos,
            ComprovanteDeCartaoSap comprovanteDeCartao, Action<string> progresso = null)
        {
            ConciliacaoDePagamentoManual(movimentos, comprovanteDeCartao, progresso);
        }

        public void GerarLcmOuConciliacaoDeMovimentoCancelamento(List<MovimentoDeCartao> movimentos,
            ComprovanteDeCartaoSap comprovanteDeCartao,
            TipoDeConciliacaoManualEnum tipoDeConciliacaoManualEnum,
            Action<string> progresso = null)
        {
            // Only the three cancellation-type movements are accepted here; any other movement in
            // the list is dropped without error. The list must not end up empty, and the exception
            // message lists the enum names through string.Join.
            var movimentoPermitidos = new List<TipoDeMovimentoCartaoEnum>
            {
                TipoDeMovimentoCartaoEnum.CancelamentoParcial,
                TipoDeMovimentoCartaoEnum.Cancelamento,
                TipoDeMovimentoCartaoEnum.ChargeBack
            };

            var movimentosParaProcessar = movimentos
                .Where(c => movimentoPermitidos.Contains(c.TipoDeMovimentoEnum)).ToList();

            if (!movimentosParaProcessar.Any())
                throw new Exception($"Nenhum extrato com tipo de movimento [{string.Join(",", movimentoPermitidos)}] para Processamento");

            // Conciliar reconciles the filtered movements against the chosen receipt, and GerarLcm
            // creates journal entries for them; any other value throws. In
            // ConciliacaoDePagamentoManual, CancelamentoParcial counts as an adjustment while
            // Cancelamento and ChargeBack do not. As a result, a selection that mixes partial with
            // full cancellations or chargebacks is rejected there.
            switch (tipoDeConciliacaoManualEnum)
            {
                case TipoDeConciliacaoManualEnum.Conciliar:
                    ConciliacaoDePagamentoManual(movimentosParaProcessar, comprovanteDeCartao, progresso);
                    break;
                case TipoDeConciliacaoManualEnum.GerarLcm:
                    GerarLcmConciliacaoDePagamentoManual(movimentosParaProcessar, progresso);
                    break;
                default:
                    throw new Exception("Nenhum tipo de conciliação informada para o processameto manual");
            }
        }

        /// <summary>
        /// Repeats the same three-type filter. When reached from
        /// GerarLcmOuConciliacaoDeMovimentoCancelamento, the list is already filtered, so this only
        /// repeats the emptiness guard. The list received is what goes on to
        /// ProcessarGeracaoDeLancamentoContabilDePagamento.
        /// </summary>
        private void GerarLcmConciliacaoDePagamentoManual(List<MovimentoDeCartao> movimentos,
            Action<string> progresso)
        {
            var movimentoPermitidos = new List<TipoDeMovimentoCartaoEnum>
            {
                TipoDeMovimentoCartaoEnum.Cancelamento,
                TipoDeMovimentoCartaoEnum.ChargeBack,
                TipoDeMovimentoCartaoEnum.CancelamentoParcial
            };

            var movimentosParaProcessar = movimentos
                .Where(c => movimentoPermitidos.Contains(c.TipoDeMovimentoEnum)).ToList();

            if (!movimentosParaProcessar.Any())
                throw new Exception($"Nenhum extrato com os tipos de movimentos [" +
                                    $"{string.Join(", ", movimentoPermitidos)}] para a geração LCM");

            ProcessarGeracaoDeLancamentoContabilDePagamento(movimentos, progresso);
        }

        /// <summary>
        /// Manual reconciliation of one receipt. The movements are split into adjustment types (the
        /// five listed, including CancelamentoParcial) and all others, and a selection may contain
        /// only one of the two kinds. Adjustments are all tied to the receipt and processed as a
        /// batch. Otherwise exactly one movement must be present, and it must pass the date and
        /// value checks before it is linked and reconciled.
        /// </summary>
        private void ConciliacaoDePagamentoManual(List<MovimentoDeCartao> movimentos,
            ComprovanteDeCartaoSap comprovanteDeCartao,
            Action<string> progresso)
        {
            var listaDeTiposDeMovimento = new List<TipoDeMovimentoCartaoEnum>
            {
                TipoDeMovimentoCartaoEnum.AjusteDebito,
                TipoDeMovimentoCartaoEnum.AjusteCredito,
                TipoDeMovimentoCartaoEnum.AjusteAluguelCredito,
                TipoDeMovimentoCartaoEnum.AjusteAluguel,
                TipoDeMovimentoCartaoEnum.CancelamentoParcial
            };

            var movimentosParaProcessar = movimentos
                .Where(x => !listaDeTiposDeMovimento.Contains(x.TipoDeMovimentoEnum)).ToList();
            var movimentosDeAjuste = movimentos
                .Where(x => listaDeTiposDeMovimento.Contains(x.TipoDeMovimentoEnum)).ToList();

            // Mixing both kinds in one call throws before anything is changed.
            if (movimentosParaProcessar.Any() && movimentosDeAjuste.Any())
            {
                throw new Exception($"Para conciliação manual, não selecionar movimentos de ajuste e liquidição no mesmo processo!");
            }

            // Each adjustment is pointed at the chosen receipt's Id first, because the adjustment
            // handlers in this class load the receipt through ComprovanteDeCartaoLinhaId.
            if (movimentosDeAjuste.Any())
            {
                movimentosDeAjuste.ForEach(x => x.ComprovanteDeCartaoLinhaId = comprovanteDeCartao.Id);
                ProcessarAjusteDePagamento(movimentosDeAjuste, progresso);
            }

            // Given the mix check above, reaching this point with adjustments means there is
            // nothing else to do.
            if (!movimentosParaProcessar.Any())
                return;

            // Only a single non-adjustment movement can be reconciled against one receipt; two or
            // more throw.
            if (movimentosParaProcessar.Count() > 1)
            {
                throw new Exception($"Mais de um movimento diferente de ajuste, selecionado para conciliação manual!");
            }

            var movimentoDeCartao = movimentosParaProcessar.FirstOrDefault();

            if (movimentoDeCartao == null)
                return;

            // The contract may be null, as the null-conditional uses below show. In that case the
            // receipt's DataDoDocumento is used as its date, and the value tolerance becomes 0,
            // which demands an exact match.
            var contratoCartao =
                _servicoDeContratoDeCartaoDeCredito.ObterPor(movimentoDeCartao.ContratoCodigo);

            var consolidadorCartao =
                _todosConsolidadorDeCartao.ObterPor(movimentoDeCartao.ConsolidadorCodigo);

            var dataDoComprovante =
                contratoCartao?.UsarDataTransacaoCartao == true
                    ? comprovanteDeCartao.DataTransacaoCartao
                    : comprovanteDeCartao.DataDoDocumento;

            // The date check runs unless the consolidator disables it, and only the date part is
            // compared. For example, a transaction at 23:50 matches a receipt dated the same day.
            if (consolidadorCartao.NaoValidarDataNaConciliacao == false)
            {
                if (movimentoDeCartao.DataDaTransacao.Date != dataDoComprovante.Date &&
                    !listaDeTiposDeMovimento.Contains(movimentoDeCartao.TipoDeMovimentoEnum))
                {
                    throw new Exception(
                        $"As datas não conferem!\nData do comprovante [{dataDoComprovante:d}] \nData do extrato da adquirentre [{movimentoDeCartao.DataDaTransacao:d}]");
                }
            }

            // The movement value is its installment plus the administration fee, or ValorDoAjuste
            // plus the fee for AjusteDebito, rounded to two decimals. For example, an installment
            // of 97.00 with a fee of 3.00 gives 100.00.
            decimal valorMovimentoCartao = Math.Round(movimentoDeCartao.TipoDeMovimentoEnum ==
                                                      TipoDeMovimentoCartaoEnum.AjusteDebito
                ? movimentoDeCartao.ValorDoAjuste + movimentoDeCartao.TaxaDeAdministracao
                : movimentoDeCartao.ValorDaParcela + movimentoDeCartao.TaxaDeAdministracao, 2);

            // This is the signed difference between the rounded receipt installment and the
            // movement value. A receipt of 100.00 against 100.04 gives -0.04, which passes a
            // contract tolerance of 0.05; a difference of -0.06 would throw below. Both sides are
            // compared as absolute values.
            var variacaoCartao =
                Math.Round(comprovanteDeCartao.ValorDaParcela, 2) - valorMovimentoCartao;

            if (Math.Abs(variacaoCartao) >
                Math.Abs(contratoCartao?.VariacaoParaConciliacaoManual ?? 0) &&
                !listaDeTiposDeMovimento.Contains(movimentoDeCartao.TipoDeMovimentoEnum))
            {
                throw new Exception(
                    $"Os valores não conferem!\nValor do comprovante [{comprovanteDeCartao.ValorDaParcela}] \nValor do extrato da adquirentre [{valorMovimentoCartao}]");
            }

            // The flags are stored as integers, and Convert.ToInt32(true) is 1.
            movimentoDeCartao.ConciliadoManual = Convert.ToInt32(true);

            // Links the movement to the receipt by document number and line id, marks it as
            // identified, and copies the partner code and name from the receipt.
            if (!listaDeTiposDeMovimento.Contains(movimentoDeCartao.TipoDeMovimentoEnum))
            {
                movimentoDeCartao.ComprovanteDeCartaoCodigo = comprovanteDeCartao.DocNumero;
                movimentoDeCartao.ComprovanteDeCartaoLinhaId = comprovanteDeCartao.Id;
                movimentoDeCartao.Identificado = Convert.ToInt32(true);
                movimentoDeCartao.CodigoDoParceiro = comprovanteDeCartao.CodigoDoParceiro;
                movimentoDeCartao.NomeDoParceiro = comprovanteDeCartao.NomeDoParceiro;
            }

            var movimentosCartao = new List<MovimentoDeCartao> { movimentoDeCartao };

            // The single movement is reconciled through the common payment path, with true as the
            // second argument.
            ProcessarConciliacaoDePagamento(movimentosCartao, true);
        }

        /// <summary>
        /// Reverses reconciliations by movement type inside a single transaction scope. tx.Complete
        /// is reached only after every group has been handled, so if any group throws, the scope is
        /// disposed without Complete. Types outside the listed cases, such as AjusteAluguelCredito,
        /// match no case and are skipped without error.
        /// </summary>
        public void DesfazerConciliacaoDePagamento(List<MovimentoDeCartao> movimentos)
        {
            using (var tx = _controleDeTransacao.Crie())
            {
                foreach (var grupoDeTipoDeMovimento in movimentos.GroupBy(x => x.TipoDeMovimentoEnum))
                {
                    switch (grupoDeTipoDeMovimento.Key)
                    {
                        case TipoDeMovimentoCartaoEnum.AjusteCredito:
                        case TipoDeMovimentoCartaoEnum.AjusteDebito:
                        case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                            // The Where selects the same movements as the current group.
                            List<MovimentoDeCartao> movimentosPorTipoDeAjuste = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
                            RemoverConciliacaoDeAjustesDePagamento(movimentosPorTipoDeAjuste);
                            break;

                        case TipoDeMovimentoCartaoEnum.Cancelamento:
                        case TipoDeMovimentoCartaoEnum.ChargeBack:
                        case TipoDeMovimentoCartaoEnum.CancelamentoParcial:
                            List<MovimentoDeCartao> movimentosPorTipoDeCancelamento = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
                            // Cancellations first have their reconciliation removed, and then the
                            // journal entries of those without a deposit are cancelled.
                            RemoverConciliacaoDeCancelamentoDePagamento(movimentosPorTipoDeCancelamento);
                            CancelarLancamentoSemDeposito(movimentosPorTipoDeCancelamento);
                            break;

                        case TipoDeMovimentoCartaoEnum.Antecipacao:
                        case TipoDeMovimentoCartaoEnum.LiquidacaoCredito:
                        case TipoDeMovimentoCartaoEnum.LiquidacaoDebito:
                            List<MovimentoDeCartao> movimentosPorTipoDeAntecipacao = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
                            RemoverConciliacaoDePagamento(movimentosPorTipoDeAntecipacao);
                            break;
                    }
                }

                tx.Complete();
            }
        }

        /// <summary>
        /// Selects movements that have a journal entry but no deposit. For example,
        /// LancamentoContabilId 10 with DepositoFinanceiroId 0 is included, while one with
        /// DepositoFinanceiroId 7 is left out. The resulting list, which may be empty, is passed on
        /// with null as the second argument.
        /// </summary>
        private void CancelarLancamentoSemDeposito(List<MovimentoDeCartao> movimentosCancelamento)
        {
            var movimentos = movimentosCancelamento
                .Where(c => c.LancamentoContabilId > 0 && c.DepositoFinanceiroId <= 0).ToList();

            ProcessarCancelamentoDeLancamentoContabilDeMovimentoDeCartao(movimentos, null);
        }
    }
}
