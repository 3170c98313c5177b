/*
 * Turns card settlement and cancellation movements into paired debit and credit lines on a ledger
 * entry. The liquidation method groups the movements by type, operator, product, bank and account,
 * then looks up the operator's contract, the contract product and the company bank account for
 * each group. It passes those to ObterContasDoContratoLancamentoContabilAgrupado to pick the
 * ledger accounts. It then runs the debit/credit adjustment, cancellation and chargeback steps in
 * that order, all on the same shared linhasDeLancamento list. Line ids come from that list's
 * count, so the lines must only be appended in call order.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao:IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Adds one debit line and one credit line per settlement group, both for the same rounded
        /// amount. It then hands the same list on to the adjustment, cancellation and chargeback
        /// steps.
        /// </summary>
        private void PreencherLinhasDeLancamentoContabilDeLiquidacao(LancamentoContabil lancamentoLcm, ConsolidadorDeCartao consolidador, int matrizId, List<MovimentoDeCartao> movimentos, List<ContratoDeCartaoDeCredito> contratos, List<LancamentoContabilLinha> linhasDeLancamento,
            List<ProdutoDoContrato> produtosDosContratos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            // For these consolidator codes the group's product key prefers Produto over Bandeira;
            // for every other code Bandeira is tried first.
            var codigosDeConsolidadoresComOperadoraPadrao = new List<string> { "002", "011", "007", "001" };
            var tipoDeMovimentoLiquidacao = new List<TipoDeMovimentoCartaoEnum> { TipoDeMovimentoCartaoEnum.LiquidacaoCredito, TipoDeMovimentoCartaoEnum.LiquidacaoDebito };

            // The grouping key includes TipoDeMovimentoEnum, so credit and debit settlements never
            // share a group even when operator, product, bank and account match.
            var movimentosPorOperadora
                = codigosDeConsolidadoresComOperadoraPadrao.Contains(consolidador.Codigo)
                    ? movimentos.Where(x => tipoDeMovimentoLiquidacao.Contains(x.TipoDeMovimentoEnum))
                        .GroupBy(x => new { x.TipoDeMovimentoEnum, x.Operadora, Produto = x.Produto ?? x.Bandeira, Banco = x.Banco ?? "0", ContaCorrente = x.ContaCorrente ?? "0" })
                    : movimentos.Where(x => tipoDeMovimentoLiquidacao.Contains(x.TipoDeMovimentoEnum))
                        .GroupBy(x => new { x.TipoDeMovimentoEnum, x.Operadora, Produto = x.Bandeira ?? x.Produto, Banco = x.Banco ?? "0", ContaCorrente = x.ContaCorrente ?? "0" });

            if (movimentosPorOperadora != null || movimentosPorOperadora.Any())
            {
                foreach (var grupoProduto in movimentosPorOperadora)
                {
                    // Operadora is expected as "code - description", because index 1 is read
                    // directly. For example, "10 - abc" gives code "10" and description "ABC".
                    var operadoraCodigoDescricao = grupoProduto.Key.Operadora.Split('-');
                    var operadoraCodigo = operadoraCodigoDescricao[0].Trim();
                    var operadoraDescricao = operadoraCodigoDescricao[1].Trim().ToUpper();
                    // The contract is matched on consolidator code plus operator code. If none
                    // matches, contratoDoConsolidador is null and the product lookup below
                    // compares against a null contract code.
                    var contratoDoConsolidador = contratos.FirstOrDefault(x => x.ConsolidadorCodigo == consolidador.Codigo && x.OperadoraCodigo == operadoraCodigo);

                    var produtoCodigoDescricao = grupoProduto.Key.Produto.Split('-');

                    // Without a dash the whole product text serves as the description; with one,
                    // the part after the first dash is used, upper-cased.
                    var produtoDescricao = produtoCodigoDescricao.Length > 1 ? produtoCodigoDescricao[1].Trim().ToUpper() : produtoCodigoDescricao[0].Trim().ToUpper();
                    // Ids continue from the lines already in the list, so an entry that already
                    // holds 4 lines gets ids 5 and 6 for this pair.
                    var codigoLinha = linhasDeLancamento.Count + 1;
                    var historico = (operadoraDescricao + " - " + produtoDescricao).MaxLength(50);
                    // Each movement contributes ValorDaParcela, or ValorLiquidoVenda when the
                    // installment value is zero. decimal.Round uses banker's rounding, so a sum of
                    // 150.005 becomes 150.00.
                    var valorDebito = decimal.Round(grupoProduto.Sum(x => x.ValorDaParcela == 0 ? x.ValorLiquidoVenda : x.ValorDaParcela), 2);
                    
                    var produtoCodigo = produtoCodigoDescricao[0].Trim().ToUpper();
                    var produtoDoContrato = produtosDosContratos.FirstOrDefault(p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contratoDoConsolidador?.Codigo);
                    // Bank and account are compared without leading zeros, and dots are also
                    // stripped from the stored account number. Only accounts with the Brazil
                    // country code are considered.
                    var contaBancaria = grupoProduto.Key.Banco.TrimStart('0').ToString() == "0"
                        ? null
                        : contasBancariasDaEmpresa.FirstOrDefault(x =>
                            x.CodigoDoPais == CodigoPaisBrasil &&
                            x.CodigoDoBanco.TrimStart('0') == grupoProduto.Key.Banco.TrimStart('0') &&
                            x.NumeroDaConta.TrimStart('0').Replace(".", "") == grupoProduto.Key.ContaCorrente.TrimStart('0'));

                    var contasDoContratoParaLcm = ObterContasDoContratoLancamentoContabilAgrupado(contratoDoConsolidador, TipoDeMovimentoCartaoEnum.LiquidacaoCredito, produtoDoContrato);
                    // The bank account's own ledger account takes priority for the debit; the
                    // contract account (Item1) is used only when the bank match is missing or has
                    // no ledger account.
                    var contaDebito = !string.IsNullOrEmpty(contaBancaria?.ContaContabil) ? contaBancaria?.ContaContabil : contasDoContratoParaLcm.Item1;
                    var linhaDebito = new LancamentoContabilLinha
                    {
                        LinhaId = codigoLinha,
                        ContaContabil = contaDebito,
                        FilialId = matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico,
                        ValorDebito = valorDebito,
                        ValorCredito = 0
                    };

                    linhasDeLancamento.Add(linhaDebito);
                    codigoLinha += 1;
                    var linhaCredito = new LancamentoContabilLinha
                    {
                        LinhaId = codigoLinha,
                        ContaContabil = contasDoContratoParaLcm.Item2,
                        FilialId = matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico,
                        ValorDebito = 0,
                        ValorCredito = valorDebito
                    };

                    linhasDeLancamento.Add(linhaCredito);
                    // The first group processed sets the header history when the entry has none,
                    // and later groups leave it unchanged.
                    if (String.IsNullOrEmpty(lancamentoLcm.Historico))
                        lancamentoLcm.Historico = historico;
                }
            }

            // These steps run after the settlement lines are added, so the cancellation step can
            // find and reduce a settlement debit line already in the list.
            AtualizarOuCriarLinhaDeLiquidacaoComAjusteDebitoCredito(lancamentoLcm, consolidador, matrizId, movimentos, contratos, linhasDeLancamento, produtosDosContratos, contasBancariasDaEmpresa);
            AtualizarOuCriarLinhaDeLiquidacaoComCancelamento(lancamentoLcm, consolidador, matrizId, movimentos, contratos, linhasDeLancamento, produtosDosContratos, contasBancariasDaEmpresa);
            AtualizarOuCriarLinhaDeLiquidacaoComChargeBack(lancamentoLcm, consolidador, matrizId, movimentos, contratos, linhasDeLancamento, produtosDosContratos, contasBancariasDaEmpresa);
        }

        /// <summary>
        /// Adds a debit line for each cancellation group. It then either reduces an earlier debit
        /// on the credit account or adds a new credit line, and it may also reverse the
        /// administration fee.
        /// </summary>
        private void AtualizarOuCriarLinhaDeLiquidacaoComCancelamento(LancamentoContabil lancamentoLcm, ConsolidadorDeCartao consolidador, int matrizId, List<MovimentoDeCartao> movimentos, List<ContratoDeCartaoDeCredito> contratos, List<LancamentoContabilLinha> linhasDeLancamento,
            List<ProdutoDoContrato> produtosDosContratos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            // This list omits "001", so for that consolidator cancellations are grouped with
            // Bandeira before Produto, unlike settlements.
            var codigosDeConsolidadoresComOperadoraPadrao = new List<string> { "002", "011", "007" };

            var movimentosPorOperadora = codigosDeConsolidadoresComOperadoraPadrao.Contains(consolidador.Codigo)
                ? movimentos.Where(x => x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.Cancelamento || x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.CancelamentoParcial)
                    .GroupBy(x => new { x.TipoDeMovimentoEnum, x.Operadora, Produto = x.Produto ?? x.Bandeira, Banco = x.Banco ?? "0", ContaCorrente = x.ContaCorrente ?? "0" })
                : movimentos.Where(x => x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.Cancelamento || x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.CancelamentoParcial)
                    .GroupBy(x => new { x.TipoDeMovimentoEnum, x.Operadora, Produto = x.Bandeira ?? x.Produto, Banco = x.Banco ?? "0", ContaCorrente = x.ContaCorrente ?? "0" });

            // With no cancellation movements, nothing is added to the list.
            if (movimentosPorOperadora == null || !movimentosPorOperadora.Any()) return;

            foreach (var grupoProduto in movimentosPorOperadora)
            {
                var operadoraCodigoDescricao = grupoProduto.Key.Operadora.Split('-');
                var operadoraCodigo = operadoraCodigoDescricao[0].Trim();
                var operadoraDescricao = operadoraCodigoDescricao[1].Trim().ToUpper();
                var contratoDoConsolidador = contratos.FirstOrDefault(x => x.ConsolidadorCodigo == consolidador.Codigo && x.OperadoraCodigo == operadoraCodigo);

                var codigoLinha = linhasDeLancamento.Count + 1;
                var produtoCodigoDescricao = grupoProduto.Key.Produto.Split('-');

                var produtoDescricao = produtoCodigoDescricao.Length > 1 ? produtoCodigoDescricao[1].Trim().ToUpper() : produtoCodigoDescricao[0].Trim().ToUpper();
                // The history adds a cancellation suffix, for example "ABC - XYZ - CANCELAMENTO",
                // before MaxLength(50) is applied.
                var historico = (operadoraDescricao + " - " + produtoDescricao + " - " + "CANCELAMENTO").MaxLength(50);
                if (String.IsNullOrEmpty(lancamentoLcm.Historico)) 
                    lancamentoLcm.Historico = historico;
                // Each movement contributes ValorCancelado, or ValorBrutoDaParcela when the
                // cancelled value is zero, and the sum is rounded to two places.
                var valorDebito = decimal.Round(grupoProduto.Sum(x => x.ValorCancelado == 0 ? x.ValorBrutoDaParcela : x.ValorCancelado), 2);
                // Because the group key includes the movement type, this is true only when the
                // whole group consists of partial cancellations.
                var possuiCancelamentoParcial = grupoProduto.Any(x => x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.CancelamentoParcial);

                var produtoCodigo = produtoCodigoDescricao[0].Trim().ToUpper();
                var produtoDoContrato = produtosDosContratos.FirstOrDefault(p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contratoDoConsolidador?.Codigo);
                var contaBancaria = grupoProduto.Key.Banco.TrimStart('0').ToString() == "0"
                    ? null
                    : contasBancariasDaEmpresa.FirstOrDefault(x => x.CodigoDoPais == CodigoPaisBrasil 
                                                                   && x.CodigoDoBanco.TrimStart('0') == grupoProduto.Key.Banco.TrimStart('0') 
                                                                   && x.NumeroDaConta.TrimStart('0').Replace(".", "") == grupoProduto.Key.ContaCorrente.TrimStart('0'));

                var contasDoContratoParaLcm = ObterContasDoContratoLancamentoContabilAgrupado(contratoDoConsolidador, TipoDeMovimentoCartaoEnum.Cancelamento, produtoDoContrato);
                var contaDebito = contasDoContratoParaLcm.Item1;
                // Here the bank account's ledger account replaces the credit side (Item2), while
                // the debit always uses the contract's Item1.
                var contaCredito = !string.IsNullOrEmpty(contaBancaria?.ContaContabil) ? contaBancaria?.ContaContabil : contasDoContratoParaLcm.Item2;
                var linhaDebito = new LancamentoContabilLinha
                {
                    LinhaId = codigoLinha,
                    ContaContabil = contaDebito,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico,
                    ValorDebito = valorDebito,
                    ValorCredito = 0
                };

                linhasDeLancamento.Add(linhaDebito);
                codigoLinha += 1;
                // This searches every line already present, including settlement debits added
                // earlier, and takes the first positive debit on the credit account.
                var linhaParaCancelamento = linhasDeLancamento.FirstOrDefault(f => f.ContaContabil == contaCredito && f.ValorDebito > 0);
                // For a full cancellation with such a line, the amount is netted out of that debit
                // and no credit line is written. Partial cancellations always get their own credit
                // line.
                if (linhaParaCancelamento != null
                    && grupoProduto.Key.TipoDeMovimentoEnum != TipoDeMovimentoCartaoEnum.CancelamentoParcial)
                {
                    // A settlement debit of 150.00 with a cancellation of 40.00 leaves 110.00 on
                    // the existing line.
                    linhaParaCancelamento.ValorDebito -= valorDebito;
                }
                else
                {
                    // The credit line reuses the id after the debit. When the netting branch runs,
                    // that id stays unused and the next group recomputes ids from the list count.
                    var linhaCredito = new LancamentoContabilLinha
                    {
                        LinhaId = codigoLinha,
                        ContaContabil = contaCredito,
                        FilialId = matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico,
                        ValorDebito = 0,
                        ValorCredito = valorDebito
                    };

                    linhasDeLancamento.Add(linhaCredito);
                }

                // Fee reversal happens only when the consolidator enables
                // EstornarTarifaNoAjusteDebito and the group is a full cancellation.
                if (!consolidador.EstornarTarifaNoAjusteDebito || possuiCancelamentoParcial)
                {
                    continue;
                }

                // The administration fees of the group are summed without rounding.
                var valorComissaoDebitar = grupoProduto.Sum(x => x.TaxaDeAdministracao);
                codigoLinha += 1;
                // The fee is debited back to the same account credited for the cancellation, and
                // credited to the contract's commission account.
                var linhaDebitoTarifa = new LancamentoContabilLinha
                {
                    LinhaId = codigoLinha,
                    ContaContabil = contaCredito,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico,
                    ValorDebito = valorComissaoDebitar,
                    ValorCredito = 0
                };

                linhasDeLancamento.Add(linhaDebitoTarifa);
                codigoLinha += 1;
                // When no contract matched, this credit line carries a null ledger account.
                var linhaCreditoTarifa = new LancamentoContabilLinha
                {
                    LinhaId = codigoLinha,
                    ContaContabil = contratoDoConsolidador?.ContaContabilComissao,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico,
                    ValorDebito = 0,
                    ValorCredito = valorComissaoDebitar
                };

                linhasDeLancamento.Add(linhaCreditoTarifa);
            }
        }
    }
}
