/*
 * Turns card payment movements that cancel or adjust sales into updates on SAP card receipts,
 * deposits and journal entries. Cancellations are grouped by contract: the receipts whose ids
 * match the movements are loaded through the shared by-id filter field, cancellation data is
 * copied onto them, one deposit generation runs per contract, and the resulting deposit is linked
 * back to the movements before they are saved. Adjustments are grouped by consolidator and
 * contract, with contracts and consolidators fetched in batch up front. Each adjustment movement
 * is then posted in its own transaction according to its movement type. Identified debit
 * adjustments write off their receipt instead of posting a journal entry, which also creates a
 * deposit and a log entry.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Works one contract at a time. Only movements whose receipt is found get marked as
        /// processed and saved; the rest are left as they were.
        /// </summary>
        private void ProcessarCancelamentoDePagamento(List<MovimentoDeCartao> movimentos, Action<string> progresso = null)
        {
            // Each group leads to exactly one deposit generation call and one save call, even when
            // none of its movements matched a receipt.
            foreach (var grupoDeContrato in movimentos.GroupBy(m => m.ContratoCodigo))
            {
                // The contract is loaded with its lines once per group and supplies the branch,
                // the cost centers and the accounts for every receipt in the group.
                var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(grupoDeContrato.Key);
                List<ComprovanteDeCartaoSap> comprovantesCancelados = new List<ComprovanteDeCartaoSap>();
                List<MovimentoDeCartao> movimentosCancelados = new List<MovimentoDeCartao>();
                // The list holds the shared filter field itself, so the ids assigned to ListIds
                // below are what the query at the receipt lookup sees.
                List<IFiltroComprovanteDeCartao> filtros = new List<IFiltroComprovanteDeCartao>
                {
                    _filtroComprovanteDeCartaoPorId
                };

                var comprovantesId = new List<int>();
                // Keeps the movements of this contract in their original order, giving the same
                // set as the group.
                var movimentosDoContrato = movimentos.Where(m => m.ContratoCodigo == grupoDeContrato.Key).ToList();
                movimentosDoContrato.ForEach(m => comprovantesId.Add(m.ComprovanteDeCartaoLinhaId));
                // ListIds on the shared filter is replaced for every contract, so it has to be set
                // right before the query that uses it.
                _filtroComprovanteDeCartaoPorId.ListIds = comprovantesId;

                List<ComprovanteDeCartaoSap> comprovantes = _todosComprovanteDeCartaoDoSap.ObterPor(filtros.ToArray());
                List<int> comprovantesGerancialId = comprovantes.Select(x => x.Id).ToList();
                // The management receipts are loaded with the same ids as the SAP receipts and go
                // to deposit generation alongside them.
                var comprovantesGerenciais = _todosComprovanteDeCartao.ObterPor(comprovantesGerancialId);

                foreach (var movimentoCancelado in movimentosDoContrato)
                {
                    // A receipt matches when its Id equals the movement's
                    // ComprovanteDeCartaoLinhaId. A movement without a match is skipped and keeps
                    // its status.
                    var item = comprovantes.FirstOrDefault(c => c.Id == movimentoCancelado.ComprovanteDeCartaoLinhaId);
                    if (item == null) { continue; }

                    // The status changes only in memory here; it reaches storage in the save call
                    // at the end of the group.
                    movimentoCancelado.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;

                    item.NumeroDoDocNsu = movimentoCancelado.NumeroDoComprovante;
                    item.NumeroDoResumoDeVenda = movimentoCancelado.NumeroDoResumo.ToString();
                    item.DataDoResumoDeVenda = movimentoCancelado.DataDoResumo;
                    item.MotivoDoCancelamento = movimentoCancelado.MotivoAjuste;
                    // When DataDebitoCredito is null, the processing date is used as the
                    // cancellation date.
                    item.DataDoCancelamento = movimentoCancelado.DataDebitoCredito ?? movimentoCancelado.DataDoProcessamento;
                    item.OrigemDoCancelamento = movimentoCancelado.TipoDeAjuste;
                    item.NumeroDoProcessoDeChargeBack = movimentoCancelado.NumeroDoProcesso;
                    item.DataDoProcesso = movimentoCancelado.DataDoProcessamento;
                    item.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento;
                    item.MovimentoPagamentoId = movimentoCancelado.Id;
                    item.ConciliadoManual = movimentoCancelado.ConciliadoManual;
                    // Convert.ToInt32(true) is 1. Only manually reconciled movements overwrite the
                    // receipt number and the installment. Leading zeros are stripped from the
                    // installment, so "003" becomes "3" and "000" becomes an empty string.
                    if (movimentoCancelado.ConciliadoManual == Convert.ToInt32(true))
                    {
                        item.Comprovante = ObterComprovante(movimentoCancelado, contratoCartao);
                        item.Parcela = movimentoCancelado.NumeroDaParcela.TrimStart('0');
                    }

                    // The contract's branch fills the receipt only when the receipt has none (0)
                    // and the contract has a positive branch id.
                    if (contratoCartao.FilialId > 0 && item.FilialId == 0)
                    {
                        item.FilialId = contratoCartao.FilialId;
                    }

                    // When the contract does not enable adjustment cost centers, the receipt keeps
                    // its existing cost center values.
                    if (contratoCartao.HabilitaCentroDeCustosParaAjustes)
                    {
                        item.HabilitarCentrosDeCustos = contratoCartao.HabilitaCentroDeCustosParaAjustes;
                        item.CentroDeCustos1 = contratoCartao.CentroDeCustosAjustes;
                        item.CentroDeCustos2 = contratoCartao.CentroDeCustosAjustes2;
                        item.CentroDeCustos3 = contratoCartao.CentroDeCustosAjustes3;
                        item.CentroDeCustos4 = contratoCartao.CentroDeCustosAjustes4;
                        item.CentroDeCustos5 = contratoCartao.CentroDeCustosAjustes5;
                    }

                    // The cancellation account is resolved per contract and product; the three
                    // trailing arguments are passed as null.
                    item.ContaContabilCancelamento = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao,
                        TipoDeContaContabilEnum.ContaContabilCancelamento, movimentoCancelado.Produto, null, null, null);

                    // Banker's rounding to two places: 2.345 becomes 2.34 and 2.355 becomes 2.36.
                    item.ValorComissao = Decimal.Round(movimentoCancelado.TaxaDeAdministracao, 2, MidpointRounding.ToEven);

                    comprovantesCancelados.Add(item);
                    movimentosCancelados.Add(movimentoCancelado);
                }

                // Progress is reported after the receipts are prepared and before the deposit is
                // generated.
                progresso?.Invoke($"Processando Cancelamento de Pagamento do contrato [{contratoCartao.NumeroDoContrato}]");

                // All matched receipts of the contract go into a single deposit generation call
                // with the flag set to true and ComGeracaoDeComissao. The items are the same
                // objects held in comprovantes.
                this.GerarDepositoPorCancelamento(comprovantesCancelados, comprovantesGerenciais, true, TipoDeConciliacao.ComGeracaoDeComissao);
                // The deposit is looked up by the DocBaixa of the first loaded receipt, read after
                // generation has run. When no receipt was loaded, the lookup uses 0.
                var deposito = _todosOsDepositoSap.ObterPor(comprovantes.FirstOrDefault()?.DocBaixa ?? 0);
                // Every cancelled movement of the contract gets the same deposit id and
                // transaction id. When no deposit is found, both fields stay as they were.
                if (deposito != null)
                    movimentosCancelados.ForEach(m => { m.DepositoFinanceiroId = deposito.DepositoId; 
                                                        m.LancamentoContabilId = deposito.TransacaoId; 
                    });

                // Saves only the movements that matched a receipt, along with the deposit links
                // set above.
                _todosMovimentoDeCartao.Atualizar(movimentosCancelados);
            }
        }

        /// <summary>
        /// Groups on the pair of consolidator and contract, so a contract seen with two
        /// consolidators yields two groups. The code lists can therefore repeat a code.
        /// </summary>
        private void ProcessarAjusteDePagamento(List<MovimentoDeCartao> movimentos, Action<string> progresso = null)
        {
            var movimentoPorContratoConsolidador = movimentos.GroupBy(c => new { c.ConsolidadorCodigo, c.ContratoCodigo }).ToList();
            List<int> codigoDoContrato = movimentoPorContratoConsolidador.Select(x => x.Key.ContratoCodigo).ToList();
            List<string> codigoDoconsolidador = movimentoPorContratoConsolidador.Select(x => x.Key.ConsolidadorCodigo).ToList();
            // Contracts and consolidators are fetched once for all groups and matched by code
            // inside the loop.
            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPor(codigoDoContrato.ToArray(), true);
            var consolidadores = _servicoDeContratoDeCartaoDeCredito.ObterConsolidadoresPor(codigoDoconsolidador, true);

            foreach (var grupoDeContrato in movimentoPorContratoConsolidador)
            {
                var contratoCartao = contratos.FirstOrDefault(c => c.Codigo == grupoDeContrato.Key.ContratoCodigo);
                var consolidadorDeCartao = consolidadores.FirstOrDefault(c => c.Codigo == grupoDeContrato.Key.ConsolidadorCodigo);
                var listaDeMovimentoDoContrato = grupoDeContrato.ToList();

                // Runs only when the group's consolidator exists and uses adjustment-reason
                // accounts. Each movement then gets the reason whose Codigo equals its
                // TipoDeAjuste, or null when none does.
                if (consolidadorDeCartao != null && consolidadorDeCartao.UsarContaContabilMotivoAjuste)
                {
                    var motivosDoConsolidador = _todosMotivosDeAjuste.ObterPorConsolidador(consolidadorDeCartao.Codigo);
                    listaDeMovimentoDoContrato.ForEach(m => m.MotivosDeAjuste = motivosDoConsolidador.FirstOrDefault(x => x.Codigo == m.TipoDeAjuste));
                }

                PrepararEProcessarAjusteDePagamentoDoContrato(progresso, contratoCartao, listaDeMovimentoDoContrato, consolidadorDeCartao);
            }
        }

        /// <summary>
        /// Each movement is posted in its own transaction. An exception rolls back only that
        /// movement and is rethrown, which ends the loop; movements posted earlier in it stay
        /// committed.
        /// </summary>
        private void PrepararEProcessarAjusteDePagamentoDoContrato(Action<string> progresso, ContratoDeCartaoDeCredito contratoCartao,
                                                                   List<MovimentoDeCartao> listaDeMovimentoDoContrato,
                                                                   ConsolidadorDeCartao consolidadorDeCartao)
        {
            // The memo length passed to MaxLength is 254 on SAP 10 or later and 50 otherwise.
            var maxLength = _todosSboVersion.EhSap10OuSuperior() ? 254 : 50;

            progresso?.Invoke($"Processando Ajustes de Pagamento do contrato [{contratoCartao.NumeroDoContrato}]");

            foreach (var movimentoDeCartao in listaDeMovimentoDoContrato)
            {
                // Movement types other than the four handled cases are neither changed nor saved.
                switch (movimentoDeCartao.TipoDeMovimentoEnum)
                {
                    case TipoDeMovimentoCartaoEnum.AjusteDebito:

                        using (var trans = this._controleDeTransacao.Crie())
                        {
                            try
                            {
                                // Unidentified debit adjustments get a journal entry; identified
                                // ones instead write off their receipt.
                                if (movimentoDeCartao.Identificado != true.To<int>())
                                {
                                    var correspondenteEncontrado = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao,
                                        TipoDeContaContabilEnum.ContaContabilProvisao, movimentoDeCartao.Produto?.Trim());

                                    // The movement's own counterpart account wins when it is not
                                    // null. A whitespace-only value trims to an empty string,
                                    // which is not null, so the provision account fallback is not
                                    // used in that case.
                                    var contaContraPartida = movimentoDeCartao.ContaContabilAjusteContraPartida?.Trim() ?? correspondenteEncontrado;
                                    // The debit account falls back to the contract's debit
                                    // adjustment account when the movement has none.
                                    var conta = movimentoDeCartao.ContaContabilAjuste?.Trim() ?? contratoCartao.ContaContabilAjusteDebito;
                                    var valor = movimentoDeCartao.ValorDoAjuste;
                                    var mensagem = $"Ajustes a Debito de Cartão - Motivo [{movimentoDeCartao.MotivoAjuste?.Trim()}] ".MaxLength(maxLength);
                                    // Only a DataDebitoCredito equal to DateTime.MinValue falls
                                    // back to the processing date. A null value is passed on as it
                                    // is, since this branch has no date check.
                                    var dtLancamento = movimentoDeCartao.DataDebitoCredito == DateTime.MinValue ? movimentoDeCartao.DataDoProcessamento : movimentoDeCartao.DataDebitoCredito;
                                    // Fee reversal follows the consolidator's
                                    // EstornarTarifaNoAjusteDebito setting and is false when the
                                    // group has no consolidator.
                                    var numberLcmGerado = this.PrepararEGravarLcmAjustePagamento(contratoCartao, movimentoDeCartao, conta, contaContraPartida, valor, mensagem, ehCancelaParcial: false, dtLancamento, estornarTarifaNoCancelamento: consolidadorDeCartao?.EstornarTarifaNoAjusteDebito ?? false);

                                    // Only a positive entry number marks the movement processed
                                    // and saves it. Otherwise nothing is saved, but the
                                    // transaction is still completed.
                                    if (numberLcmGerado > 0)
                                    {
                                        progresso?.Invoke($"Processando Ajustes de Débito do [{contratoCartao.NumeroDoContrato}], LCM gerado [{numberLcmGerado}]");

                                        movimentoDeCartao.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;
                                        movimentoDeCartao.LancamentoContabilId = numberLcmGerado;
                                        this._todosMovimentoDeCartao.Atualizar(new List<MovimentoDeCartao> { movimentoDeCartao });
                                    }
                                }
                                else
                                {
                                    // No journal entry is made here; the write-off below sets the
                                    // deposit id on the movement before it is saved.
                                    movimentoDeCartao.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;
                                    this.ProcessarBaixarPorAjusteDebitoPagamentoPorContrato(movimentoDeCartao, contratoCartao);
                                    this._todosMovimentoDeCartao.Atualizar(new List<MovimentoDeCartao> { movimentoDeCartao });
                                }

                                // Completion comes after the save, so a failure in the save is
                                // rolled back together with the entry.
                                trans.Complete();
                            }
                            catch (Exception)
                            {
                                // Rolls back before rethrowing, so the caller sees the original
                                // exception.
                                trans.RollBack();
                                throw;
                            }
                        }
                        break;

                    case TipoDeMovimentoCartaoEnum.AjusteCredito:

                        using (var trans = this._controleDeTransacao.Crie())
                        {
                            try
                            {
                                var correspondenteEncontrado = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao,
                                        TipoDeContaContabilEnum.ContaContabilProvisao, movimentoDeCartao.Produto?.Trim());

                                // The credit account falls back to the contract's credit
                                // adjustment account.
                                var conta = movimentoDeCartao.ContaContabilAjuste?.Trim() ?? contratoCartao.ContaContabilAjusteCredito;
                                string? contaContraPartida = movimentoDeCartao.ContaContabilAjusteContraPartida?.Trim() ?? correspondenteEncontrado;
                                var valor = movimentoDeCartao.ValorDoAjuste;
                                var dtLancamento = movimentoDeCartao.DataDebitoCredito == DateTime.MinValue ? movimentoDeCartao.DataDoProcessamento : movimentoDeCartao.DataDebitoCredito;
                                
                                // A credit adjustment needs a date. This exception is thrown
                                // inside the try block, so it goes through the rollback as well.
                                if (!dtLancamento.HasValue)
                                {
                                    throw new Exception("Data de lançamento inválida!");
                                }

                                var mensagem = $"Ajustes a Crédito de Cartão - Motivo [{movimentoDeCartao.MotivoAjuste?.Trim()}] ".MaxLength(maxLength);


                                var numberLcmGerado = this.PrepararEGravarLcmAjustePagamento(contratoCartao, movimentoDeCartao, conta, contaContraPartida, valor, mensagem, ehCancelaParcial: false, dtLancamento);
                                if (numberLcmGerado > 0)
                                {
                                    progresso?.Invoke($"Processando Ajustes de Crédito do [{contratoCartao.NumeroDoContrato}], LCM gerado [{numberLcmGerado}]");

                                    movimentoDeCartao.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;

                                    // The credit write-off runs only when the contract enables
                                    // adjustment cost centers, and it runs before the entry number
                                    // is stored on the movement.
                                    if (contratoCartao.HabilitaCentroDeCustosParaAjustes)
                                        this.ProcessarBaixarPorAjusteCreditoPagamentoPorContrato(movimentoDeCartao, contratoCartao);

                                    movimentoDeCartao.LancamentoContabilId = numberLcmGerado;
                                    this._todosMovimentoDeCartao.Atualizar(new List<MovimentoDeCartao> { movimentoDeCartao });
                                }

                                trans.Complete();
                            }
                            catch (Exception)
                            {
                                trans.RollBack();
                                throw;
                            }
                        }
                        break;

                    case TipoDeMovimentoCartaoEnum.AjusteAluguel:

                        using (var trans = this._controleDeTransacao.Crie())
                        {
                            try
                            {
                                // The point of sale is matched by NumeroDoPv against the
                                // movement's NumeroDoPvFilial. The account is chosen in order: the
                                // movement's own, then the point of sale's rent account, then the
                                // contract's rent account.
                                var pv = contratoCartao.PontosDeVenda.FirstOrDefault(x => x.NumeroDoPv == movimentoDeCartao.NumeroDoPvFilial);
                                var conta = movimentoDeCartao.ContaContabilAjuste?.Trim()
                                            ?? pv?.ContaDoAluguel ?? contratoCartao.ContaContabilAluguel;

                                // The counterpart is chosen the same way: the movement's own, then
                                // the point of sale's credit account, then the contract's
                                // provision account.
                                var contaContraPartida = movimentoDeCartao.ContaContabilAjusteContraPartida?.Trim()
                                                         ?? pv?.ContaCredito?.Trim() ?? contratoCartao.ContaContabilProvisao;

                                var valor = movimentoDeCartao.ValorDoAjuste;
                                var dtLancamento = movimentoDeCartao.DataDebitoCredito == DateTime.MinValue ? movimentoDeCartao.DataDoProcessamento : movimentoDeCartao.DataDebitoCredito;
                                var mensagem = $"Debito de Aluguel de máquina de cartão - {movimentoDeCartao.MotivoAjuste?.Trim()}".MaxLength(maxLength);
                                var numberLcmGerado = this.PrepararEGravarLcmAjustePagamento(contratoCartao, movimentoDeCartao, conta, contaContraPartida, valor, mensagem, ehCancelaParcial: false, dtLancamento);
                                
                                if (numberLcmGerado > 0)
                                {
                                    progresso?.Invoke($"Processando Ajustes de Aluguel do [{contratoCartao.NumeroDoContrato}], LCM gerado [{numberLcmGerado}]");

                                    movimentoDeCartao.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;
                                    movimentoDeCartao.LancamentoContabilId = numberLcmGerado;
                                    // Rent adjustments that got an entry are also flagged as
                                    // manually reconciled (1).
                                    movimentoDeCartao.ConciliadoManual = true.To<int>();
                                    this._todosMovimentoDeCartao.Atualizar(new List<MovimentoDeCartao> { movimentoDeCartao });
                                }

                                trans.Complete();
                            }
                            catch (Exception)
                            {
                                trans.RollBack();
                                throw;
                            }
                        }
                        break;

                    case TipoDeMovimentoCartaoEnum.CancelamentoParcial:

                        using (var trans = this._controleDeTransacao.Crie())
                        {
                            try
                            {
                                // Partial cancellations use the product's bank account as the
                                // counterpart and the contract's cancellation account as the main
                                // account.
                                var correspondenteEncontrado = _servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao,
                                                               TipoDeContaContabilEnum.ContaContabilBanco, movimentoDeCartao.Produto?.Trim());

                                var dtLancamento = movimentoDeCartao.DataDebitoCredito == DateTime.MinValue ? movimentoDeCartao.DataDoProcessamento : movimentoDeCartao.DataDebitoCredito;
                                var conta = contratoCartao.ContaContabilCancelamento;
                                var contaContraPartida = correspondenteEncontrado;
                                // The amount posted is ValorCancelado rather than ValorDoAjuste,
                                // and ehCancelaParcial is true only in this case.
                                var valor = movimentoDeCartao.ValorCancelado;
                                var mensagem = $"NSU {movimentoDeCartao.NumeroDoComprovante} Canc venda cartão crédito".MaxLength(maxLength);

                                var numberLcmGerado = this.PrepararEGravarLcmAjustePagamento(contratoCartao, movimentoDeCartao, conta, contaContraPartida, valor, mensagem, ehCancelaParcial: true, dtLancamento);
                                if (numberLcmGerado > 0)
                                {
                                    progresso?.Invoke($"Processando Ajustes por cancelamento parcial [{contratoCartao.NumeroDoContrato}], LCM gerado [{numberLcmGerado}]");

                                    movimentoDeCartao.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;
                                    movimentoDeCartao.LancamentoContabilId = numberLcmGerado;
                                    this._todosMovimentoDeCartao.Atualizar(new List<MovimentoDeCartao> { movimentoDeCartao });
                                }

                                trans.Complete();
                            }
                            catch (Exception)
                            {
                                trans.RollBack();
                                throw;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes off one receipt for an identified debit adjustment, inside the caller's
        /// transaction. It copies the cancellation data onto the SAP receipt, generates a
        /// write-off-only deposit, links that deposit to the movement and records a log entry.
        /// </summary>
        private void ProcessarBaixarPorAjusteDebitoPagamentoPorContrato(MovimentoDeCartao movimentoDeCartao, ContratoDeCartaoDeCredito contratoCartao)
        {
            var comprovanteSelecionado = this._todosComprovanteDeCartaoDoSap.ObterPor(movimentoDeCartao.ComprovanteDeCartaoLinhaId);
            // The management receipt is loaded by the Id of the SAP receipt just fetched.
            var comprovanteGerencial = this._todosComprovanteDeCartao.ObterPor(new List<int> { comprovanteSelecionado.Id });

            comprovanteSelecionado.ContaContabilCancelamento = this._servicoDeContratoDeCartaoDeCredito.ObterContaContabil(contratoCartao,
                                                               TipoDeContaContabilEnum.ContaContabilCancelamento, movimentoDeCartao.Produto);

            comprovanteSelecionado.NumeroDoDocNsu = movimentoDeCartao.NumeroDoComprovante;
            comprovanteSelecionado.NumeroDoResumoDeVenda = movimentoDeCartao.NumeroDoResumo.ToString();
            comprovanteSelecionado.DataDoResumoDeVenda = movimentoDeCartao.DataDoResumo;
            comprovanteSelecionado.MotivoDoCancelamento = movimentoDeCartao.MotivoAjuste;
            // Convert.ToDateTime on a null nullable date returns DateTime.MinValue; this path has
            // no fallback to the processing date.
            comprovanteSelecionado.DataDoCancelamento = Convert.ToDateTime(movimentoDeCartao.DataDebitoCredito);
            comprovanteSelecionado.OrigemDoCancelamento = movimentoDeCartao.TipoDeAjuste;
            comprovanteSelecionado.NumeroDoProcessoDeChargeBack = movimentoDeCartao.NumeroDoProcesso;
            comprovanteSelecionado.DataDoProcesso = movimentoDeCartao.DataDoProcessamento;
            comprovanteSelecionado.TipoDeAcaoEnum = TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento;
            comprovanteSelecionado.MovimentoPagamentoId = movimentoDeCartao.Id;
            // The branch is copied under the same rule as in cancellation: only when the receipt
            // has none and the contract has a positive one.
            if (comprovanteSelecionado.FilialId == 0 && contratoCartao.FilialId > 0)
                comprovanteSelecionado.FilialId = contratoCartao.FilialId;
            // Decimal.Round with two places defaults to banker's rounding, the same as the
            // cancellation path.
            comprovanteSelecionado.ValorComissao = Decimal.Round(movimentoDeCartao.TaxaDeAdministracao, 2);

            if (contratoCartao.HabilitaCentroDeCustosParaAjustes)
            {
                comprovanteSelecionado.HabilitarCentrosDeCustos = contratoCartao.HabilitaCentroDeCustosParaAjustes;
                comprovanteSelecionado.CentroDeCustos1 = contratoCartao.CentroDeCustosAjustes;
                comprovanteSelecionado.CentroDeCustos2 = contratoCartao.CentroDeCustosAjustes2;
                comprovanteSelecionado.CentroDeCustos3 = contratoCartao.CentroDeCustosAjustes3;
                comprovanteSelecionado.CentroDeCustos4 = contratoCartao.CentroDeCustosAjustes4;
                comprovanteSelecionado.CentroDeCustos5 = contratoCartao.CentroDeCustosAjustes5;
            }

            // A one-item list, so that the receipt's DocBaixa can be read through index 0 after
            // generation.
            List<ComprovanteDeCartaoSap> comprovanteDeCartdoClone = new List<ComprovanteDeCartaoSap>() { comprovanteSelecionado };

            // The flag is false and the mode is SomenteBaixa here, unlike the bulk cancellation
            // path.
            GerarDepositoPorCancelamento(comprovanteDeCartdoClone, comprovanteGerencial, false, TipoDeConciliacao.SomenteBaixa);
            // The movement's deposit id comes from the DocBaixa that the receipt holds after
            // generation.
            movimentoDeCartao.DepositoFinanceiroId = comprovanteDeCartdoClone[0].DocBaixa;
           
            // The log stores the connected user, the local current time, the receipt and its
            // deposit. Origem is ComGeracaoDeComissao converted to int.
            var logComprovante = new ComprovanteDeCartaoLog
            {
                Usuario = _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                ComprovanteId = comprovanteSelecionado.Id,
                DepositoId = comprovanteSelecionado.DocBaixa,
                MensagemLog = "Baixado por Ajuste a Débito",
                Origem = Convert.ToInt32(TipoDeConciliacao.ComGeracaoDeComissao)
            };

            // One log row per write-off, added in the same transaction as the deposit.
            _todosComprovanteDeCartaoLog.Incluir(new List<ComprovanteDeCartaoLog> { logComprovante });
        }
    }
}
