/*
 * Turns card-statement adjustment and cancellation movements into ledger documents. The ledger
 * document is either a two-line journal entry between the contract's provision account and an
 * adjustment account, or a deposit against the cancellation account that settles the matching SAP
 * card receipts. The single-movement debit path posts the journal entry when the movement is not
 * identified. Otherwise it fills the SAP receipt from the movement and hands it to the one-receipt
 * deposit overload. The batch path groups movements by contract, loads their receipts through the
 * shared id filter field, fills each receipt the same way and passes them to the list overload,
 * which makes one deposit per cancellation account, date and branch. In both deposit paths the
 * deposit is inserted first and its id written to each receipt's DocBaixa, before the receipts are
 * saved and log entries may be written.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using static MeldeVel.Infra.Tipos.Extensoes.ListExtentions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Handles a debit adjustment for one movement. A movement whose Identificado differs from
        /// the integer form of true gets a journal entry, and the method returns that document's
        /// number. An identified movement instead settles its SAP receipt through a cancellation
        /// deposit, stores the deposit id on the movement's DepositoFinanceiroId, and returns 0.
        /// </summary>
        private int ProcessarAjusteVendaDebitoContrato(MovimentoDeCartao movimentoDeCartao,
            ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao)
        {
            if (movimentoDeCartao.Identificado != true.To<int>())
                return IncluirLancamentoContabilAjusteVendaDebito(movimentoDeCartao, contratoCartao);

            // The receipt line id on the movement selects one SAP receipt. The local receipts are
            // then loaded by that receipt's Id and passed to the deposit step, which hands them to
            // AtualizarOuIncluirComprovanteSeNecessario.
            var comprovanteDeCartaoDoSap =
                _todosComprovanteDeCartaoDoSap.ObterPor(movimentoDeCartao.ComprovanteDeCartaoLinhaId);

            var todosComprovanteDeCartao =
                _todosComprovanteDeCartao.ObterPor(new List<int> { comprovanteDeCartaoDoSap.Id });

            // The cancellation account depends on the contract and the movement's product. It
            // becomes both the bank and the commission account of the deposit made below.
            comprovanteDeCartaoDoSap.ContaContabilCancelamento = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(
                contratoCartao, TipoDeContaContabilEnum.ContaContabilCancelamento, movimentoDeCartao.Produto);

            if (movimentoDeCartao.ConciliadoManual == Convert.ToInt32(true))
            {
                // For manually reconciled movements the receipt identifier is rewritten from the
                // movement: the authorization number when the contract identifies receipts that
                // way, otherwise the receipt number, which is also used when the contract is null.
                var comprovante = contratoCartao?.IdentificarComprovantePorEnum ==
                                  TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao
                    ? movimentoDeCartao.NumeroDaAutorizacao
                    : movimentoDeCartao.NumeroDoComprovante;

                // TrimStart and TrimEnd with an empty character array strip white space, as Trim
                // does; a null identifier becomes an empty string.
                comprovanteDeCartaoDoSap.Comprovante = comprovante?.TrimStart(Array.Empty<char>()).TrimEnd(Array.Empty<char>()) ?? "";
                // Leading zeros are dropped, so parcel "03" becomes "3" and "000" becomes an empty
                // string.
                comprovanteDeCartaoDoSap.Parcela = movimentoDeCartao.NumeroDaParcela.TrimStart('0');
            }

            comprovanteDeCartaoDoSap.NumeroDoDocNsu = movimentoDeCartao.NumeroDoComprovante;
            comprovanteDeCartaoDoSap.NumeroDoResumoDeVenda = movimentoDeCartao.NumeroDoResumo.ToString();
            comprovanteDeCartaoDoSap.DataDoResumoDeVenda = movimentoDeCartao.DataDoResumo;
            comprovanteDeCartaoDoSap.MotivoDoCancelamento = movimentoDeCartao.MotivoAjuste;
            // Here the cancellation date comes from DataDebitoCredito, whereas the batch path uses
            // DataDoProcessamento; this date also dates the deposit and its commission.
            comprovanteDeCartaoDoSap.DataDoCancelamento = Convert.ToDateTime(movimentoDeCartao.DataDebitoCredito);
            comprovanteDeCartaoDoSap.DataTransacaoCartao = movimentoDeCartao.DataDaTransacao;
            comprovanteDeCartaoDoSap.OrigemDoCancelamento = movimentoDeCartao.TipoDeAjuste;
            comprovanteDeCartaoDoSap.NumeroDoProcessoDeChargeBack = movimentoDeCartao.NumeroDoProcesso;
            comprovanteDeCartaoDoSap.DataDoProcesso = movimentoDeCartao.DataDoProcessamento;
            comprovanteDeCartaoDoSap.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento;
            comprovanteDeCartaoDoSap.MovimentoVendaId = movimentoDeCartao.Id;
            // With a null contract or a FilialId of 0 or less the lifted comparison is false, and
            // the receipt keeps its own branch.
            if (contratoCartao?.FilialId > 0)
            {
                comprovanteDeCartaoDoSap.FilialId = contratoCartao.FilialId;
            }
            // decimal.Round to two places uses banker's rounding: 1.245 becomes 1.24 and 1.255
            // becomes 1.26.
            comprovanteDeCartaoDoSap.ValorComissao = decimal.Round(movimentoDeCartao.TaxaDeAdministracao,2);
            // The deposit step writes the new deposit id into the receipt's DocBaixa, which is why
            // the next line can read it back.
            GerarDepositoPorCancelamento(comprovanteDeCartaoDoSap, todosComprovanteDeCartao);
            movimentoDeCartao.DepositoFinanceiroId = comprovanteDeCartaoDoSap.DocBaixa;
            // Convert.ToInt32(decimal.Zero) is 0, so this path returns no journal entry number.
            return Convert.ToInt32(decimal.Zero);
        }

        /// <summary>
        /// Settles one SAP receipt with a deposit of its own. The deposit carries one card line
        /// with the parcel value and the commission, both rounded to two places, and takes a branch
        /// only when the receipt's FilialId is above zero. Unlike the list overload, it opens no
        /// transaction itself.
        /// </summary>
        private void GerarDepositoPorCancelamento(ComprovanteDeCartaoSap comprovanteDeCartaoDoSap, List<ComprovanteDeCartao> comprovanteDeCartao)
        {

            var deposito = new DepositoSap
            {
                ContaContabilBanco = comprovanteDeCartaoDoSap.ContaContabilCancelamento,
                Historico = "Cancelamento de Cartão de Credito"
            };

            if (comprovanteDeCartaoDoSap.FilialId > decimal.Zero)
            {
                deposito.FilialId = Convert.ToInt32(comprovanteDeCartaoDoSap.FilialId);
            }

            // The deposit and the commission are both dated by the cancellation date.
            deposito.Data = comprovanteDeCartaoDoSap.DataDoCancelamento;

            deposito.ContaContabilBanco = comprovanteDeCartaoDoSap.ContaContabilCancelamento;

            // The commission account is the same cancellation account used as the bank account.
            deposito.ContaContabilComissao = comprovanteDeCartaoDoSap.ContaContabilCancelamento;

            deposito.DataComissao = comprovanteDeCartaoDoSap.DataDoCancelamento;

            // Values are rounded again to two places here; a ValorComissao already rounded by the
            // caller is unchanged.
            var depositoCartao = new DepositoCartaoSap
            {
                ComprovanteId = comprovanteDeCartaoDoSap.Id,
                Valor = decimal.Round(comprovanteDeCartaoDoSap.ValorDaParcela,2),
                ValorComissao = decimal.Round(comprovanteDeCartaoDoSap.ValorComissao,2)
            };

            deposito.DepositoCartoes = new List<DepositoCartaoSap> { depositoCartao };

            // The id returned by the insert is the settlement document recorded on the receipt
            // and, by the caller, on the movement.
            var depositoId = _todosOsDepositoSap.Incluir(deposito);

            comprovanteDeCartaoDoSap.DocBaixa = depositoId;

            // The receipt is saved only after DocBaixa is set, so the stored receipt points at the
            // new deposit.
            AtualizarOuIncluirComprovanteSeNecessario(new List<ComprovanteDeCartaoSap> { comprovanteDeCartaoDoSap },
                comprovanteDeCartao, TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma);

            var depsBaixarComprovante = new List<ComprovanteDeCartaoLog>();

            // One log entry records the user, the current date and time, the deposit id and the
            // origin. Its message and origin name payment settlement, unlike the cancellation
            // message of the batch path.
            var comprovanteDeCartaoObter = new ComprovanteDeCartaoLog
            {
                Usuario = _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                ComprovanteId = comprovanteDeCartaoDoSap.Id,
                DepositoId = comprovanteDeCartaoDoSap.DocBaixa,
                MensagemLog = "Baixado por liquidação de pagamento",
                Origem = (int)Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.PagamentoPyxis
            };
            depsBaixarComprovante.Add(comprovanteDeCartaoObter);


            _todosComprovanteDeCartaoLog.Incluir(depsBaixarComprovante);
        }


        /// <summary>
        /// Posts a balanced two-line journal entry for a debit adjustment inside its own
        /// transaction. The provision account is debited and the adjustment account credited with
        /// the same ValorDoAjuste, and every date is the processing date. Returns the number from
        /// the ledger insert.
        /// </summary>
        private int IncluirLancamentoContabilAjusteVendaDebito(MovimentoDeCartao movimentoDeCartao,
            ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                try
                {
                    var lancamentoContabil = new LancamentoContabil
                    {
                        DataVencimento = movimentoDeCartao.DataDoProcessamento,
                        DataReferencia = movimentoDeCartao.DataDoProcessamento,
                        DataLancamento = movimentoDeCartao.DataDoProcessamento
                    };
                    var historico = string.Concat("Ajustes a Debito de Cartão - Motivo [",
                        movimentoDeCartao.MotivoAjuste, "] ");
                    // The fixed text alone is 39 characters, leaving 11 for the reason under the
                    // 50-character limit used before SAP 10; from SAP 10 on the limit is 254.
                    lancamentoContabil.Historico = _todosSboVersion.EhSap10OuSuperior() ? historico.MaxLength(254) : historico.MaxLength(50);

                    var lancamentoContabilLinha = new LancamentoContabilLinha
                    {
                        ContaContabil = contratoCartao.ContaContabilProvisao,
                        ValorCredito = decimal.Zero,
                        ValorDebito = movimentoDeCartao.ValorDoAjuste,
                        DataReferencia = movimentoDeCartao.DataDoProcessamento,
                        DataLancamento = movimentoDeCartao.DataDoProcessamento,
                        DataVencimento = movimentoDeCartao.DataDoProcessamento
                    };

                    // FilialId is set on a line only when the contract's value is not the type's
                    // default, so a contract without a branch leaves the line's own value.
                    if (contratoCartao.FilialId != default)
                        lancamentoContabilLinha.FilialId = contratoCartao.FilialId;

                    lancamentoContabil.Linhas.Add(lancamentoContabilLinha);


                    // The movement's own adjustment account wins whenever it is not null. An empty
                    // or blank one trims to an empty string and is still used, since only null
                    // falls back to the contract's ContaContabilAjusteDebito.
                    var lancamentoContabilLinhaDebitoPoupanca = new LancamentoContabilLinha
                    {
                        ContaContabil = (movimentoDeCartao.ContaContabilAjuste?.Trim() ?? contratoCartao.ContaContabilAjusteDebito),
                        ValorCredito = movimentoDeCartao.ValorDoAjuste,
                        ValorDebito = decimal.Zero,
                        DataReferencia = movimentoDeCartao.DataDoProcessamento,
                        DataLancamento = movimentoDeCartao.DataDoProcessamento,
                        DataVencimento = movimentoDeCartao.DataDoProcessamento
                    };
                    if (contratoCartao.FilialId != default)
                        lancamentoContabilLinhaDebitoPoupanca.FilialId = contratoCartao.FilialId;

                    lancamentoContabil.Linhas.Add(lancamentoContabilLinhaDebitoPoupanca);

                    var doc = _todosOsLancamentoContabilDoSap.Incluir(lancamentoContabil);

                    // Complete runs only after the insert returned, so a failed insert never
                    // reaches the commit.
                    transacao.Complete();
                    return doc;
                }
                catch (Exception e)
                {
                    // Any failure is rolled back and rethrown as a plain Exception carrying only
                    // the message, so the original exception type and stack trace are not passed
                    // up.
                    transacao.RollBack();
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// Mirrors the debit adjustment with the sides swapped: the adjustment account, falling
        /// back to the contract's ContaContabilAjusteCredito, is debited, and the provision account
        /// is credited. The entry is dated by DataDebitoCredito, or by DataDoProcessamento when
        /// DataDebitoCredito equals DateTime.MinValue.
        /// </summary>
        private int IncluirLancamentoContabilAjusteVendaCredito(MovimentoDeCartao movimentoDeCartao,
            ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                try
                {
                    var dataLancamento = movimentoDeCartao.DataDebitoCredito == DateTime.MinValue
                        ? movimentoDeCartao.DataDoProcessamento
                        : movimentoDeCartao.DataDebitoCredito;

                    // A missing date throws inside the try, so the catch rolls back and rethrows
                    // with the same message; nothing has been inserted at that point.
                    if (!dataLancamento.HasValue)
                    {
                        throw new Exception("Data de lançamento inválida!");
                    }


                    // The history is just the reason plus a trailing space, limited to 254 or 50
                    // characters by SAP version as in the debit case.
                    var lancamentoContabil = new LancamentoContabil
                    {
                        DataVencimento = dataLancamento.Value,
                        DataReferencia = dataLancamento.Value,
                        DataLancamento = dataLancamento.Value,
                        Historico = _todosSboVersion.EhSap10OuSuperior() ? $"{movimentoDeCartao.MotivoAjuste} ".MaxLength(254) : $"{movimentoDeCartao.MotivoAjuste} ".MaxLength(50)
                    };


                    // As in the debit case, only a null adjustment account on the movement falls
                    // back to the contract's account; a blank one is used as an empty string.
                    var lancamentoContabilDebitoPoupanca = new LancamentoContabilLinha
                    {
                        ContaContabil = movimentoDeCartao.ContaContabilAjuste?.Trim() ?? contratoCartao.ContaContabilAjusteCredito,
                        ValorCredito = decimal.Zero,
                        ValorDebito = movimentoDeCartao.ValorDoAjuste,
                        DataLancamento = dataLancamento.Value,
                        DataReferencia = dataLancamento.Value,
                        DataVencimento = dataLancamento.Value
                    };
                    if (contratoCartao.FilialId != default)
                        lancamentoContabilDebitoPoupanca.FilialId = contratoCartao.FilialId;

                    lancamentoContabil.Linhas.Add(lancamentoContabilDebitoPoupanca);


                    var lancamentoContabilLinhaDebitoProvisao = new LancamentoContabilLinha
                    {
                        ContaContabil = contratoCartao.ContaContabilProvisao,
                        ValorCredito = movimentoDeCartao.ValorDoAjuste,
                        ValorDebito = decimal.Zero,
                        DataReferencia = dataLancamento.Value,
                        DataLancamento = dataLancamento.Value,
                        DataVencimento = dataLancamento.Value
                    };
                    if (contratoCartao.FilialId != default)
                        lancamentoContabilLinhaDebitoProvisao.FilialId = contratoCartao.FilialId;

                    lancamentoContabil.Linhas.Add(lancamentoContabilLinhaDebitoProvisao);

                    var doc = _todosOsLancamentoContabilDoSap.Incluir(lancamentoContabil);

                    transacao.Complete();
                    return doc;
                }
                catch (Exception e)
                {
                    transacao.RollBack();
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// Posts the two-line journal entry for a card machine rental charge, dated by the
        /// processing date, with the same transaction and rethrow handling as the adjustment
        /// entries. The debit side uses the movement's adjustment account, or else the contract's
        /// rental adjustment account for the movement's PV number. The credit side always uses the
        /// contract's rental credit account for that PV number.
        /// </summary>
        private int IncluirLancamentoContabilAjusteAluguel(MovimentoDeCartao movimentoDeCartao,
            ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                try
                {
                    // Unlike the adjustment entries, the history is always limited to 50
                    // characters whatever the SAP version; the 41-character prefix leaves 9 for
                    // the reason.
                    var lancamentoContabil = new LancamentoContabil
                    {
                        DataVencimento = movimentoDeCartao.DataDoProcessamento,
                        DataReferencia = movimentoDeCartao.DataDoProcessamento,
                        DataLancamento = movimentoDeCartao.DataDoProcessamento,

                        Historico = ($"Debito de Aluguel de máquina de cartão - " + movimentoDeCartao.MotivoAjuste).MaxLength(50)
                    };

                    var lancamentoContabilLinha = new LancamentoContabilLinha
                    {
                        ContaContabil = movimentoDeCartao.ContaContabilAjuste?.Trim() ?? _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao, TipoDeContaContabilEnum.ContaContabilAjusteAluguel, null, movimentoDeCartao.NumeroDoPvFilial),
                        ValorCredito = decimal.Zero,
                        ValorDebito = movimentoDeCartao.ValorDoAjuste,
                        DataReferencia = movimentoDeCartao.DataDoProcessamento,
                        DataVencimento = movimentoDeCartao.DataDoProcessamento,
                        DataLancamento = movimentoDeCartao.DataDoProcessamento
                    };
                    if (contratoCartao.FilialId != default)
                        lancamentoContabilLinha.FilialId = contratoCartao.FilialId;

                    lancamentoContabil.Linhas.Add(lancamentoContabilLinha);

                    var lancamentoContabilLinhaSegunda = new LancamentoContabilLinha
                    {
                        ContaContabil = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao, TipoDeContaContabilEnum.ContaContabilAjusteAluguelCredito, null, movimentoDeCartao.NumeroDoPvFilial),
                        ValorCredito = movimentoDeCartao.ValorDoAjuste,
                        ValorDebito = decimal.Zero,
                        DataReferencia = movimentoDeCartao.DataDoProcessamento,
                        DataLancamento = movimentoDeCartao.DataDoProcessamento,
                        DataVencimento = movimentoDeCartao.DataDoProcessamento
                    };
                    if (contratoCartao.FilialId != default)
                        lancamentoContabilLinhaSegunda.FilialId = contratoCartao.FilialId;

                    lancamentoContabil.Linhas.Add(lancamentoContabilLinhaSegunda);

                    var doc = _todosOsLancamentoContabilDoSap.Incluir(lancamentoContabil);

                    transacao.Complete();
                    return doc;
                }
                catch (Exception e)
                {
                    transacao.RollBack();
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// Cancels sales in batches, one pass per contract code. For each contract it loads the
        /// contract and the SAP receipts named by the movements, fills each found receipt with
        /// cancellation data, and settles the receipts through the list overload of
        /// GerarDepositoPorCancelamento with logging on. It then saves the movements that had a
        /// receipt. The optional progress callback gets one message per contract.
        /// </summary>
        private void ProcessarCancelamentoVenda(List<MovimentoDeCartao> movimentos, Action<string> progresso = null)
        {
            foreach (var grupoDeContrato in movimentos.GroupBy(m => m.ContratoCodigo))
            {
                var contratoDoGrupo =
                    _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(grupoDeContrato.Key);

                var depCancelamento = new List<ComprovanteDeCartaoSap>();

                var movimentosDoComprovante = new List<MovimentoDeCartao>();

                var filtros = new List<IFiltroComprovanteDeCartao>
                {
                    _filtroComprovanteDeCartaoPorId
                };

                var comprovantesId = new List<int>();

                // This selects the same movements that make up the current group.
                var movimentosCancelados = movimentos.Where(m => m.ContratoCodigo == grupoDeContrato.Key).ToList();

                movimentosCancelados.ForEach(m => comprovantesId.Add(m.ComprovanteDeCartaoLinhaId));

                // The filter is a shared field, so its ListIds must be set for this group before
                // the query below; each group overwrites the previous group's ids.
                _filtroComprovanteDeCartaoPorId.ListIds = comprovantesId;

                var comprovanteDeCartaoDoSap = _todosComprovanteDeCartaoDoSap.ObterPor(filtros.ToArray());

                // Local receipts are loaded by the ids of the SAP receipts actually found, not by
                // every id the movements asked for.
                var todosComprovantes = comprovanteDeCartaoDoSap.Select(x => x.Id).ToList();

                var todosComprovanteDeCartao = _todosComprovanteDeCartao.ObterPor(todosComprovantes);

                foreach (var movimentoCancelado in movimentosCancelados)
                {
                    //Atualizando o Status para processado
                    movimentoCancelado.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;

                    // The status is already set before this lookup. A movement whose receipt is
                    // not found is skipped, and so it is left out of the movements saved at the
                    // end.
                    var comprovante =
                        comprovanteDeCartaoDoSap.FirstOrDefault(c => c.Id == movimentoCancelado.ComprovanteDeCartaoLinhaId);

                    if (comprovante is null) continue;

                    comprovante.NumeroDoDocNsu = movimentoCancelado.NumeroDoComprovante;
                    comprovante.NumeroDoResumoDeVenda = movimentoCancelado.NumeroDoResumo;
                    comprovante.DataDoResumoDeVenda = movimentoCancelado.DataDoResumo;
                    comprovante.MotivoDoCancelamento = movimentoCancelado.MotivoAjuste;
                    // In this path the cancellation date, and with it the deposit date and part of
                    // the grouping key, is the processing date.
                    comprovante.DataDoCancelamento = movimentoCancelado.DataDoProcessamento;
                    comprovante.OrigemDoCancelamento = movimentoCancelado.TipoDeAjuste;
                    comprovante.NumeroDoProcessoDeChargeBack = movimentoCancelado.NumeroDoProcesso;
                    comprovante.DataDoProcesso = movimentoCancelado.DataDoProcessamento;
                    comprovante.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento;
                    comprovante.MovimentoVendaId = movimentoCancelado.Id;
                    comprovante.ConciliadoManual = movimentoCancelado.ConciliadoManual;

                    // For manually reconciled movements ObterComprovante supplies the identifier,
                    // and the parcel loses its leading zeros as in the single-movement path.
                    if (movimentoCancelado.ConciliadoManual == Convert.ToInt32(true))
                    {
                        comprovante.Comprovante = ObterComprovante(movimentoCancelado, contratoDoGrupo);
                        comprovante.Parcela = movimentoCancelado.NumeroDaParcela.TrimStart('0');
                    }

                    // Unlike the single-movement path, the contract's branch is applied only when
                    // the receipt has none (FilialId of zero or less); a receipt that already has
                    // a branch keeps it.
                    if (contratoDoGrupo.FilialId > 0 && comprovante.FilialId <= decimal.Zero)
                    {
                        comprovante.FilialId = contratoDoGrupo.FilialId;
                    }

                    // The account is looked up per movement because it depends on the product, so
                    // receipts of one contract can land in different deposit groups.
                    comprovante.ContaContabilCancelamento = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoDoGrupo, TipoDeContaContabilEnum.ContaContabilCancelamento, movimentoCancelado.Produto);
                    comprovante.ValorComissao = decimal.Round(movimentoCancelado.TaxaDeAdministracao,2);

                    depCancelamento.Add(comprovante);
                    movimentosDoComprovante.Add(movimentoCancelado);
                }

                // The progress message is sent before the deposits of this contract are created.
                progresso?.Invoke(
                    $"Processando a conciliação do cancelamento de vendas do contrato [{contratoDoGrupo.NumeroDoContrato}]");

                // With geraLog set, each settled receipt gets a log entry with the
                // CancelamentoDeVenda origin.
                GerarDepositoPorCancelamento(depCancelamento, todosComprovanteDeCartao, geraLog: true,
                    tipoDeConciliacao: Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.CancelamentoDeVenda);

                // Only movements that had a receipt are saved. By then each deposit group of the
                // contract has already completed its own transaction.
                _todosMovimentoDeCartao.Atualizar(movimentosDoComprovante);
            }
        }

        /// <summary>
        /// Makes one deposit per distinct combination of cancellation account, cancellation date
        /// and FilialId, and points every receipt of that combination at it. For example, two
        /// receipts with account A on day D and branch 1, plus one with account A on day D and
        /// branch 2, give two deposits, the first with two card lines. Cost centres come from the
        /// group's first receipt and are copied only if that receipt enables them. Logs are written
        /// only when geraLog is true, with tipoDeConciliacao as their origin.
        /// </summary>
        private void GerarDepositoPorCancelamento(List<ComprovanteDeCartaoSap> comprovantesDeCartaoDoSap, List<ComprovanteDeCartao> comprovantesDeCartao, bool geraLog = false, Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao tipoDeConciliacao = Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.CriarTxt)
        {
            foreach (var comprovanteDeCartaoGrupo in comprovantesDeCartaoDoSap.GroupBy(x => new
            {
                x.ContaContabilCancelamento,
                x.DataDoCancelamento,
                x.FilialId
            }).Select(grupo => new ComprovanteDeCartaoSap
            {
                DataDoCancelamento = grupo.Key.DataDoCancelamento,
                ContaContabilCancelamento = grupo.Key.ContaContabilCancelamento,
                FilialId = grupo.Key.FilialId,
                HabilitarCentrosDeCustos = grupo.First().HabilitarCentrosDeCustos,
                CentroDeCustos1 = grupo.First().CentroDeCustos1,
                CentroDeCustos2 = grupo.First().CentroDeCustos2,
                CentroDeCustos3 = grupo.First().CentroDeCustos3,
                CentroDeCustos4 = grupo.First().CentroDeCustos4,
                CentroDeCustos5 = grupo.First().CentroDeCustos5
            }))
            {
                // Each group commits in its own transaction. If a later group fails, the deposits
                // already committed stay, together with the DocBaixa values of their receipts.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    var deposito = new DepositoSap();
                    // The deposit gets a branch only when the group's FilialId is above zero.
                    // Receipts with zero or less are still grouped together under that key value.
                    if (comprovanteDeCartaoGrupo.FilialId > decimal.Zero)
                    {
                        deposito.FilialId = Convert.ToInt32(comprovanteDeCartaoGrupo.FilialId);
                    }

                    deposito.ContaContabilBanco = comprovanteDeCartaoGrupo.ContaContabilCancelamento;
                    deposito.ContaContabilBanco = comprovanteDeCartaoGrupo.ContaContabilCancelamento;
                    deposito.Historico = "Cancelamento de Cartão de Credito";
                    deposito.Data = comprovanteDeCartaoGrupo.DataDoCancelamento;

                    if (comprovanteDeCartaoGrupo.HabilitarCentrosDeCustos)
                    {
                        deposito.CentroDeCustos1 = comprovanteDeCartaoGrupo.CentroDeCustos1;
                        deposito.CentroDeCustos2 = comprovanteDeCartaoGrupo.CentroDeCustos2;
                        deposito.CentroDeCustos3 = comprovanteDeCartaoGrupo.CentroDeCustos3;
                        deposito.CentroDeCustos4 = comprovanteDeCartaoGrupo.CentroDeCustos4;
                        deposito.CentroDeCustos5 = comprovanteDeCartaoGrupo.CentroDeCustos5;
                    }

                    var depositosCartao = new List<DepositoCartaoSap>();

                    // The group's receipts are found again by comparing the three key fields,
                    // which yields the same members as the grouping.
                    var comprovantesDoGrupo = comprovantesDeCartaoDoSap.Where(x =>
                        x.ContaContabilCancelamento == comprovanteDeCartaoGrupo.ContaContabilCancelamento
                        && x.DataDoCancelamento == comprovanteDeCartaoGrupo.DataDoCancelamento
                        && x.FilialId == comprovanteDeCartaoGrupo.FilialId).ToList();

                    foreach (var comprovanteDeCartaoSap in comprovantesDoGrupo)
                    {

                        // Each card line carries only the receipt id, with no value or commission,
                        // unlike the one-receipt overload.
                        var depositoCartao = new DepositoCartaoSap
                        {
                            ComprovanteId = comprovanteDeCartaoSap.Id
                        };

                        depositosCartao.Add(depositoCartao);
                    }

                    deposito.DepositoCartoes = depositosCartao;

                    var depositoId = _todosOsDepositoSap.Incluir(deposito);

                    // The receipts of the group are saved below, inside the group's transaction.
                    comprovantesDoGrupo.ForEach(c => c.DocBaixa = depositoId);

                    if (geraLog)
                    {
                        var depsBaixarComprovante = new List<ComprovanteDeCartaoLog>();

                        foreach (var item in comprovantesDoGrupo)
                        {
                            // Log entries here are stamped with DateTime.Today, the date without a
                            // time part, while the one-receipt overload uses DateTime.Now.
                            var comprovanteDeCartaoObter = new ComprovanteDeCartaoLog
                            {
                                ComprovanteId = item.Id,
                                DepositoId = item.DocBaixa,
                                MensagemLog = "Baixado por cancelamento",
                                Origem = (int)tipoDeConciliacao,
                                DataDeCricao = DateTime.Today,
                                Usuario = _usuarioConectado.UserName
                            };

                            depsBaixarComprovante.Add(comprovanteDeCartaoObter);
                        }

                        _todosComprovanteDeCartaoLog.Incluir(depsBaixarComprovante);
                    }

                    // This persists the DocBaixa values of the group's receipts set above.
                    AtualizarOuIncluirComprovanteSeNecessario(comprovantesDoGrupo, comprovantesDeCartao,
                        TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma);

                    // Complete is reached only if the deposit insert, the log insert and the
                    // receipt save all returned without an exception.
                    transacao.Complete();
                }
            }
        }
    }
}
