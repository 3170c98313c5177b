/*
 * Turns card movements into accounting entry lines, one method for chargebacks and one for
 * adjustments. Each method groups the movements by type, operator, product, bank and account,
 * splits the "code - description" texts, and looks up the contract, contract product and company
 * bank account. It then takes ledger accounts from
 * ObterContasDoContratoLancamentoContabilAgrupado. Both append to the caller's linhasDeLancamento
 * list. Both can fold an amount into a line already in that list (same account, debit above zero)
 * instead of adding one, so the lines added by earlier calls shape what later calls produce.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    /// <summary>
    /// Serviço responsável pelas operações do <see cref="MovimentoDeCartao"/>.
    /// </summary>
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Does nothing unless the consolidator code is one of the four listed. For each group it
        /// writes a line on the contract's chargeback account and either adds a mirrored line on
        /// the bank side or adjusts a bank-side line already in the list.
        /// </summary>
        private void AtualizarOuCriarLinhaDeLiquidacaoComChargeBack(
            LancamentoContabil lancamentoLcm,
            Dominio.ConciliacaoDeCartao.ConsolidadorCartao.ConsolidadorDeCartao consolidador,
            int matrizId,
            List<MovimentoDeCartao> movimentos,
            List<ContratoDeCartaoDeCredito> contratos,
            List<LancamentoContabilLinha> linhasDeLancamento,
            List<Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.ProdutoDoContrato> produtosDosContratos,
            List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            //buscar todos os chargeback: movimentos do tipo chargeback, agrupados por consolidado, operadora, produto, banco e conta corrente
            List<string> consolidadorParaMovimento = new List<string>
            {
                "007", "001", "002",
                "016"
            };

            // The movement filter below takes movements whose own ConsolidadorCodigo is any of
            // these four codes, not only the one equal to consolidador.Codigo.
            if (!consolidadorParaMovimento.Contains(consolidador.Codigo))
                return;

            var movimentosChargeBack = new List<TipoDeMovimentoCartaoEnum>
            {
                TipoDeMovimentoCartaoEnum.ChargeBack,
                TipoDeMovimentoCartaoEnum.ChargeBackCredito
            };
            
            List<string> segregarPorBanco = new List<string>
            {
                "007", "001", "002",
                "016"
            };

            // Product falls back to Bandeira when Produto is null. A null bank or account becomes
            // "0", so movements without bank data share one group.
            var chargeback = segregarPorBanco.Contains(consolidador.Codigo)
                    ? movimentos.Where(x =>
                            movimentosChargeBack.Contains(x.TipoDeMovimentoEnum) &&
                            consolidadorParaMovimento.Contains(x.ConsolidadorCodigo))
                        .GroupBy(x => new
                        {
                            x.TipoDeMovimentoEnum,
                            x.Operadora,
                            Produto = x.Produto ?? x.Bandeira,
                            Banco = x.Banco ?? "0",
                            ContaCorrente = x.ContaCorrente ?? "0"
                        })
                    : movimentos.Where(x =>
                            movimentosChargeBack.Contains(x.TipoDeMovimentoEnum) &&
                            consolidadorParaMovimento.Contains(x.ConsolidadorCodigo))
                        .GroupBy(x => new
                        {
                            x.TipoDeMovimentoEnum,
                            x.Operadora,
                            Produto = x.Bandeira ?? x.Produto,
                            Banco = x.Banco ?? "0",
                            ContaCorrente = x.ContaCorrente ?? "0"
                        });

            // Returns when no ChargeBack or ChargeBackCredito movement passed the filter, leaving
            // the list untouched.
            if (chargeback == null || !chargeback.Any())
                return;

            foreach (var grupoProduto in chargeback)
            {
                // Operadora must contain a hyphen, or index 1 throws. For example, "10 - abc"
                // gives code "10" and description "ABC".
                string[] operadora = grupoProduto.Key.Operadora.Split('-');
                string operadoraCodigo = operadora[0].Trim();
                string operadoraDescricao = operadora[1].Trim().ToUpper();

                // May be null when no contract matches both codes. The product lookup then matches
                // only products whose CodigoDoContrato is null.
                var contratoDoConsolidador = contratos.FirstOrDefault(x => x.ConsolidadorCodigo == consolidador.Codigo && x.OperadoraCodigo == operadoraCodigo);

                // Ids continue after the lines already present. With 4 existing lines the debit
                // line gets 5 and its counterpart gets 6.
                int linhaId = linhasDeLancamento.Count + 1;
                
                string[] arrayCodigoNome = grupoProduto.Key.Produto.Split('-');

                // A product text without a hyphen serves as both description and code. "03 -
                // CREDITO" gives code "03" and description "CREDITO".
                string produtoDescricao = arrayCodigoNome.Length > 1 ? arrayCodigoNome[1].Trim().ToUpper() : arrayCodigoNome[0].Trim().ToUpper();

                string linhaHistorico = $"{operadoraDescricao} - {produtoDescricao} - CHARGEBACK".MaxLength(50);

                // Only the first group processed sets the entry header's history, and only if the
                // caller left it empty.
                if (string.IsNullOrEmpty(lancamentoLcm.Historico))
                    lancamentoLcm.Historico = linhaHistorico;

                // Each movement contributes ValorCancelado, or ValorDaParcela when the cancelled
                // value is zero. For example, 5.50 cancelled plus 10.005 from a parcel sums to
                // 15.505, which Math.Round rounds to even as 15.50.
                decimal valor = Math.Round(grupoProduto.Sum(x => x.ValorCancelado == decimal.Zero ? x.ValorDaParcela : x.ValorCancelado), 2);

                string produtoCodigo = arrayCodigoNome[0].Trim().ToUpper();

                var produtoDoContrato = produtosDosContratos.FirstOrDefault(
                    p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contratoDoConsolidador?.Codigo);

                // Matches bank code with leading zeros stripped, and the account number with
                // leading zeros and dots removed. For example, bank "0033" matches "33", and
                // account "0012.345" becomes "12345", matching a group account "012345".
                var contaBancariaDaEmpresa = grupoProduto.Key.Banco.TrimStart('0') != 0.ToString() ?
                    contasBancariasDaEmpresa.FirstOrDefault(x => x.CodigoDoPais == CodigoPaisBrasil &&
                                                                 x.CodigoDoBanco.TrimStart('0') == grupoProduto.Key.Banco.TrimStart('0') &&
                                                                 x.NumeroDaConta.TrimStart('0').Replace(".", "") == grupoProduto.Key.ContaCorrente.TrimStart('0'))
                    : null;

                // Item1 is the chargeback account on the contract or product side. Item2 is the
                // fallback for the opposite side.
                var contasDoContratoLancamentoContabilAgrupado = ObterContasDoContratoLancamentoContabilAgrupado(contratoDoConsolidador,
                    TipoDeMovimentoCartaoEnum.ChargeBack, produtoDoContrato);

                string contaDebito = contasDoContratoLancamentoContabilAgrupado.Item1;
                // The company bank account's ledger account wins over the contract's Item2
                // whenever it is set.
                string contaCredito = !string.IsNullOrEmpty(contaBancariaDaEmpresa?.ContaContabil) ? contaBancariaDaEmpresa.ContaContabil : contasDoContratoLancamentoContabilAgrupado.Item2;

                // A ChargeBack group puts its value on the debit side of the first line, and a
                // ChargeBackCredito group puts it on the credit side. The counterpart swaps them.
                decimal debito = grupoProduto.Key.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.ChargeBack ? valor : decimal.Zero;
                decimal credito = grupoProduto.Key.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.ChargeBack ? decimal.Zero : valor;

                var linha = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contaDebito,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = linhaHistorico,
                    ValorDebito = debito,
                    ValorCredito = credito
                };

                linhasDeLancamento.Add(linha);

                // Advanced so a counterpart line created below gets the next id.
                linhaId++;
                
                //verifica se existe lancamento contabil indo para mesma conta, para agrupar
                var linhaAgrupada = linhasDeLancamento.FirstOrDefault(f => f.ContaContabil == contaCredito && f.ValorDebito > decimal.Zero);

                // The search runs after the first line was added, so when contaDebito equals
                // contaCredito and the group is a ChargeBack, it can find that same line.
                if (linhaAgrupada != null)
                {
                    // A ChargeBack lowers the grouped line's debit and a ChargeBackCredito raises
                    // it. Existing debit 1000 with a 50 chargeback becomes 950, so total debits
                    // stay the same: +50 on the new line, -50 on the grouped one.
                    linhaAgrupada.ValorDebito = debito > decimal.Zero ? linhaAgrupada.ValorDebito - debito : linhaAgrupada.ValorDebito + credito;
                }
                else
                {
                    // No bank-side line to fold into, so a mirror line is added with debit and
                    // credit swapped relative to the first line.
                    var linhaCb = new LancamentoContabilLinha
                    {
                        LinhaId = linhaId,
                        ContaContabil = contaCredito,
                        FilialId = matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = linhaHistorico,
                        ValorDebito = credito,
                        ValorCredito = debito
                    };

                    linhasDeLancamento.Add(linhaCb);
                }
            }
        }
        
        /// <summary>
        /// Unlike the chargeback method, this has no early return on the consolidator code. Every
        /// consolidator gets its AjusteDebito, AjusteCredito, AjusteAluguel and
        /// AjusteAluguelCredito movements posted.
        /// </summary>
        private void AtualizarOuCriarLinhaDeLiquidacaoComAjusteDebitoCredito(
            LancamentoContabil lancamentoLcm,
            Dominio.ConciliacaoDeCartao.ConsolidadorCartao.ConsolidadorDeCartao consolidador,
            int matrizId,
            List<MovimentoDeCartao> movimentos,
            List<ContratoDeCartaoDeCredito> contratos,
            List<LancamentoContabilLinha> linhasDeLancamento,
            List<Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.ProdutoDoContrato> produtosDosContratos,
            List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            // Consolidators whose grouping prefers Produto over Bandeira. All other codes prefer
            // Bandeira.
            List<string> segregarPorBanco = new List<string>
            {
                "002", "011", "007"
            };

            var tiposDeMovimentoDeAjuste = new List<TipoDeMovimentoCartaoEnum>
            {
                TipoDeMovimentoCartaoEnum.AjusteDebito,
                TipoDeMovimentoCartaoEnum.AjusteCredito,
                TipoDeMovimentoCartaoEnum.AjusteAluguel,
                TipoDeMovimentoCartaoEnum.AjusteAluguelCredito
            };

            // For consolidator "009", movements whose MotivoAjuste contains "AD08" are left out.
            // This filter reads MotivoAjuste on every adjustment movement of that consolidator, so
            // a null MotivoAjuste there throws.
            var movimentosAjustes = segregarPorBanco.Contains(consolidador.Codigo)
                ? movimentos.Where(x =>
                        tiposDeMovimentoDeAjuste.Contains(x.TipoDeMovimentoEnum))
                    .GroupBy(x => new
                    {
                        x.TipoDeMovimentoEnum,
                        x.Operadora,
                        Produto = x.Produto ?? x.Bandeira,
                        Banco = x.Banco ?? "0",
                        ContaCorrente = x.ContaCorrente ?? "0"
                    })
                : consolidador.Codigo == "009"
                    ? movimentos.Where(x =>
                            tiposDeMovimentoDeAjuste.Contains(x.TipoDeMovimentoEnum) &&
                            !x.MotivoAjuste.Contains("AD08"))
                        .GroupBy(x => new
                        {
                            x.TipoDeMovimentoEnum,
                            x.Operadora,
                            Produto = x.Bandeira ?? x.Produto,
                            Banco = x.Banco ?? "0",
                            ContaCorrente = x.ContaCorrente ?? "0"
                        })
                    : movimentos.Where(x =>
                            tiposDeMovimentoDeAjuste.Contains(x.TipoDeMovimentoEnum))
                        .GroupBy(x => new
                        {
                            x.TipoDeMovimentoEnum,
                            x.Operadora,
                            Produto = x.Bandeira ?? x.Produto,
                            Banco = x.Banco ?? "0",
                            ContaCorrente = x.ContaCorrente ?? "0"
                        });

            // Returns without touching the list when no adjustment movement exists.
            if (movimentosAjustes == null || !movimentosAjustes.Any())
                return;

            foreach (var grupoProduto in movimentosAjustes)
            {
                string[] operadora = grupoProduto.Key.Operadora.Split('-');
                string operadoraCodigo = operadora[0]?.Trim();
                string operadoraDescricao = operadora[1].Trim().ToUpper();

                // Each adjustment case below reads the contract's cost-center flag directly.
                // Posting an adjustment therefore needs a contract matching the consolidator and
                // operator, or it throws a NullReferenceException.
                var contratoDoConsolidador = contratos.FirstOrDefault(x => x.ConsolidadorCodigo == consolidador.Codigo && x.OperadoraCodigo == operadoraCodigo);
                
                // Ids start after the lines already present, including lines the chargeback method
                // may have added to the same list.
                int linhaId = linhasDeLancamento.Count + 1;
                
                string[] arrayCodigoNome = grupoProduto.Key.Produto.Split('-');
                
                string produtoDescricao = arrayCodigoNome.Length > 1 ? arrayCodigoNome[1]?.Trim().ToUpper() : arrayCodigoNome[0]?.Trim().ToUpper();

                string linhaHistorico = $"{operadoraDescricao} - {produtoDescricao}".MaxLength(50);

                // Each movement contributes ValorDaParcela, or ValorLiquidoVenda when the parcel
                // value is zero. For example, parcels 0 (net 30.00) and 12.345 sum to 42.345,
                // which rounds to 42.34.
                decimal valor = Math.Round(grupoProduto
                    .Sum(x => x.ValorDaParcela == decimal.Zero ? x.ValorLiquidoVenda : x.ValorDaParcela), 2);

                string produtoCodigo = arrayCodigoNome[0]?.Trim().ToUpper();

                var produtoDoContrato = produtosDosContratos.FirstOrDefault(
                    p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contratoDoConsolidador?.Codigo);

                // Same bank and account normalisation as in the chargeback method: leading zeros
                // stripped, and dots removed from the account number.
                var contaBancariaDaEmpresa = grupoProduto.Key.Banco.TrimStart('0') != 0.ToString() ?
                    contasBancariasDaEmpresa.FirstOrDefault(x => x.CodigoDoPais == CodigoPaisBrasil && 
                                                                 x.CodigoDoBanco.TrimStart('0') == grupoProduto.Key.Banco.TrimStart('0') &&
                                                                 x.NumeroDaConta.TrimStart('0').Replace(".", "") == grupoProduto.Key.ContaCorrente.TrimStart('0'))
                    : null;

                // Accounts are looked up with the LiquidacaoCredito type, not an adjustment type.
                // Item1 is the settlement account and Item2 the opposite account.
                var contasDoContratoLancamentoContabilAgrupado = ObterContasDoContratoLancamentoContabilAgrupado(contratoDoConsolidador,
                    TipoDeMovimentoCartaoEnum.LiquidacaoCredito, produtoDoContrato);
                
                // The bank side of every adjustment: the company bank account's ledger account
                // when set, otherwise Item1.
                string contaContabilDebito = !string.IsNullOrEmpty(contaBancariaDaEmpresa?.ContaContabil)
                    ? contaBancariaDaEmpresa.ContaContabil
                    : contasDoContratoLancamentoContabilAgrupado.Item1;

                //verifica se existe lancamento contabil indo para mesma conta, para agrupar
                var linhaAgrupada = linhasDeLancamento.FirstOrDefault(f => f.ContaContabil == contaContabilDebito && f.ValorDebito > decimal.Zero);
                
                // Each case posts the bank side first (folded or new), then the opposite side as a
                // new line, so both lines carry the same value.
                switch (grupoProduto.Key.TipoDeMovimentoEnum)
                {
                    // Debit adjustments and rent charges reduce the bank side and debit the
                    // expense account.
                    case TipoDeMovimentoCartaoEnum.AjusteDebito:
                    case TipoDeMovimentoCartaoEnum.AjusteAluguel:
                        string contaContabilCredito = contasDoContratoLancamentoContabilAgrupado.Item2;
                        // Replaces the operator and product history built above, so these lines
                        // name only the operator.
                        linhaHistorico = $"{operadoraDescricao} - AJUSTE DEBITO";

                        if (grupoProduto.Key.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.AjusteAluguel)
                        {
                            linhaHistorico = $"{operadoraDescricao} - AJUSTE ALUGUEL";
                            // Rent charges go to the contract's rent account instead of Item2.
                            // With no contract this is null, but the cost-center check below would
                            // throw first.
                            contaContabilCredito = contratoDoConsolidador?.ContaContabilAluguel;
                        }

                        if (linhaAgrupada != null)
                        {
                            // Folding lowers an existing bank debit. For example, 800 minus a 25
                            // adjustment gives 775, balancing the 25 debit line added below.
                            linhaAgrupada.ValorDebito = linhaAgrupada.ValorDebito - valor;
                        }
                        else
                        {
                            // Named as the credit line because it credits the bank-side account
                            // with the full adjustment value.
                            var linhaContabilCredito = new LancamentoContabilLinha
                            {
                                LinhaId = linhaId,
                                ContaContabil = contaContabilDebito,
                                FilialId = matrizId,
                                DataLancamento = lancamentoLcm.DataLancamento,
                                Historico = linhaHistorico.MaxLength(50),
                                ValorDebito = decimal.Zero,
                                ValorCredito = valor
                            };

                            // When the contract enables cost centers for adjustments, all five
                            // cost-center fields are copied onto the line.
                            if (contratoDoConsolidador.HabilitaCentroDeCustosParaAjustes)
                            {
                                linhaContabilCredito.CentroDeCusto = contratoDoConsolidador.CentroDeCustosAjustes;
                                linhaContabilCredito.CentroDeCusto2 = contratoDoConsolidador.CentroDeCustosAjustes2;
                                linhaContabilCredito.CentroDeCusto3 = contratoDoConsolidador.CentroDeCustosAjustes3;
                                linhaContabilCredito.CentroDeCusto4 = contratoDoConsolidador.CentroDeCustosAjustes4;
                                linhaContabilCredito.CentroDeCusto5 = contratoDoConsolidador.CentroDeCustosAjustes5;
                            }

                            linhasDeLancamento.Add(linhaContabilCredito);

                            // Only incremented when a line was added. After folding, the opposite
                            // line reuses the id computed from the list count.
                            linhaId++;
                        }

                        // Debits the expense account (Item2 or the rent account) for the full
                        // value.
                        var linhaContabilDebito = new LancamentoContabilLinha
                        {
                            LinhaId = linhaId,
                            ContaContabil = contaContabilCredito,
                            FilialId = matrizId,
                            DataLancamento = lancamentoLcm.DataLancamento,
                            Historico = linhaHistorico.MaxLength(50),
                            ValorDebito = valor,
                            ValorCredito = decimal.Zero
                        };

                        // The opposite line gets the same cost centers under the same flag.
                        if (contratoDoConsolidador.HabilitaCentroDeCustosParaAjustes)
                        {
                            linhaContabilDebito.CentroDeCusto = contratoDoConsolidador.CentroDeCustosAjustes;
                            linhaContabilDebito.CentroDeCusto2 = contratoDoConsolidador.CentroDeCustosAjustes2;
                            linhaContabilDebito.CentroDeCusto3 = contratoDoConsolidador.CentroDeCustosAjustes3;
                            linhaContabilDebito.CentroDeCusto4 = contratoDoConsolidador.CentroDeCustosAjustes4;
                            linhaContabilDebito.CentroDeCusto5 = contratoDoConsolidador.CentroDeCustosAjustes5;
                        }

                        linhasDeLancamento.Add(linhaContabilDebito);
                        break;
                    // Credit adjustments and rent refunds raise the bank side and credit the
                    // opposite account, mirroring the debit case.
                    case TipoDeMovimentoCartaoEnum.AjusteCredito:
                    case TipoDeMovimentoCartaoEnum.AjusteAluguelCredito:
                        string contaCredito = contasDoContratoLancamentoContabilAgrupado.Item2;
                        linhaHistorico = $"{operadoraDescricao} - AJUSTE CREDITO";

                        if (grupoProduto.Key.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.AjusteAluguelCredito)
                        {
                            // Rent refunds go back to the contract's rent account, and the history
                            // is switched to the refund wording.
                            contaCredito = contratoDoConsolidador?.ContaContabilAluguel;
                            linhaHistorico = $"{operadoraDescricao} - DEVOLUCAO DE ALUGUEL";
                        }
                        
                        if (linhaAgrupada != null)
                        {
                           // Folding raises the existing bank debit. For example, 800 plus a 25
                           // credit adjustment gives 825, balanced by the 25 credit line below.
                           linhaAgrupada.ValorDebito = linhaAgrupada.ValorDebito + valor;
                        }
                        else
                        {
                            // Despite the name, this line debits the bank-side account.
                            var linhaContabilCredito = new LancamentoContabilLinha
                            {
                                LinhaId = linhaId,
                                ContaContabil = contaContabilDebito,
                                FilialId = matrizId,
                                DataLancamento = lancamentoLcm.DataLancamento,
                                Historico = linhaHistorico.MaxLength(50),
                                ValorDebito = valor,
                                ValorCredito = decimal.Zero
                            };
                            
                            // Cost centers follow the same contract flag as in the debit case.
                            if (contratoDoConsolidador.HabilitaCentroDeCustosParaAjustes)
                            {
                                linhaContabilCredito.CentroDeCusto = contratoDoConsolidador.CentroDeCustosAjustes;
                                linhaContabilCredito.CentroDeCusto2 = contratoDoConsolidador.CentroDeCustosAjustes2;
                                linhaContabilCredito.CentroDeCusto3 = contratoDoConsolidador.CentroDeCustosAjustes3;
                                linhaContabilCredito.CentroDeCusto4 = contratoDoConsolidador.CentroDeCustosAjustes4;
                                linhaContabilCredito.CentroDeCusto5 = contratoDoConsolidador.CentroDeCustosAjustes5;
                            }

                            linhasDeLancamento.Add(linhaContabilCredito);

                            // Advanced so the credit line below does not repeat this id.
                            linhaId++;
                        }

                        // Credits Item2, or the rent account for refunds, with the full value.
                        var linhaDeCredito = new LancamentoContabilLinha
                        {
                            LinhaId = linhaId,
                            ContaContabil = contaCredito,
                            FilialId = matrizId,
                            DataLancamento = lancamentoLcm.DataLancamento,
                            Historico = linhaHistorico.MaxLength(50),
                            ValorDebito = decimal.Zero,
                            ValorCredito = valor
                        };
                        
                        // Cost centers copied under the same flag as the bank-side line.
                        if (contratoDoConsolidador.HabilitaCentroDeCustosParaAjustes)
                        {
                            linhaDeCredito.CentroDeCusto = contratoDoConsolidador.CentroDeCustosAjustes;
                            linhaDeCredito.CentroDeCusto2 = contratoDoConsolidador.CentroDeCustosAjustes2;
                            linhaDeCredito.CentroDeCusto3 = contratoDoConsolidador.CentroDeCustosAjustes3;
                            linhaDeCredito.CentroDeCusto4 = contratoDoConsolidador.CentroDeCustosAjustes4;
                            linhaDeCredito.CentroDeCusto5 = contratoDoConsolidador.CentroDeCustosAjustes5;
                        }
                        
                        linhasDeLancamento.Add(linhaDeCredito);
                        break;
                }
            }
        }
    }
}
