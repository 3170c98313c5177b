/*
 * Turns a credit card contract's card movements into SAP receivables and then marks the matching
 * SAP card receipts and movements as recognized. ProcessarContasAReceber groups the movements by
 * authorization number or receipt number, depending on the contract's setting. For each group it
 * builds one ContaReceber holding a single ContaReceberCartao line, whose installments split the
 * group's total. IncluirContasReceberEAtualizarMovimentos then saves it inside a transaction,
 * reads back the SAP receipts of the new document, and matches them to movements by identifier and
 * installment. It then updates the receipts, the local receipt copies and the movements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao
        : IServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// Builds one card line from the movements of a single receipt, taking identifiers, dates
        /// and card number from the first movement and amounts from all of them.
        /// </summary>
        private static ContaReceberCartao ObterNovaContaReceberCartao(
            Dominio.ConciliacaoDeCartao.ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao,
            ProdutoDoContrato produtoDoContrato, List<MovimentoDeCartao> moviemntosDoComprovante)
        {
            // First() throws InvalidOperationException on an empty list, so callers must pass at
            // least one movement; this also keeps the later division from ever seeing zero.
            MovimentoDeCartao primeiroMovimentoDoComprovanteOuAutoriazao =
                moviemntosDoComprovante.First();
            // The contract decides which number identifies the receipt; NumeroNsu below always
            // takes the receipt number whatever this choice is.
            string comprovante  = contratoCartao.IdentificarComprovantePorEnum == TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao
                ? primeiroMovimentoDoComprovanteOuAutoriazao.NumeroDaAutorizacao
                : primeiroMovimentoDoComprovanteOuAutoriazao.NumeroDoComprovante;
            

            // With account origin Contrato the contract's IDs are used; with any other origin the
            // product's IDs are used, and the contract's IDs are the fallback when no product is
            // given.
            int cartaoId = contratoCartao.OrigemContaEnum == OrigemContaContabilCartaoEnum.Contrato
                ? contratoCartao.CartaoCreditoId
                : produtoDoContrato?.CartaoCreditoId ?? contratoCartao.CartaoCreditoId;

            int meioId = contratoCartao.OrigemContaEnum == OrigemContaContabilCartaoEnum.Contrato
                ? contratoCartao.MetodoDePagamentoCartaoId
                : produtoDoContrato?.MetodoDePagamentoCartaoId ?? contratoCartao.MetodoDePagamentoCartaoId;

            // A null or MinValue due date is treated as absent, and the transaction date becomes
            // the first installment's due date.
            DateTime? dataPrimeiraParcela =
                primeiroMovimentoDoComprovanteOuAutoriazao.DataDeVencimento == null ||
                primeiroMovimentoDoComprovanteOuAutoriazao.DataDeVencimento == DateTime.MinValue ?
                    primeiroMovimentoDoComprovanteOuAutoriazao.DataDaTransacao :
                    primeiroMovimentoDoComprovanteOuAutoriazao.DataDeVencimento;

            // The receivable amount per movement is its installment value plus its administration
            // fee, summed and rounded to cents.
            var totalSemNsu = moviemntosDoComprovante.Sum(m => m.ValorDaParcela + m.TaxaDeAdministracao);
            totalSemNsu = Math.Round(totalSemNsu, 2);

            // Each movement counts as one installment.
            var quantidadeParcelas = moviemntosDoComprovante.Count;
            // Any rounding remainder goes into the first installment, e.g. a total of 100.00 over
            // 3 movements gives 33.33 per installment and 33.33 + (100.00 - 99.99) = 33.34 for the
            // first.
            var valorParcela = Math.Round(totalSemNsu/quantidadeParcelas, 2);
            var primeiraParcelaValor = valorParcela + (totalSemNsu - (valorParcela* quantidadeParcelas));

            // The card number is trimmed and falls back to Asterisco when null; ValidadeCartao
            // takes the transaction date.
            var centaReceberComprovanteCartao = new ContaReceberCartao
            {
                Comprovante = comprovante,
                CartaoId = cartaoId,
                MeioDePagamentoId = meioId,
                MeioCaptura = TipoRecebimentoCartaoEnum.Regular,
                NumeroDoCartao = primeiroMovimentoDoComprovanteOuAutoriazao.NumeroDoCartao?.Trim() ?? Asterisco,
                DataTransacao = primeiroMovimentoDoComprovanteOuAutoriazao.DataDaTransacao,
                GerarComprovantes = true,
                NumeroNsu = primeiroMovimentoDoComprovanteOuAutoriazao.NumeroDoComprovante,
                Parcelas = quantidadeParcelas.To<int>(),
                ValidadeCartao = primeiroMovimentoDoComprovanteOuAutoriazao.DataDaTransacao,
                ValorRecebido = Math.Round(totalSemNsu, 2),
                VecimentoParcela1 = dataPrimeiraParcela.To<DateTime>(),
                ValorParcela1 = Math.Round(primeiraParcelaValor, 2),
                ValorDemaisParcelas = Math.Round(valorParcela, 2)
            };
            return centaReceberComprovanteCartao;
        }
        /// <summary>
        /// Creates and saves one receivable per receipt group of the contract's movements,
        /// reporting progress after each group through the optional callback.
        /// </summary>
        private void ProcessarContasAReceber(List<MovimentoDeCartao> movimentosDoContrato,
            Dominio.ConciliacaoDeCartao.ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao, TipoAcaoDeComprovanteDeCartaoEnum tipoDeAcao, Action<string> progresso = null)
        {
            // Grows across all groups, so each save call receives the movements of the current
            // group plus those of every earlier group.
            List<MovimentoDeCartao> listMovimentosProcessados = new List<MovimentoDeCartao>();

            // Distinct identifier values in first-seen order; a null identifier forms its own key.
            var gruposMovimentos = contratoCartao.IdentificarComprovantePorEnum ==
                                   TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao
                ? movimentosDoContrato.GroupBy(x => x.NumeroDaAutorizacao).Select(x => x.Key)
                : movimentosDoContrato.GroupBy(x => x.NumeroDoComprovante).Select(x => x.Key);

            foreach (var grupoMovimento in gruposMovimentos)
            {
                // Rescans the full movement list for each key, so the work grows with movements
                // times groups.
                var movimentos = contratoCartao.IdentificarComprovantePorEnum ==
                                 TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao
                    ? movimentosDoContrato.Where(x => x.NumeroDaAutorizacao == grupoMovimento).ToList()
                    : movimentosDoContrato.Where(x => x.NumeroDoComprovante == grupoMovimento).ToList();

                // The first movement of the group supplies document dates, branch, product code
                // and project for the whole receivable.
                var primeiroMovimento = movimentos.FirstOrDefault();
                if (primeiroMovimento == null)
                    continue;

                // The product code is the text before the first '-' in Produto, e.g. "12-Crédito"
                // gives "12"; a null Produto compares as null.
                var produtoDoContrato = contratoCartao.Produtos
                    .FirstOrDefault(x => x.Codigo == primeiroMovimento.Produto?.Split('-')[0]);

                // Same origin rule as the card IDs: a non-Contrato origin prefers the product's
                // compensation account and falls back to the contract's.
                var contaCompensacao = contratoCartao.OrigemContaEnum != OrigemContaContabilCartaoEnum.Contrato
                    ? (produtoDoContrato?.ContaDeCompensacao ?? contratoCartao.ContaContabilCompensacao)
                    : contratoCartao.ContaContabilCompensacao;

                var contaReceber = new ContaReceber
                {
                    DataDocumento = primeiroMovimento.DataDaTransacao,
                    DataLancamento = primeiroMovimento.DataDoProcessamento,
                    FilialCodigo = primeiroMovimento.FilialId, 
                    ContaContabil = contaCompensacao,
                    TipoObjeto = ContaReceberTipoEnum.Conta,
                    Projeto = ObterProjetoEquipamento(contratoCartao, primeiroMovimento)
                };

                // When multiple branches are enabled and the movement carries branch 0, the
                // contract's branch is used, provided it is positive.
                if (contratoCartao.FilialId > 0 && _dadosDetalhesDaEmpresa.MultiplasFiliaisAtivada && primeiroMovimento.FilialId == 0)
                {
                    contaReceber.FilialCodigo = contratoCartao.FilialId;
                }

                listMovimentosProcessados.AddRange(movimentos);

                var comprovante = contratoCartao.IdentificarComprovantePorEnum ==
                                  TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao
                    ? primeiroMovimento.NumeroDaAutorizacao
                    : primeiroMovimento.NumeroDoComprovante;

                // The doubled braces leave literal {0} and {1} slots in the text after
                // interpolation, so a later string.Format can still fill them.
                var mensagemExcessao =
                    $"Erro [{{0}}:{{1}}], Processo: Geração de contas a Receber do comprovante de cartão [{comprovante}], " +
                    $"para o contrato [{contratoCartao.Codigo}] na data [{contaReceber.DataDocumento}]";

                contaReceber.MensagemExcessao = mensagemExcessao;

                // Same card and payment method choice as in ObterNovaContaReceberCartao, repeated
                // inline here.
                var cartaoId = contratoCartao.OrigemContaEnum == OrigemContaContabilCartaoEnum.Contrato
                    ? contratoCartao.CartaoCreditoId
                    : produtoDoContrato?.CartaoCreditoId ?? contratoCartao.CartaoCreditoId;

                var meioId = contratoCartao.OrigemContaEnum == OrigemContaContabilCartaoEnum.Contrato
                    ? contratoCartao.MetodoDePagamentoCartaoId
                    : produtoDoContrato?.MetodoDePagamentoCartaoId ?? contratoCartao.MetodoDePagamentoCartaoId;

                var totalSemNsu = movimentos.Sum(m => m.ValorDaParcela + m.TaxaDeAdministracao);
                totalSemNsu = Math.Round(totalSemNsu, 2);

                // Both totals start from the new object's value, so after this step they equal the
                // rounded group total unless ContaReceber initializes them otherwise.
                contaReceber.ValorTotal += totalSemNsu;
                contaReceber.ValorPago += totalSemNsu;

                DateTime? dataPrimeiraParcela =
                    primeiroMovimento.DataDeVencimento == null ||
                    primeiroMovimento.DataDeVencimento == DateTime.MinValue ?
                        primeiroMovimento.DataDaTransacao : primeiroMovimento.DataDeVencimento;

                // Same installment split as ObterNovaContaReceberCartao, e.g. 100.00 over 3 gives
                // 33.34 first and 33.33 for the rest.
                var quantidadeParcelas = movimentos.Count;
                var valorParcela = Math.Round(totalSemNsu / quantidadeParcelas, 2);
                var primeiraParcelaValor = valorParcela + (totalSemNsu - (valorParcela * quantidadeParcelas));

                // Unlike ObterNovaContaReceberCartao, the card number is copied as is, without
                // trimming or the Asterisco fallback.
                var centaReceberComprovanteCartao = new ContaReceberCartao()
                {
                    Comprovante = comprovante,
                    CartaoId = cartaoId,
                    MeioDePagamentoId = meioId,
                    MeioCaptura = TipoRecebimentoCartaoEnum.Regular,
                    NumeroDoCartao = primeiroMovimento.NumeroDoCartao,
                    DataTransacao = primeiroMovimento.DataDaTransacao,
                    GerarComprovantes = true,
                    NumeroNsu = primeiroMovimento.NumeroDoComprovante,
                    Parcelas = quantidadeParcelas.To<int>(),
                    ValidadeCartao = primeiroMovimento.DataDaTransacao,
                    ValorRecebido = Math.Round(totalSemNsu, 2),
                    VecimentoParcela1 = dataPrimeiraParcela.To<DateTime>(),
                    ValorParcela1 = Math.Round(primeiraParcelaValor, 2),
                    ValorDemaisParcelas = Math.Round(valorParcela, 2)
                };

                contaReceber.CartoesCredito.Add(centaReceberComprovanteCartao);

                // Each group is saved by its own call and transaction, so an exception in a later
                // group stops the loop after earlier groups were already saved.
                IncluirContasReceberEAtualizarMovimentos(contaReceber, contratoCartao, listMovimentosProcessados, tipoDeAcao);

                progresso?.Invoke($"Gerando contas a Receber para o Produto [{primeiroMovimento.Produto}] na Data [{primeiroMovimento.DataDaTransacao:dd/MM/yyyy}] do Contrato [{contratoCartao.NumeroDoContrato}]");
            }
        }

        /// <summary>
        /// Resolves the project: the movement's own project comes first; when
        /// UsarProjetoDoEquipamento is set, the terminal's history is used; otherwise an empty
        /// string is returned.
        /// </summary>
        private string ObterProjetoEquipamento(Dominio.ConciliacaoDeCartao.ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao, MovimentoDeCartao movimentoDeCartao)
        {
            if (!contratoCartao.UsarProjetoDoEquipamento && string.IsNullOrEmpty(movimentoDeCartao.Projeto))
                return string.Empty;

            if (!string.IsNullOrEmpty(movimentoDeCartao.Projeto))
                return movimentoDeCartao.Projeto;

            // The terminal history is looked up with the transaction date as both ends of the
            // range, i.e. the record valid on that day.
            var equipamentoDeCartaoHistorico = _servicoDeEquipamentoDeCartao
                .ObterHistoricoPor(movimentoDeCartao.NumeroSerieTerminal,
                                   movimentoDeCartao.DataDaTransacao,
                                   movimentoDeCartao.DataDaTransacao);

            if (equipamentoDeCartaoHistorico != null)
                return equipamentoDeCartaoHistorico.Projeto;

            // Uses the receipt number in the error text, or the authorization number when the
            // receipt number is null.
            var numeroSerieComprovante = movimentoDeCartao.NumeroDoComprovante ??
                                         movimentoDeCartao.NumeroDaAutorizacao;
            // Throwing here aborts the whole group loop in ProcessarContasAReceber, before that
            // group's receivable is built.
            throw new Exception($"Erro: Não foi encontrado histórico para o equipamento Nr. Série [{movimentoDeCartao.NumeroSerieTerminal}] " +
                                $"na data de transação [{movimentoDeCartao.DataDaTransacao:dd/MM/yyyy}] " +
                                $"para o comprovante [{numeroSerieComprovante}]");
        }

        /// <summary>
        /// Saves the receivable, then reconciles the SAP receipts it produced with the given
        /// movements, all inside one transaction.
        /// </summary>
        private void IncluirContasReceberEAtualizarMovimentos(ContaReceber contaReceber,
            Dominio.ConciliacaoDeCartao.ContratoDeCartao.ContratoDeCartaoDeCredito contratoCartao,
            List<MovimentoDeCartao> movimentosContasReceber, TipoAcaoDeComprovanteDeCartaoEnum tipoDeAcao)
        {
            // Complete is reached only at the end, so an exception in any step below leaves the
            // transaction uncompleted.
            using (var transacao = _controleDeTransacao.Crie())
            {
                _todosOsContasAReceberDoSap.Incluir(contaReceber);

                // DocNumero is read right after inclusion to fetch the SAP receipts tied to the
                // new document, so inclusion must come first.
                var comprovantesDoSap = _todosComprovanteDeCartaoDoSap.ObterPorContasAReceber(contaReceber.DocNumero);
                var idComprovantesDoSap = comprovantesDoSap.Select(x => x.Id).ToList();
                var comprovantes = _todosComprovanteDeCartao.ObterPor(idComprovantesDoSap);

                var movimentosComIntegracaoOk = new List<MovimentoDeCartao>();
                var comprovantesSapReconheciveis = new List<ComprovanteDeCartaoSap>();
                var utilizarNumeroAutorizacao = contratoCartao.IdentificarComprovantePorEnum == TipoDeIdentificadorDeComprovanteEnum.NumeroDaAutorizacao;

                foreach (var comprovante in comprovantesDoSap)
                {
                    // Matches on the contract's identifier and on the installment number with
                    // leading zeros stripped, e.g. movement "03" matches SAP parcel "3"; only the
                    // first matching movement is taken.
                    var movimentoComIntegracaoOk = utilizarNumeroAutorizacao
                        ? movimentosContasReceber.FirstOrDefault(x => x.NumeroDaAutorizacao == comprovante.Comprovante
                                                                      && x.NumeroDaParcela.TrimStart('0') == comprovante.Parcela)
                        : movimentosContasReceber.FirstOrDefault(x => x.NumeroDoComprovante == comprovante.Comprovante
                                                                      && x.NumeroDaParcela.TrimStart('0') == comprovante.Parcela);

                    // SAP receipts with no matching movement are left untouched here, but they are
                    // still passed to AtualizarOuIncluirComprovanteSeNecessario below.
                    if (movimentoComIntegracaoOk == null)
                        continue;

                    // Boolean flags are stored as integers.
                    comprovante.Reconhecido = true.To<int>();

                    // Only the two recognition actions record a movement ID; any other action sets
                    // neither.
                    switch (tipoDeAcao)
                    {
                        case TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerVenda:
                            {
                                comprovante.MovimentoVendaId = movimentoComIntegracaoOk.Id;
                                break;
                            }
                        case TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento:
                            {
                                comprovante.MovimentoPagamentoId = movimentoComIntegracaoOk.Id;
                                break;
                            }
                    }

                    comprovante.DataDoReconhecimento = DateTime.Today;
                    comprovante.NumeroDoDocNsu = movimentoComIntegracaoOk.NumeroDoComprovante;
                    // A null or MinValue due date falls back to the transaction date here.
                    comprovante.DataDeVencimento = (movimentoComIntegracaoOk.DataDeVencimento == null ||
                        movimentoComIntegracaoOk.DataDeVencimento == DateTime.MinValue
                        ? movimentoComIntegracaoOk.DataDaTransacao
                        : movimentoComIntegracaoOk.DataDeVencimento).To<DateTime>();
                    comprovante.ConciliadoManual = false.To<int>();
                    comprovante.Comprovante = comprovante.Comprovante;
                    comprovante.DataDoResumoDeVenda = movimentoComIntegracaoOk.DataDoResumo;
                    comprovante.NumeroDoResumoDeVenda = movimentoComIntegracaoOk.NumeroDoResumo.ToString();
                    comprovante.TipoDeAcaoEnum = tipoDeAcao;

                    comprovantesSapReconheciveis.Add(comprovante);

                    // Links the movement back to the SAP receipt line and document, and marks it
                    // processed and recognized.
                    movimentoComIntegracaoOk.ComprovanteDeCartaoLinhaId = comprovante.Id;
                    movimentoComIntegracaoOk.ComprovanteDeCartaoCodigo = comprovante.DocNumero;
                    movimentoComIntegracaoOk.StatusEnum = StatusDoMovimentoDeCartaoEnum.Processado;
                    movimentoComIntegracaoOk.Reconhecido = true.To<int>();
                    movimentoComIntegracaoOk.CodigoDoParceiro = comprovante.CodigoDoParceiro;
                    movimentoComIntegracaoOk.NomeDoParceiro = comprovante.NomeDoParceiro;

                    movimentosComIntegracaoOk.Add(movimentoComIntegracaoOk);
                }

                // Payment conciliation runs on the matched movements before they are saved, still
                // inside the same transaction.
                if (tipoDeAcao == TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento)
                    ProcessarConciliacaoDePagamento(movimentosComIntegracaoOk, false);

                AtualizarOuIncluirComprovanteSeNecessario(comprovantesDoSap, comprovantes, tipoDeAcao);

                // Only the matched movements are updated; unmatched ones keep their previous
                // state.
                _todosMovimentoDeCartao.Atualizar(movimentosComIntegracaoOk);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Mirrors SAP receipts into local receipts, updating those whose ComprovanteId already
        /// exists and inserting the rest; payment recognition skips this step.
        /// </summary>
        private void AtualizarOuIncluirComprovanteSeNecessario(List<ComprovanteDeCartaoSap> comprovantesDoSap,
            List<ComprovanteDeCartao> comprovantes, TipoAcaoDeComprovanteDeCartaoEnum tipoDeAcao = TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma)
        {
            if (tipoDeAcao == TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento)
                return;

            var comprovantesSapConvertidos = ConverterParaComprovanteDeCartao(comprovantesDoSap, comprovantes);

            // ComprovanteId is the key that decides between update and insert.
            var idsComprovantesDoBanco = comprovantes.Select(x => x.ComprovanteId).ToList();

            var comprovantesParaIncluir = comprovantesSapConvertidos
                .Where(x => !idsComprovantesDoBanco.Contains(x.ComprovanteId)).ToArray();

            var comprovantesParaAtualizar = comprovantesSapConvertidos
                .Where(x => idsComprovantesDoBanco.Contains(x.ComprovanteId)).ToArray();

            // Updates run before inserts; both arrays may be empty.
            _todosComprovanteDeCartao.Atualizar(comprovantesParaAtualizar);
            _todosComprovanteDeCartao.Incluir(comprovantesParaIncluir);
        }

        /// <summary>
        /// Public entry for payment recognition; it passes ReconhecerPagamento to
        /// ProcessarGeracaoDeContasReceber together with the optional progress callback.
        /// </summary>
        public void ProcessarGeracaoDeContasReceberDePagamento(List<MovimentoDeCartao> movimentos,
            Action<string> progresso = null)
        {
            ProcessarGeracaoDeContasReceber(movimentos, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerPagamento, progresso);
        }
    }
}
