/*
 * Selects which card movements may have receivables generated automatically, and turns the
 * selected movements into grouped receivable documents for each contract. The two validation
 * methods load the contracts of the incoming movements. They keep movements whose contract has
 * GerarComprovanteCartao and whose type and AgrupadorNaBaixa are in fixed lists, then drop the
 * ones that automatic reconciliation returns. For contracts with UsarProjetoDoEquipamento, they
 * flag the rest as needing a project and fill it from the terminal history. Generation groups
 * movements by contract and sends each group to the grouped or per-movement routine, depending on
 * the contract's ContasReceberAgrupado flag.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        #region Validar Geração automática de contas

        /// <summary>
        /// The returned list holds the movements that survive filtering and are not reconciled.
        /// Movements of contracts without UsarProjetoDoEquipamento come first, unchanged. Movements
        /// of equipment-project contracts follow, one terminal/date group at a time, with
        /// ExigeProjeto set. filialFiltro is only passed on to ValidaConciliacaoAutomaticaDeVenda.
        /// </summary>
        public List<MovimentoDeCartao> ValidaGeracaoAutomaticaContasReceberDeVenda(List<MovimentoDeCartao> movimentos, int filialFiltro = 0)
        {
            // The sale path accepts sales, settlements, rescheduling, cancellations and
            // chargebacks. The payment path below leaves out sales and rescheduling and adds
            // CancelamentoParcial.
            List<TipoDeMovimentoCartaoEnum> listaDeTiposDeMovimento = new List<TipoDeMovimentoCartaoEnum>()
            {
                TipoDeMovimentoCartaoEnum.VendaCredito,
                TipoDeMovimentoCartaoEnum.VendaDebito,
                TipoDeMovimentoCartaoEnum.LiquidacaoCredito,
                TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
                TipoDeMovimentoCartaoEnum.Reagendamento,
                TipoDeMovimentoCartaoEnum.Cancelamento,
                TipoDeMovimentoCartaoEnum.ChargeBack,
                TipoDeMovimentoCartaoEnum.ChargeBackCredito,
            };

            // Only movements grouped at settlement by NSU or by NumeroDoComprovante qualify; any
            // other grouping is dropped.
            List<TipoAgrupadorNaBaixaEnum> listaDeAgrupamentoNaBaixa = new List<TipoAgrupadorNaBaixaEnum>()
            {
                TipoAgrupadorNaBaixaEnum.NSU,
                TipoAgrupadorNaBaixaEnum.NumeroDoComprovante
            };

            // Distinct contract codes, so each contract is fetched once in a single ObterPor call.
            var movimentosPeloContrato = movimentos.GroupBy(c => c.ContratoCodigo).Select(c => c.Key).ToList();

            var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPor(movimentosPeloContrato.ToArray(), false);

            // A movement whose contract is missing from the ObterPor result is excluded as well,
            // since its code is never in this list.
            var contratosQueGeraCr = contratoCartao
                .Where(x => x.GerarComprovanteCartao)
                .Select(c => c.Codigo)
                .ToList();

            // All three conditions must hold. For example, a VendaCredito grouped by NSU on a
            // receipt-generating contract passes, but the same movement grouped any other way does
            // not.
            var movimentosAgrupados = movimentos
                .Where(m => contratosQueGeraCr.Contains(m.ContratoCodigo) &&
                            listaDeTiposDeMovimento.Contains(m.TipoDeMovimentoEnum) &&
                            listaDeAgrupamentoNaBaixa.Contains(m.AgrupadorNaBaixa))
                .ToList();

            List<MovimentoDeCartao> movimentosConciliacao = ValidaConciliacaoAutomaticaDeVenda(movimentosAgrupados, filialFiltro);
            // Matching is by Id, so every movement sharing an Id with a reconciled one is removed.
            List<MovimentoDeCartao> movimentosSemConciliacao = movimentosAgrupados.Where(x => !movimentosConciliacao.Select(m => m.Id).Contains(x.Id)).ToList();

            // This is a deferred query over contratoCartao; it is evaluated again at each Contains
            // call below.
            var contratosProjetoEquipamento = contratoCartao.Where(c => c.UsarProjetoDoEquipamento)
                                                            .Select(x => x.Codigo);

            // Grouping by terminal serial and transaction date means one history lookup per pair.
            // For example, three movements from the same terminal on the same day trigger a single
            // lookup.
            var grupo = movimentosSemConciliacao
                .Where(c => contratosProjetoEquipamento.Contains(c.ContratoCodigo))
                .GroupBy(g => new { g.NumeroSerieTerminal, g.DataDaTransacao }).Select(x => x).ToList();

            // Movements of contracts that do not use the equipment's project are returned as they
            // are, without ExigeProjeto being set.
            var novaListaSemEquip = movimentosSemConciliacao.Where(c => !contratosProjetoEquipamento.Contains(c.ContratoCodigo)).ToList();

            foreach (var g in grupo)
            {
                // With no terminal serial there is nothing to look up, so the movements are
                // flagged but keep their current Projeto.
                if (string.IsNullOrEmpty(g.Key.NumeroSerieTerminal))
                {
                    g.ToList().ForEach(m => m.ExigeProjeto = true);
                    novaListaSemEquip.AddRange(g);
                }
                else
                {
                    // The transaction date is used as both start and end of the range, so the
                    // history must cover that day.
                    var histTerminal = _servicoDeEquipamentoDeCartao.ObterHistoricoPor(g.Key.NumeroSerieTerminal, g.Key.DataDaTransacao, g.Key.DataDaTransacao);
                    g.ToList().ForEach(m =>
                    {
                        m.ExigeProjeto = true;
                        // When no history is found, only the flag is set and Projeto is left
                        // unchanged.
                        if (histTerminal != null)
                            m.Projeto = histTerminal.Projeto;
                    });
                    novaListaSemEquip.AddRange(g);
                }
            }
            return novaListaSemEquip;
        }

        /// <summary>
        /// Follows the same steps as the sale variant but uses the payment movement types and
        /// ValidaConciliacaoAutomaticaDePagamento, so the two methods must be kept in step when one
        /// is changed.
        /// </summary>
        public List<MovimentoDeCartao> ValidaGeracaoAutomaticaContasReceberDePagamento(List<MovimentoDeCartao> movimentos, int filialFiltro = 0)
        {
            // Unlike the sale list, this one leaves out VendaCredito, VendaDebito and
            // Reagendamento, and adds CancelamentoParcial.
            List<TipoDeMovimentoCartaoEnum> listaDeTiposDeMovimento = new List<TipoDeMovimentoCartaoEnum>()
            {
                TipoDeMovimentoCartaoEnum.LiquidacaoCredito,
                TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
                TipoDeMovimentoCartaoEnum.Cancelamento,
                TipoDeMovimentoCartaoEnum.ChargeBack,
                TipoDeMovimentoCartaoEnum.ChargeBackCredito,
                TipoDeMovimentoCartaoEnum.CancelamentoParcial
            };

            List<TipoAgrupadorNaBaixaEnum> listaDeAgrupamentoNaBaixa = new List<TipoAgrupadorNaBaixaEnum>()
            {
                TipoAgrupadorNaBaixaEnum.NSU,
                TipoAgrupadorNaBaixaEnum.NumeroDoComprovante
            };

            var movimentosPeloContrato = movimentos.GroupBy(c => c.ContratoCodigo).Select(c => c.Key).ToList();

            var contratoCartao = _servicoDeContratoDeCartaoDeCredito.ObterPor(movimentosPeloContrato.ToArray(), false);

            var contratosQueGeraCr = contratoCartao
                .Where(x => x.GerarComprovanteCartao)
                .Select(c => c.Codigo)
                .ToList();

            var movimentosAgrupados = movimentos
                .Where(m => contratosQueGeraCr.Contains(m.ContratoCodigo) &&
                            listaDeTiposDeMovimento.Contains(m.TipoDeMovimentoEnum) &&
                            listaDeAgrupamentoNaBaixa.Contains(m.AgrupadorNaBaixa))
                .ToList();

            // Reconciliation runs on the already filtered list, so only movements that passed the
            // filters can be removed here.
            List<MovimentoDeCartao> movimentosConciliacao = ValidaConciliacaoAutomaticaDePagamento(movimentosAgrupados, filialFiltro);
            List<MovimentoDeCartao> movimentosSemConciliacao = movimentosAgrupados.Where(x => !movimentosConciliacao.Select(m => m.Id).Contains(x.Id)).ToList();

            var contratosProjetoEquipamento = contratoCartao.Where(c => c.UsarProjetoDoEquipamento)
                                                            .Select(x => x.Codigo);

            var grupo = movimentosSemConciliacao
                .Where(c => contratosProjetoEquipamento.Contains(c.ContratoCodigo))
                .GroupBy(g => new { g.NumeroSerieTerminal, g.DataDaTransacao }).Select(x => x).ToList();

            // Equipment-project groups are appended after these in the loop below, as in the sale
            // path.
            List<MovimentoDeCartao> novaListaSemEquip = movimentosSemConciliacao.Where(c => !contratosProjetoEquipamento.Contains(c.ContratoCodigo)).ToList();

            foreach (var g in grupo)
            {
                if (string.IsNullOrEmpty(g.Key.NumeroSerieTerminal))
                {
                    g.ToList().ForEach(m => m.ExigeProjeto = true);
                    novaListaSemEquip.AddRange(g);
                }
                else
                {
                    var histTerminal = _servicoDeEquipamentoDeCartao.ObterHistoricoPor(g.Key.NumeroSerieTerminal, g.Key.DataDaTransacao, g.Key.DataDaTransacao);
                    g.ToList().ForEach(m =>
                    {
                        m.ExigeProjeto = true;
                        if (histTerminal != null)
                            m.Projeto = histTerminal.Projeto;
                    });
                    novaListaSemEquip.AddRange(g);
                }
            }
            return novaListaSemEquip;
        }

        #endregion Validar Geração automática de contas

        #region Conta Receber

        /// <summary>
        /// Processar a inclusão de Contas a Receber de Comprovante de Vendas.
        /// </summary>
        /// <param name="movimentos"></param>
        /// <param name="progresso"></param>
        public void ProcessarGeracaoDeContasReceberDeVenda(List<MovimentoDeCartao> movimentos, Action<string> progresso = null)
        {
            // Sale receivables always use the ReconhecerVenda action.
            ProcessarGeracaoDeContasReceber(movimentos, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerVenda, progresso);
        }

        /// <summary>
        /// Processar a inclusão de Contas a Receber de Comprovante de Vendas.
        /// </summary>
        /// <param name="movimentos"></param>
        /// <param name="progresso"></param>
        private void ProcessarGeracaoDeContasReceber(
            List<MovimentoDeCartao> movimentos,
            TipoAcaoDeComprovanteDeCartaoEnum tipoAcao,
            Action<string> progresso)
        {
            // Grouping by contract lets each contract be loaded once, with its lines, before its
            // movements are processed.
            var movimentosPeloContrato = movimentos
                .GroupBy(m => m.ContratoCodigo);

            foreach (var movmentoDoContrato in movimentosPeloContrato)
            {
                var contratoCartao = _servicoDeContratoDeCartaoDeCredito
                    .ObterPorComLinhas(movmentoDoContrato.Key);

                // The contract's ContasReceberAgrupado flag decides whether its movements are
                // merged into per-day documents or passed to ProcessarContasAReceber.
                if (contratoCartao.ContasReceberAgrupado)
                {
                    ProcessarContasAReceberAgrupado(
                        movmentoDoContrato.ToList(),
                        contratoCartao,
                        tipoAcao,
                        progresso
                    );
                }
                else
                    ProcessarContasAReceber(
                        movmentoDoContrato.ToList(),
                        contratoCartao,
                        tipoAcao,
                        progresso
                    );
            }
        }

        /// <summary>
        /// Processar a inclusão de Contas a Receber de Comprovante de Vendas Agrupado.
        /// </summary>
        /// <param name="movimentosDoContrato"></param>
        private void ProcessarContasAReceberAgrupado(
            List<MovimentoDeCartao> movimentosDoContrato,
            ContratoDeCartaoDeCredito contratoCartao,
            TipoAcaoDeComprovanteDeCartaoEnum tipoDeAcao,
            Action<string> progresso = null)
        {
            // Each distinct combination of date, product, branch and project becomes its own base
            // receivable.
            var movimentosAgrupados = movimentosDoContrato
                .GroupBy(movimento => new
                {
                    movimento.DataDaTransacao,
                    movimento.Produto,
                    movimento.FilialId,
                    movimento.Projeto
                });

            //Observações:
            //1. No agrupamento não importa o parcelamento apenas data do Movimento
            foreach (var grupoProduto in movimentosAgrupados)
            {
                // The product code is the text before the first '-', trimmed; for example "12 -
                // Visa" gives "12". produtoDoContrato is null when no product of the contract
                // matches.
                var produtoDoContrato = contratoCartao.Produtos.FirstOrDefault(x => x.Codigo == grupoProduto.Key.Produto.Split('-')[0].Trim());

                // When the account origin is not Contrato, the product's compensation account is
                // used, falling back to the contract's when the product or its account is null.
                // When the origin is Contrato, the contract account is always used.
                var contaCompensacao = contratoCartao.OrigemContaEnum != OrigemContaContabilCartaoEnum.Contrato
                    ? produtoDoContrato?.ContaDeCompensacao ?? contratoCartao.ContaContabilCompensacao
                    : contratoCartao.ContaContabilCompensacao;

                // All movements in the group share the key's date, product, branch and project, so
                // the first one is passed to ObterProjetoEquipamento for the group.
                var primeiroItem = grupoProduto.First();

                var entidadeBase = new ContaReceber()
                {
                    DataDocumento = grupoProduto.Key.DataDaTransacao,
                    DataLancamento = grupoProduto.Key.DataDaTransacao,
                    FilialCodigo = grupoProduto.Key.FilialId,
                    ContaContabil = contaCompensacao,
                    TipoObjeto = ContaReceberTipoEnum.Conta,
                    Projeto = ObterProjetoEquipamento(contratoCartao, primeiroItem)
                };

                // The doubled braces survive formatting as {0} and {1}, leaving two placeholders
                // in the message. For example, contract 5 gives "Erro [{0}:{1}], ... contrato [5]
                // ...".
                entidadeBase.MensagemExcessao = string.Format("Erro [{{0}}:{{1}}], " +
                    "Processo: Geração de contas a Receber Agrupado de comprovante de cartão, " +
                    "para o contrato [{0}], " +
                    "produto [{1}] " +
                    "na data [{2}]",
                    contratoCartao.Codigo,
                    grupoProduto.Key.Produto,
                    entidadeBase.DataDocumento
                );
                // A movement branch of 0 falls back to the contract's branch, but only when that
                // branch is positive.
                if (entidadeBase.FilialCodigo == 0 && contratoCartao.FilialId > 0)
                {
                    entidadeBase.FilialCodigo = contratoCartao.FilialId;
                }

                var indexProduto = 0; //Para saber o index do agrupamento de produto

                //Quebra Primeiro pelo Comprovante Nr
                var agrupamentoPorComprovante = grupoProduto
                    .GroupBy(x => new
                    {
                        x.NumeroDoComprovante,
                        x.NumeroDaAutorizacao
                    }).ToList();

                // Comprovante groups are issued in pages of TamanhoPaginacao. For example, 250
                // groups with a page size of 100 give pages of 100, 100 and 50, and three
                // inclusions. The same entidadeBase is reused, so CartoesCredito and both totals
                // are overwritten on each page while the header fields carry over.
                while (indexProduto < agrupamentoPorComprovante.Count())
                {
                    var listagrupoProdutoParcela = agrupamentoPorComprovante
                        .Skip(indexProduto)
                        .Take(TamanhoPaginacao)
                        .ToList();
                    // Advancing by the actual page size lets the last, shorter page end the loop.
                    indexProduto += listagrupoProdutoParcela.Count;

                    // One card entry is built per comprovante/authorization pair, from that pair's
                    // movements.
                    entidadeBase.CartoesCredito = listagrupoProdutoParcela.Select(x => ObterNovaContaReceberCartao(
                        contratoCartao,
                        produtoDoContrato,
                        x.ToList()
                    )).ToList();

                    // The document total is the sum of the entries' ValorRecebido, and it is
                    // recorded as fully paid.
                    entidadeBase.ValorTotal = entidadeBase.CartoesCredito.Sum(x => x.ValorRecebido);
                    entidadeBase.ValorPago = entidadeBase.ValorTotal;

                    progresso?.Invoke("Gerando contas a receber para o produto [" + grupoProduto.Key.Produto + "] " +
                        string.Format("na Data [{0:dd/MM/yyyy}] ", grupoProduto.Key.DataDaTransacao) +
                        string.Format("do Contrato [{0} - {1}][{2}]",
                        contratoCartao.Codigo,
                        contratoCartao.Descricao,
                        contratoCartao.NumeroDoContrato));

                    // Flattened so that only the movements of this page are passed for update
                    // together with its document.
                    var movsDoProduto = listagrupoProdutoParcela.SelectMany(x => x).ToList();

                    IncluirContasReceberEAtualizarMovimentos(
                        entidadeBase,
                        contratoCartao,
                        movsDoProduto,
                        tipoDeAcao
                    );

                    // Reports the DocNumero found on entidadeBase after the inclusion call for
                    // this page.
                    progresso?.Invoke($"Contas a Receber gerado [{entidadeBase.DocNumero}] com sucesso!");
                }
            }
        }
        #endregion Conta Receber

    }
}
