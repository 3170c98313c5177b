/*
 * Reconciles bank-statement lines that need a new payable (debits) or a new receivable (credits).
 * Each method reloads the lines and keeps the unreconciled candidates. It fetches their statement
 * entries in one query, then handles each line in its own transaction: create the payable or
 * receivable, read back its transaction id, and reconcile the statement entry with it. Progress
 * goes to the optional callback and the service log, either per line or every `limite` lines.
 * Failed lines are stored as copies carrying the error text and written together in one final
 * transaction.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Creates one payable per eligible debit line and links the matching statement entry to
        /// its transaction; a failure rolls back only that line.
        /// </summary>
        private void GerarContasAPagarPorConta(List<ExtratoConfiguracaoCategoria> configuracaoCategorias,
            ExtratoProcessamento extratoProcessamento,
            Action<int, int, string> barraProgresso)
        {
            // Collects copies of failed lines, written in one batch after the loop so the error
            // state outlives each line's rollback.
            var erroConciliacaoBancaria = new List<ExtratoProcessamentoLinha>();

            // Replaces the in-memory lines with the stored ones, so the filter below sees
            // Conciliado and ConciliacaoId as last persisted.
            extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);

            // Keeps debit lines flagged GerarContasAPagar that are neither marked reconciled nor
            // carry a positive ConciliacaoId, so a rerun skips lines already done.
            var linhasSendoProcessadas = extratoProcessamento.Linhas.Where(x =>
                x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.GerarContasAPagar &&
                x.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Debito && !x.Conciliado &&
                x.ConciliacaoId <= 0).ToList();

            // With no candidates the method returns before any statement query or progress report.
            if (!linhasSendoProcessadas.Any()) return;

            var contas = linhasSendoProcessadas.Select(x => x.ContaContabil).ToList();
            // Accounts and codes are sent as two separate lists; the per-line lookup below still
            // matches Sequencia and ContaCodigo together as a pair.
            var codigos = linhasSendoProcessadas.Select(x => x.CodigoDoExtratoNoSap).ToList();

            // One query serves every line instead of one query per line.
            var extratos = _todosOsSboExtratoBancario.ObterPor(codigos, contas);

            var posicao = 0;
            var qtd = linhasSendoProcessadas.Count;

            var mensagem = $"Reconciliando os extratos com liquidação gerar contas a pagar do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(posicao, qtd, mensagem);

            // When there are more lines than limite, only every limite-th position is reported;
            // for example, qtd 250 with limite 100 reports at 100 and 200 but not at 250.
            // Otherwise each line is reported with its account, amount and history.
            var limite = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var linha in linhasSendoProcessadas)
            {
                // Incremented first, so reported positions run from 1 to qtd.
                posicao++;

                if (qtd > limite)
                {
                    if (posicao % limite == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(posicao, qtd, mensagem.FormatarMensagemProgresso(posicao, qtd));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(posicao, qtd, true));
                    }
                }
                else
                {                    
                    mensagem = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}]";
                    barraProgresso?.Invoke(posicao, qtd, mensagem);

                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(posicao, qtd, true));
                }

                // Lines with no statement entry for their code and account are skipped silently.
                // They are not marked or added to the error list, so they stay eligible on the
                // next run.
                var extratoSap = extratos?.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);

                if (extratoSap == null) continue;

                using (var controle = _controleDeTransacao.Crie())
                {
                    try
                    {
                        // A positive ConciliacaoCodigo means the entry is already reconciled; the
                        // line then just records that code, and no payable is created.
                        var codigoConciliacao = extratoSap.ConciliacaoCodigo;

                        if (codigoConciliacao <= 0)
                        {
                            // The category code is the text before the first hyphen with spaces
                            // removed, e.g. "12 - Tarifas" gives "12". A null Categoria throws
                            // here and is caught below as this line's error.
                            var categoriacodigo = linha.Categoria.Split('-')[0].NoSpaces();
                            var configuracaoCategoria = configuracaoCategorias.FirstOrDefault(x => x.CategoriaCodigo == categoriacodigo);

                            // The line's own counterpart account is the starting value.
                            var contaContabilDaCategoria = linha.ContaContabilContraPartida;
                            if (configuracaoCategoria != null)
                            {
                                var subContaContabil = ObterContaContasDaCategoria(linha, configuracaoCategoria);

                                // Precedence so far: sub-account from ObterContaContasDaCategoria,
                                // else the category's account; history rules below can still
                                // override it.
                                contaContabilDaCategoria = subContaContabil?.ContaContabil ?? configuracaoCategoria.ContaContabil;

                                // Every rule whose text, uppercased without accents or symbols,
                                // appears in the line's history overwrites the account. ForEach
                                // does not stop at a match, so the last matching rule in list
                                // order wins. For example, with rules "TARIFA" and "TARIFA DOC",
                                // the history "Tarifa DOC 9" takes the second rule's account.
                                configuracaoCategoria.HistoricoContaContabil.ForEach(h =>
                                {
                                    if (!linha.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()
                                        .Contains(h.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()))
                                        return;
                                    contaContabilDaCategoria = h.ContaContabil;
                                });

                                // The derived account is used only when the line has none. An
                                // account already on the line outranks all category rules, and the
                                // computed value is then discarded.
                                if (string.IsNullOrEmpty(linha.ContaContabilContraPartida)) linha.ContaContabilContraPartida = contaContabilDaCategoria;
                            }

                            // Also reached when no category configuration matches and the line has
                            // no counterpart; the exception becomes the line's error text in the
                            // catch below.
                            if (string.IsNullOrEmpty(linha.ContaContabilContraPartida))
                            {
                                throw new Exception($"Faltando conta contra-partida, Processo: Adição de Contas a Pagar, Conta contábil[{linha.ContaContabil}]," +
                                    $@"Data[{linha.DataContabil}], Histórico[{linha.Historico}], Valor do Lançamento[{linha.ValorLancamento}]");
                            }

                            // All three dates come from DataLancamento; the statement account is
                            // the cash side and the counterpart is the booked account.
                            var contaPagar = new ContaPagar
                            {
                                DataDeLancamento = linha.DataLancamento,
                                DataDeVencimento = linha.DataLancamento,
                                DataDoDocumento = linha.DataLancamento,
                                ContaContabilDinheiro = linha.ContaContabil,
                                ContaContabil = linha.ContaContabilContraPartida ?? linha.ContaContabil,
                                CodigoDaFilial = linha.CodigoDaFilial,
                                Projeto = linha.Projeto,
                                CentroDeCusto = linha.Dimensao1,
                                CentroDeCusto2 = linha.Dimensao2,
                                CentroDeCusto3 = linha.Dimensao3,
                                CentroDeCusto4 = linha.Dimensao4,
                                CentroDeCusto5 = linha.Dimensao5,
                                ObervacoesDoDiario = linha.Historico,
                                TipoDeObjeto = ContaPagarTipoEnum.ContaPagarConta,
                                ValorPagamentoDinheiro = linha.ValorLancamento    
                            };

                            // NumeroInterno is read after Incluir and stored on the line, so the
                            // catch block can cancel this payable if a later step fails.
                            _todosOsContaPagarDoSap.Incluir(contaPagar);

                            var codigoContaAPagar = contaPagar.NumeroInterno;
                            linha.CodigoContaAPagar = codigoContaAPagar;

                            // Rereads the saved payable to get its TransacaoId, the transaction
                            // that the reconciliation ties to the statement entry.
                            var contadorSalvo = _todosOsContaPagarDoSap.ObterPor(codigoContaAPagar);

                            linha.TransacaoId = contadorSalvo.TransacaoId;

                            // The returned code replaces the entry's non-positive one and is
                            // stored on the line below.
                            codigoConciliacao = ReconciliarComTransacaoId(extratoSap, linha.TransacaoId, linha);
                        }

                        // Success clears any error text from an earlier run and marks the line
                        // reconciled.
                        linha.ConciliacaoId = codigoConciliacao;
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        linha.Conciliado = true;

                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        // Commits the line update; without Complete the scope does not commit it.
                        controle.Complete();
                    }
                    catch (Exception ex)
                    {
                        controle.RollBack();
                        
                        // After the rollback, a payable that already received a number is
                        // cancelled explicitly through the repository.
                        if (linha.CodigoContaAPagar > 0)
                        {
                            _todosOsContaPagarDoSap.Cancelar(new ContaPagar { NumeroInterno = linha.CodigoContaAPagar });
                        }
                        var mensagemErro = ex.Message;
                        // A copy is queued instead of the line itself. It keeps other changes made
                        // in the try, such as an assigned counterpart or TransacaoId, but its
                        // payable number is reset to 0 because that payable was cancelled.
                        var novaLinha = linha.Copy();
                        novaLinha.CodigoContaAPagar = 0;
                        novaLinha.ErroNaConciliacao = true;
                        novaLinha.LogDoErro = mensagemErro;
                        erroConciliacaoBancaria.Add(novaLinha);
                    }
                }
            }

            // Nothing is written when every line succeeded or was skipped.
            if (!erroConciliacaoBancaria.Any()) return;

            using (var controle = _controleDeTransacao.Crie())
            {
                // All error copies are saved in one call inside a separate transaction.
                _todosOsExtratoProcessamentoLinha.Atualizar(erroConciliacaoBancaria.ToArray());
                controle.Complete();
            }
        }

        /// <summary>
        /// Mirrors the payable flow for credit lines and receivables. It differs in logging the
        /// start message, querying journal lines, wrapping the error text with context, and
        /// cancelling by DocNumero.
        /// </summary>
        private void GerarContasAReceberPorConta(List<ExtratoConfiguracaoCategoria> configuracaoCategorias,
            ExtratoProcessamento extratoProcessamento,
            Action<int, int, string> barraProgresso)
        {
            var erroConciliacaoBancaria = new List<ExtratoProcessamentoLinha>();

            // Reloads the stored lines; the payable step may have changed lines of the same file.
            extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);

            // Keeps credit lines flagged GerarContasAReceber that are unreconciled and have no
            // positive ConciliacaoId.
            var linhasSendoProcessadas = extratoProcessamento.Linhas.Where(x =>
                x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.GerarContasAReceber &&
                x.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito && !x.Conciliado &&
                x.ConciliacaoId <= 0).ToList();

            if (!linhasSendoProcessadas.Any()) return;

            var contas = linhasSendoProcessadas.Select(x => x.ContaContabil).ToList();
            var codigos = linhasSendoProcessadas.Select(x => x.CodigoDoExtratoNoSap).ToList();

            // One statement query for all candidate lines, matched per line below by Sequencia and
            // ContaCodigo.
            var extratos = _todosOsSboExtratoBancario.ObterPor(codigos, contas);

            var posicao = 0;
            var qtd = linhasSendoProcessadas.Count;

            var mensagem = $"Reconciliando os extratos com liquidação contas a receber por conta do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(posicao, qtd,mensagem);
            // Unlike the payable flow, the opening message is also written to the service log.
            GerarLogSerivoSeNecessario(mensagem);

            var limite = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var linha in linhasSendoProcessadas)
            {
                posicao++;

                // Same progress rule as for payables: batched every limite positions when qtd
                // exceeds limite, otherwise per line.
                if (qtd > limite)
                {
                    if (posicao % limite == 0) 
                    {
                        mensagem = "Extrados Reconciliados {0} de {1}";
                        barraProgresso?.Invoke(posicao, qtd, mensagem.FormatarMensagemProgresso(posicao, qtd));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(posicao, qtd, true));
                    }
                }
                else
                {
                    mensagem = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}]";
                    barraProgresso?.Invoke(posicao, qtd, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(posicao, qtd, true));
                }

                var extrato = extratos?.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);

                // Unmatched lines are left untouched and remain candidates for a later run.
                if (extrato == null) continue;

                using (var controle = _controleDeTransacao.Crie())
                {
                    try
                    {
                        // An entry with a positive code is already reconciled, so only the line is
                        // updated.
                        var codigoConciliacao = extrato.ConciliacaoCodigo;

                        if (codigoConciliacao <= 0)
                        {
                            // Category code is the text before the first hyphen, spaces removed.
                            var categoriacodigo = linha.Categoria.Split('-')[0].NoSpaces();
                            var configuracaoCategoria = configuracaoCategorias.FirstOrDefault(x => x.CategoriaCodigo == categoriacodigo);
                            var contaContabilDaCategoria = linha.ContaContabilContraPartida;

                            if (configuracaoCategoria != null)
                            {
                                var subContaContabil = ObterContaContasDaCategoria(linha, configuracaoCategoria);

                                contaContabilDaCategoria = subContaContabil?.ContaContabil ?? configuracaoCategoria.ContaContabil;

                                // The last matching history rule in list order sets the account.
                                configuracaoCategoria.HistoricoContaContabil.ForEach(h =>
                                {
                                    if (!linha.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()
                                        .Contains(h.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()))
                                        return;
                                    contaContabilDaCategoria = h.ContaContabil;
                                });

                                // An account already on the line wins over the category-derived
                                // one.
                                if (string.IsNullOrEmpty(linha.ContaContabilContraPartida)) linha.ContaContabilContraPartida = contaContabilDaCategoria;
                            }

                            if (string.IsNullOrEmpty(linha.ContaContabilContraPartida))
                            {
                                throw new Exception($"Faltando conta contra-partida, Processo: Adição de Contas a Receber, Conta contábil[{linha.ContaContabil}]," +
                                    $@"Data[{linha.DataContabil}], Histórico[{linha.Historico}], Valor do Lançamento[{linha.ValorLancamento}]");
                            }

                            // With the DataENumeroDocumento criterion, journal lines for the
                            // account on DataContabil are also filtered by the line's document;
                            // otherwise account and date alone are used.
                            var lancamentos = linha.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataENumeroDocumento
                                    ? _todosOsLancamentoContabilLinhaDoSap.ObterPor(linha.ContaContabil, new List<DateTime> { linha.DataContabil },
                                        new[] { linha.Documento }, true)
                                    : _todosOsLancamentoContabilLinhaDoSap.ObterPor(linha.ContaContabil, new List<DateTime> { linha.DataContabil }, true);

                            // ValorPago and ValorTotal are both set to the statement amount.
                            var contaReceber = new ContaReceber
                            {
                                DataLancamento = linha.DataLancamento,
                                DataVencimento = linha.DataLancamento,
                                DataDocumento = linha.DataLancamento,
                                ContaContabilDinheiro = linha.ContaContabil,
                                ContaContabil = linha.ContaContabilContraPartida ?? linha.ContaContabil,
                                FilialCodigo = linha.CodigoDaFilial,
                                Projeto = linha.Projeto,
                                CentroDeCusto = linha.Dimensao1,
                                CentroDeCusto2 = linha.Dimensao2,
                                CentroDeCusto3 = linha.Dimensao3,
                                CentroDeCusto4 = linha.Dimensao4,
                                CentroDeCusto5 = linha.Dimensao5,
                                ObservacaoDiario = linha.Historico,
                                TipoObjeto = ContaReceberTipoEnum.Conta,
                                ValorPago = linha.ValorLancamento,
                                ValorTotal = linha.ValorLancamento
                            };

                            _todosOsContasAReceberDoSap.Incluir(contaReceber);

                            var codigoContaAReceber = contaReceber.NumeroInterno;
                            // Stored so the catch block can cancel the receivable if reading it
                            // back or reconciling fails.
                            linha.CodigoContaAReceber = codigoContaAReceber;

                            var contadorSalvo = _todosOsContasAReceberDoSap.ObterPor(codigoContaAReceber);

                            // The saved receivable's TransacaoId is the transaction the statement
                            // entry is reconciled with.
                            linha.TransacaoId = contadorSalvo.TransacaoId;

                            codigoConciliacao = ReconciliarComTransacaoId(extrato, linha.TransacaoId, linha);
                        }

                        // Clears any previous error and marks the line reconciled with the
                        // resulting code.
                        linha.ConciliacaoId = codigoConciliacao;
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        linha.Conciliado = true;

                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        controle.Complete();
                    }
                    catch (Exception ex)
                    {
                        controle.RollBack();

                        // A receivable that already received a number is cancelled after the
                        // rollback.
                        if (linha.CodigoContaAReceber > 0)
                        {
                            // Cancellation identifies the receivable by DocNumero, using the value
                            // taken from NumeroInterno.
                            _todosOsContasAReceberDoSap.Cancelar(new ContaReceber { DocNumero = linha.CodigoContaAReceber });
                        }
                        // Wraps the exception text with account, category and amount and logs it;
                        // the payable flow stores only the raw message.
                        var mensagemErro = $"Erro [{ex.Message}], ao gerar Contas a Receber para a conta {linha.ContaContabil}, categoria {linha.Categoria}, Valor {linha.ValorLancamento}";

                        GerarLogSerivoSeNecessario(mensagemErro);
                        // The copy keeps the error text; its receivable number is reset to 0
                        // because that receivable was cancelled.
                        var novaLinha = linha.Copy();
                        novaLinha.CodigoContaAReceber = 0;
                        novaLinha.ErroNaConciliacao = true;
                        novaLinha.LogDoErro = mensagemErro;
                        erroConciliacaoBancaria.Add(novaLinha);
                    }
                }
            }

            if (!erroConciliacaoBancaria.Any()) return;

            // Error copies are persisted in one transaction after all lines have been tried.
            using (var controleFinal = _controleDeTransacao.Crie())
            {
                _todosOsExtratoProcessamentoLinha.Atualizar(erroConciliacaoBancaria.ToArray());
                controleFinal.Complete();
            }
        }
    }
}
