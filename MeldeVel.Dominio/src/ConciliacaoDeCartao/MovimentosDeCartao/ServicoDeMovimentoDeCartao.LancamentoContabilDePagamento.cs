/*
 * Selects card movements that may get automatic payment journal entries, then turns them into
 * grouped entries. ValidaGeracaoAutomaticaLancamentoContabilDePagamento keeps movements by
 * contract flag, movement type and non-manual origin; for contracts that use the equipment
 * project, it marks movements as needing a project and fills it from the terminal history.
 * ProcessarGeracaoDeLancamentoContabilDePagamento groups contracts by consolidator and matrix, and
 * movements by debit/credit date. For each date it builds lines through fill methods that share
 * one line list. It saves each entry together with its movements' status update inside one
 * transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using ProdutosDoContrato = MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        public List<MovimentoDeCartao> ValidaGeracaoAutomaticaLancamentoContabilDePagamento(List<MovimentoDeCartao> movimentos, int filialFiltro = 0)
        {
            // Only these movement types can produce an entry; any other type is dropped even when
            // its contract generates entries.
            var listaDeTiposDeMovimento = new List<TipoDeMovimentoCartaoEnum> {
                TipoDeMovimentoCartaoEnum.LiquidacaoCredito,
                TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
                TipoDeMovimentoCartaoEnum.Antecipacao,
                TipoDeMovimentoCartaoEnum.AjusteDebito,
                TipoDeMovimentoCartaoEnum.AjusteCredito,
                TipoDeMovimentoCartaoEnum.Cancelamento,
                TipoDeMovimentoCartaoEnum.CancelamentoParcial,
                TipoDeMovimentoCartaoEnum.AjusteAluguel,
                TipoDeMovimentoCartaoEnum.AjusteAluguelCredito,
                TipoDeMovimentoCartaoEnum.ChargeBack,
                TipoDeMovimentoCartaoEnum.ChargeBackCredito
            };

            // Grouping and taking keys yields the distinct contract codes, so each contract is
            // requested once.
            var contratosCodigos = movimentos.GroupBy(c => c.ContratoCodigo).Select(c => c.Key).ToList();
            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPor(contratosCodigos.ToArray(), false);
            // Only contracts with GerarLcmAgrupadoComprovanteCartao set qualify; movements whose
            // contract is not returned here are dropped too.
            var contratosQueGeraLcm = contratos.Where(x => x.GerarLcmAgrupadoComprovanteCartao).Select(c => c.Codigo).ToList();

            // A movement passes only when its contract qualifies, its type is listed above and its
            // origin is not manual.
            var movimentosQuePodemGerarLcms = movimentos.Where(m =>
                  contratosQueGeraLcm.Contains(m.ContratoCodigo) && listaDeTiposDeMovimento.Contains(m.TipoDeMovimentoEnum)
                  && m.OrigemEnum != TipoDeConciliacao.Manual
            ).ToList();

            // This query is deferred, so it is re-evaluated on every Contains call below.
            var contratosProjetoEquipamento = contratos.Where(c => c.UsarProjetoDoEquipamento).Select(x => x.Codigo);
            // Grouping by terminal serial and transaction date means the terminal history is
            // fetched once per terminal per day instead of once per movement.
            var movimentosGrupoSerie = movimentosQuePodemGerarLcms
                .Where(c => contratosProjetoEquipamento.Contains(c.ContratoCodigo))
                .GroupBy(g => new { g.NumeroSerieTerminal, g.DataDaTransacao })
                .Select(x => x).ToList();
            // Movements of contracts without the equipment project go first; the grouped ones are
            // appended after them in the loop below.
            var movimentosFiltrados = movimentosQuePodemGerarLcms.Where(c => !contratosProjetoEquipamento.Contains(c.ContratoCodigo)).ToList();

            foreach (var grupoSerie in movimentosGrupoSerie)
            {
                // With no serial there is no history to consult, so the movements are still
                // flagged as requiring a project but their Projeto is left unchanged.
                if (string.IsNullOrEmpty(grupoSerie.Key.NumeroSerieTerminal))
                {
                    grupoSerie.ToList().ForEach(m =>
                    {
                        m.ExigeProjeto = true;
                    });
                    movimentosFiltrados.AddRange(grupoSerie);
                }
                else
                {
                    // The same date is passed as start and end, so the lookup covers only the
                    // transaction day.
                    var histTerminal = _servicoDeEquipamentoDeCartao.ObterHistoricoPor(grupoSerie.Key.NumeroSerieTerminal,
                        grupoSerie.Key.DataDaTransacao, grupoSerie.Key.DataDaTransacao);
                    grupoSerie.ToList().ForEach(m =>
                    {
                        m.ExigeProjeto = true;
                        // When no history is found, ExigeProjeto is still set and Projeto keeps
                        // its current value.
                        if (histTerminal != null)
                            m.Projeto = histTerminal.Projeto;
                    });
                    movimentosFiltrados.AddRange(grupoSerie);
                }
            }

            return movimentosFiltrados;
        }

        public void ProcessarGeracaoDeLancamentoContabilDePagamento(List<MovimentoDeCartao> movimentos,
            Action<string> progresso = null)
        {
            var contratosCodigos = movimentos.GroupBy(c => c.ContratoCodigo).Select(c => c.Key).ToList();
            // Distinct Banco values are used as the operator codes for loading the company bank
            // accounts passed to the line builders.
            var operadorasCodigos = movimentos.GroupBy(x => x.Banco).Select(c => c.Key).ToList();
            var contasBancariasDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodasPor(operadorasCodigos);

            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPor(contratosCodigos.ToArray(), false);
            var produtosDoContratos = _servicoDeContratoDeCartaoDeCredito.ObterProdutosPor(contratosCodigos);
            // Contracts sharing both consolidator code and matrix form one group, and each group
            // produces its own entries.
            var matrizConsolidadorSet = contratos
                .GroupBy(g => new { g.ConsolidadorCodigo, g.MatrizId })
                .ToList();

            // All consolidators are loaded once; the lookup by code below yields null when no
            // consolidator has the group's code.
            var consolidadores = _todosConsolidadorDeCartao.ObterTodos();

            foreach (var consolidadorMatriz in matrizConsolidadorSet)
            {
                var consolidador = consolidadores.FirstOrDefault(c => c.Codigo == consolidadorMatriz.Key.ConsolidadorCodigo);

                var contratosDaMatriz = consolidadorMatriz.Select(x => x.Codigo);

                // A movement belongs to the group when its consolidator code matches and its
                // contract is one of the group's contracts; one entry is built per distinct
                // DataDebitoCredito.
                var datas = movimentos.Where(c => c.ConsolidadorCodigo == consolidadorMatriz.Key.ConsolidadorCodigo && contratosDaMatriz.Contains(c.ContratoCodigo)).GroupBy(x => new { x.DataDebitoCredito }).ToList();

                foreach (var data in datas)
                {
                    // Due, posting and reference dates all take the movement's debit/credit date.
                    var lancamentoLcm = new LancamentoContabil
                    {
                        DataVencimento = data.Key.DataDebitoCredito.To<DateTime>(),
                        DataLancamento = data.Key.DataDebitoCredito.To<DateTime>(),
                        DataReferencia = data.Key.DataDebitoCredito.To<DateTime>()
                    };

                    lancamentoLcm.Linhas = ObterLinhasParaLamentoContabilDePagamentoAgrupado(lancamentoLcm,
                        consolidador, consolidadorMatriz.Key.MatrizId, data.ToList(), contratos, produtosDoContratos, contasBancariasDaEmpresa);

                    // A date that yields no lines produces no entry, and its movements keep their
                    // current status and LCM id.
                    if (lancamentoLcm.Linhas.Count <= 0) continue;

                    var mensagem = $"Gerando LCMs de Recebimento do Consolidador [{consolidadorMatriz.Key.ConsolidadorCodigo}] na data [{data.Key.DataDebitoCredito:dd/MM/yyyy}] ";
                    progresso?.Invoke(mensagem);

                    // The insert and the status update share this scope, and Complete is reached
                    // only after both succeed.
                    using (var controle = _controleDeTransacao.Crie())
                    {
                        int codigoLcm = _todosOsLancamentoContabilDoSap.Incluir(lancamentoLcm, null);
                        // Every movement of the date is marked with the new entry code, including
                        // any whose type added no line.
                        var ids = data.Select(x => x.Id).ToList();
                        _todosMovimentoDeCartao.AtualizarStatuELcmId(ids, codigoLcm,
                            StatusDoMovimentoDeCartaoEnum.Processado.To<int>());

                        mensagem = $"Lançamento contábil [{codigoLcm}] de Cartão do Consolidador [{consolidadorMatriz.Key.ConsolidadorCodigo}] na data [{data.Key.DataDebitoCredito:dd/MM/yyyy}], realizado com sucesso!";
                        progresso?.Invoke(mensagem);
                        controle.Complete();
                    }
                }
            }
        }

        /// <summary>
        /// The fill methods run in this order on one shared list, and each derives LinhaId from the
        /// list's current count, so the order sets the line numbering.
        /// </summary>
        private List<LancamentoContabilLinha> ObterLinhasParaLamentoContabilDePagamentoAgrupado(LancamentoContabil lancamentoLcm,
            ConsolidadorDeCartao consolidador, int matrizId, List<MovimentoDeCartao> movimentos, List<ContratoDeCartaoDeCredito> contratos, List<ProdutosDoContrato.ProdutoDoContrato> produtosDosContratos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            var linhasDeLancamento = new List<LancamentoContabilLinha>();

            PreencherLinhasDeLancamentoContabilDeLiquidacao(lancamentoLcm, consolidador, matrizId, movimentos, contratos, linhasDeLancamento, produtosDosContratos, contasBancariasDaEmpresa);
            PreencherLinhasDeLancamentoContabilDeAjusteAntecipacaoSafraPay(lancamentoLcm, consolidador, matrizId, movimentos, contratos, linhasDeLancamento, contasBancariasDaEmpresa);
            PreencherLinhasDeLancamentoContabilDeLiquidacaoAntecipacao(lancamentoLcm, consolidador, matrizId, movimentos, contratos, linhasDeLancamento, produtosDosContratos, contasBancariasDaEmpresa);

            return linhasDeLancamento;
        }

        private void PreencherLinhasDeLancamentoContabilDeLiquidacaoAntecipacao(LancamentoContabil lancamentoLcm,
                                                                 ConsolidadorDeCartao consolidador, int matrizId,
                                                                 List<MovimentoDeCartao> movimentos,
                                                                 List<ContratoDeCartaoDeCredito> contratos,
                                                                 List<LancamentoContabilLinha> linhasDeLancamento,
                                                                 List<ProdutosDoContrato.ProdutoDoContrato> produtosDosContratos,
                                                                 List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa)
        {
            // No anticipation lines are produced when the consolidator code is "009".
            if (consolidador.Codigo == "009") return;


            // Anticipation movements are grouped by operator and product; when Produto is null the
            // Bandeira value is used instead.
            var movimentosAntecipacao = movimentos.Where(x => x.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.Antecipacao)
                .GroupBy(x => new { x.Operadora, Produto = x.Produto ?? x.Bandeira }).ToList();

            if (!movimentosAntecipacao.Any()) return;

            foreach (var movimentoAntecipacao in movimentosAntecipacao)
            {
                // Operadora is expected as "code - description": "123 - ABC" gives code "123" and
                // description "ABC". Without a hyphen, index 1 does not exist and this throws.
                var operadoraCodigoDescricao = movimentoAntecipacao.Key.Operadora.Split('-');
                var operadoraCodigo = operadoraCodigoDescricao[0].Trim();
                var operadoraDescricao = operadoraCodigoDescricao[1].Trim().ToUpper();

                // The contract is searched in the full contract list by consolidator and operator
                // code, and this may be null.
                var contratoDoConsolidador = contratos.FirstOrDefault(x => x.ConsolidadorCodigo == consolidador.Codigo && x.OperadoraCodigo == operadoraCodigo);

                var produtoCodigoDescricao = movimentoAntecipacao.Key.Produto.Split('-');
                // A product with no hyphen uses the whole trimmed text as its description; "456 -
                // XYZ" gives description "XYZ", while "XYZ" alone gives "XYZ".
                var produtoDescricao = produtoCodigoDescricao.Length > 1 ? produtoCodigoDescricao[1].Trim().ToUpper() : produtoCodigoDescricao[0].Trim().ToUpper();


                var historico = operadoraDescricao + " - " + produtoDescricao + " - " + "ANTECIPACAO";
                // Each movement contributes its installment value, or its net sale value when the
                // installment is zero. decimal.Round defaults to banker's rounding, so 10.005
                // becomes 10.00 and 10.015 becomes 10.02.
                var valorDebitoAntecipacao = decimal.Round(movimentoAntecipacao
                    .Sum(x => (x.ValorDaParcela == 0 ? x.ValorLiquidoVenda : x.ValorDaParcela)), 2);


                var produtoCodigo = produtoCodigoDescricao[0].Trim().ToUpper();
                var produtoDoContrato = produtosDosContratos.FirstOrDefault(p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contratoDoConsolidador?.Codigo);
                // The settlement accounts are those of the credit-settlement type: Item1 is
                // debited and Item2 credited with the same amount, so the pair balances.
                var contasDoContrato = ObterContasDoContratoLancamentoContabilAgrupado(contratoDoConsolidador, TipoDeMovimentoCartaoEnum.LiquidacaoCredito, produtoDoContrato);
                // If the list already holds 4 lines, this pair gets ids 5 and 6, and the first
                // contract's fee pair gets 7 and 8.
                var linhaId = linhasDeLancamento.Count + 1;
                var linha = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contasDoContrato.Item1,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico.MaxLength(50),
                    ValorDebito = valorDebitoAntecipacao,
                    ValorCredito = 0
                };

                linhasDeLancamento.Add(linha);

                linhaId++;
                var linha2 = new LancamentoContabilLinha
                {
                    LinhaId = linhaId,
                    ContaContabil = contasDoContrato.Item2,
                    FilialId = matrizId,
                    DataLancamento = lancamentoLcm.DataLancamento,
                    Historico = historico.MaxLength(50),
                    ValorDebito = 0,
                    ValorCredito = valorDebitoAntecipacao
                };
                linhasDeLancamento.Add(linha2);

                // Fees are posted per contract within the operator/product group, each as a
                // balanced debit/credit pair.
                var movimentosPorContrato = movimentoAntecipacao.GroupBy(x => x.ContratoCodigo);
                foreach (var movimentoDoContrato in movimentosPorContrato)
                {
                    linhaId++;
                    var contrato = contratos.FirstOrDefault(x => x.Codigo == movimentoDoContrato.Key);
                    historico = operadoraDescricao + " - " + produtoDescricao.ToUpper() + " - " + "TAXA ANTECIPAÇÃO";
                    // The fee is the sum of TaxaDeAdministracao over the contract's movements in
                    // this group, rounded like the settlement value.
                    var vlrTotalTaxaAdm = decimal.Round((movimentoDoContrato.Sum(x => x.TaxaDeAdministracao)), 2);

                    var produtoDoContrato2 = produtosDosContratos.FirstOrDefault(p => p.Codigo == produtoCodigo && p.CodigoDoContrato == contrato?.Codigo);
                    // Accounts come from the anticipation type. If the movement's contract is not
                    // found, the consolidator's contract is used and the branch falls back to the
                    // matrix.
                    var contasDoContrato2 = ObterContasDoContratoLancamentoContabilAgrupado(contrato ?? contratoDoConsolidador, TipoDeMovimentoCartaoEnum.Antecipacao, produtoDoContrato2);
                    var linha3 = new LancamentoContabilLinha
                    {
                        LinhaId = linhaId,
                        ContaContabil = contasDoContrato2.Item1,
                        FilialId = contrato?.FilialId ?? matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico.MaxLength(50),
                        ValorDebito = vlrTotalTaxaAdm,
                        ValorCredito = 0
                    };
                    linhasDeLancamento.Add(linha3);
                    linhaId++;
                    var linha4 = new LancamentoContabilLinha
                    {
                        LinhaId = linhaId,
                        ContaContabil = contasDoContrato2.Item2,
                        FilialId = contrato?.FilialId ?? matrizId,
                        DataLancamento = lancamentoLcm.DataLancamento,
                        Historico = historico.MaxLength(50),
                        ValorDebito = 0,
                        ValorCredito = vlrTotalTaxaAdm
                    };
                    linhasDeLancamento.Add(linha4);
                }
            }
        }
    }
}
