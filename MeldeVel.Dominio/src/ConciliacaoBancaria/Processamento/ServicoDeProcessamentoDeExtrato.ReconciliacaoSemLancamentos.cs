/*
 * Matches imported bank statement lines to accounting journal lines and records external
 * reconciliations for them, as part of the statement processing service.
 * PrepararReconciliacaoDeExtratosSemLancamentos looks up journal lines for each linked statement
 * line's account and accounting date, picks one by the line's reconciliation criterion and stores
 * its transaction and line ids on the statement line in memory.
 * RealizarReconciliacaoSemLancamentos then processes one line per database transaction. It adopts
 * an existing reconciliation code, creates a new external reconciliation from the stored ids, or
 * records why none was made, and saves the line; failures are collected and saved afterwards as
 * error rows. ObterContaContasDaCategoria picks a category's bank account for a statement line,
 * and AtualizarStatusExtratoComoErroNoProcessamento flags processing runs as failed, with the
 * shared _extratoConfiguracao field steering account matching and the reconciliation reference.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Returns the first account of the category that matches the line's bank account (and
        /// branch, when configuration asks for it), or null when the category has no accounts or
        /// nothing matches. Passing extratoConfiguracao replaces the service-wide
        /// _extratoConfiguracao field, so later calls on this instance, including the
        /// reconciliation step, use it too.
        /// </summary>
        private ExtratoConfiguracaoCategoriaConta ObterContaContasDaCategoria(ExtratoProcessamentoLinha linha
                                                                              , ExtratoConfiguracaoCategoria categoria
                                                                              , ExtratoConfiguracao extratoConfiguracao = null)
        {
            if (categoria.Contas.Any() == false)
                return null;

            if (extratoConfiguracao != null)
                _extratoConfiguracao = extratoConfiguracao;

            // First pass cuts the configured branch and account at the first '-' and drops leading
            // zeros. With branch matching, the line's values match either with only leading zeros
            // dropped or also cut at '-': configured account "00123-4" becomes "123", which
            // matches line "123" by the first test and line "0123-4" by the second. Without branch
            // matching only the account is compared, and the line's account is cut at '-' before
            // zeros are dropped. A null line branch or account makes Equals false, so such lines
            // never match in this pass.
            var conta = _extratoConfiguracao.UsarAgenciaParaIdentificacaoDaContaBancaria 
                        ? categoria.Contas.FirstOrDefault(x => 
                                     ((x.Agencia?.Split('-')[0] ?? "").TrimStart('0')
                                                                       .Equals(linha.Agencia?.TrimStart('0')) &&
                                      (x.ContaBancaria?.Split('-')[0] ?? "").TrimStart('0')
                                                                            .Equals(linha.Conta?.TrimStart('0'))) ||
                                     ((x.Agencia?.Split('-')[0] ?? "").TrimStart('0')
                                                                       .Equals(linha.Agencia?.TrimStart('0').Split('-')[0]) &&
                                      (x.ContaBancaria?.Split('-')[0] ?? "").TrimStart('0')
                                                                            .Equals(linha.Conta?.TrimStart('0').Split('-')[0])))
                        : categoria.Contas.FirstOrDefault(x => (x.ContaBancaria?.Split('-')[0] ?? "").TrimStart('0')
                                                                   .Equals(linha.Conta?.Split('-')[0].TrimStart('0')));
            if (conta != null)
                return conta;

            // Fallback when the cut comparison found nothing: the account is compared as the whole
            // value passed through RemovaSimbolos with leading zeros dropped, instead of being cut
            // at '-'. The branch is still compared cut at '-'.
            conta = _extratoConfiguracao.UsarAgenciaParaIdentificacaoDaContaBancaria
                    ? categoria.Contas.FirstOrDefault(x => (x.Agencia?.Split('-')[0] ?? "").TrimStart('0').Equals(linha.Agencia?.TrimStart('0')) &&
                                                            x.ContaBancaria.RemovaSimbolos().TrimStart('0').Equals(linha.Conta?.RemovaSimbolos().TrimStart('0')))
                    : categoria.Contas.FirstOrDefault(x => x.ContaBancaria.RemovaSimbolos().TrimStart('0').Equals(linha.Conta?.RemovaSimbolos().TrimStart('0')));
            
            return conta;
        }

        /// <summary>
        /// Creates or adopts reconciliations for unreconciled lines that are linked to a bank
        /// statement entry. Lines whose entry is not in the batch lookup are skipped untouched.
        /// barraProgresso may be null; it receives the current line, the total and a message.
        /// </summary>
        private void RealizarReconciliacaoSemLancamentos(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            // Only these four launch types are handled; lines of any other type are left out of
            // both the lookup and the loop.
            var listaTiposLancamentos = new List<ExtratoTipoLancamentoEnum>()
            {
                ExtratoTipoLancamentoEnum.Nenhum,
                ExtratoTipoLancamentoEnum.LancamentoContabil,
                ExtratoTipoLancamentoEnum.GerarContasAReceber,
                ExtratoTipoLancamentoEnum.GerarContasAPagar
            };

            var linhasComErro = new List<ExtratoProcessamentoLinha>();

            // Lines already reconciled, already carrying a reconciliation id, or without a
            // statement code are excluded, so running this again does not create a second
            // reconciliation for a line that was saved as reconciled.
            var linhas = extratoProcessamento.Linhas.Where(x => listaTiposLancamentos.Contains(x.TipoDeLancamentoEnum) &&
                                                                x.CodigoDoExtratoNoSap > 0 &&
                                                                x.Conciliado == false &&
                                                                x.ConciliacaoId <= 0).ToList();
            var contas = linhas.Select(x => x.ContaContabil).ToList();
            var codigoDoExtrato = linhas.Select(x => x.CodigoDoExtratoNoSap).ToList();

            // One batch lookup for all codes and accounts; the result may pair codes and accounts
            // from different lines, so each line later picks its own entry by both keys.
            var extratos = _todosOsSboExtratoBancario.ObterPor(codigoDoExtrato, contas);

            var linhaAtual = 0;
            var totalLinhas = linhas.Count;

            var mensagem = string.Format("Reconciliando os extratos sem lançamento do arquivo [{0} - {1}] ",
                                                                                                        extratoProcessamento.Id, 
                                                                                                        extratoProcessamento.Descricao);
            barraProgresso?.Invoke(linhaAtual, totalLinhas, mensagem);

            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var linha in linhas)
            {
                linhaAtual++;

                if (totalLinhas > limiteAtualizacaoProgresso)
                {
                    if (linhaAtual % limiteAtualizacaoProgresso == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1}";

                        barraProgresso?.Invoke(linhaAtual, totalLinhas, mensagem.FormatarMensagemProgresso(linhaAtual, totalLinhas, false));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(linhaAtual, totalLinhas, true));
                    }
                }
                else
                {
                    mensagem = string.Format("Reconciliando o extrato da conta origem [{0}], valor [{1}] de histórico [{2}] - [{3}%]",
                                                                                                                        linha.ContaOrigem,
                                                                                                                        linha.ValorLancamento,
                                                                                                                        linha.Historico,
                                                                                                                        (((double)linhaAtual / (double)totalLinhas) * 100));

                    barraProgresso?.Invoke(linhaAtual, totalLinhas, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(linhaAtual, totalLinhas, true));
                }
                
                var extrato = extratos
                                  .FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap &&
                                                       x.ContaCodigo == linha.ContaContabil);

                // No matching statement entry: nothing is changed or saved for this line.
                if (extrato == null)
                    continue;

                // Each line gets its own transaction; Complete commits this line's database work,
                // and RollBack in the catch discards it without touching lines already committed.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        // The statement entry is already reconciled, so the line takes that
                        // reconciliation code and its error state is cleared; no new
                        // reconciliation is created.
                        if (extrato.ConciliacaoCodigo > 0)
                        {
                            linha.ConciliacaoId = extrato.ConciliacaoCodigo;
                            linha.Conciliado = true;
                            linha.LogDoErro = string.Empty;
                            linha.ErroNaConciliacao = false;
                        }
                        else
                        {
                            // No journal line was bound by the preparation step and the line has
                            // no launch type: the line stays unreconciled with an informative log
                            // that is not flagged as an error.
                            if (linha.SboTransacaoId <= 0 && linha.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.Nenhum)
                            {
                                linha.LogDoErro = "Nenhum lançamento contábil encontrado para a reconciliação desse extrato!";
                                linha.ErroNaConciliacao = false;
                            }
                            else if (linha.SboTransacaoId <= 0 &&
                                     (linha.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.LancamentoContabil ||
                                      linha.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.GerarContasAReceber ||
                                      linha.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.GerarContasAPagar))
                            {
                                // Unbound lines of the other three types get their log cleared and
                                // stay unreconciled without error. Since the filter admits only
                                // the four listed types, the branch below is reached only when
                                // SboTransacaoId is positive.
                                linha.LogDoErro = string.Empty;
                                linha.ErroNaConciliacao = false;
                            }
                            else
                            {
                                var conciliacaoId = extrato.ConciliacaoCodigo;

                                if (conciliacaoId <= 0)
                                {
                                    // A journal line is bound: an account-type external
                                    // reconciliation is built with one line tying the statement
                                    // entry (account and sequence) to the journal transaction and
                                    // line, and the id returned by Incluir is stored on the
                                    // statement line.
                                    var reconciliacao = new ReconciliacaoExternaSap()
                                    {
                                        TipoEnum = TipoReconcilicaoExternaEnum.ContaContabil
                                    };

                                    var linhaReconciliacao = new ReconciliacaoExternaLinhaSap()
                                    {
                                        ContaContabil = linha.ContaContabil,
                                        SequenciaExtrato = linha.CodigoDoExtratoNoSap,
                                        TransacaoId = linha.SboTransacaoId,
                                        TransacaoLinhaId = linha.SboTransacaoLinhaId
                                    };

                                    // The document number goes into the reference only when
                                    // configuration asks for it.
                                    if(_extratoConfiguracao.PreencheRef1NumDocumento)
                                        linhaReconciliacao.Referencia = linha.Documento;

                                    reconciliacao.Linha = linhaReconciliacao;
                                    reconciliacao.ContaContabil = linha.ContaContabil;
                                    conciliacaoId = _todasAsReconciliacaoExternaSap.Incluir(reconciliacao);

                                    linha.Conciliado = true;
                                    linha.ConciliacaoId = conciliacaoId;
                                }
                            }
                        }

                        // TransacaoId and LinhaId are zeroed on every successful path before
                        // saving, while SboTransacaoId and SboTransacaoLinhaId keep the bound
                        // journal line.
                        linha.TransacaoId = 0;
                        linha.LinhaId = 0;

                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        
                        transacao.Complete();
                    }
                    catch (Exception ex)
                    {
                        var msgIntegracao = $"Erro [{ex.Message}], ao realizar a reconciliação da Conta " +
                                            $"{ linha.ContaContabil} " +
                                            $"Extrato Nº {linha.CodigoDoExtratoNoSap} " +
                                            $"Transação Id {linha.SboTransacaoId} " +
                                            $"Linha Nº {linha.SboTransacaoLinhaId}";

                        // The in-memory line may already hold changes from the try block, such as
                        // Conciliado true, while its database work is about to be rolled back. A
                        // copy with the reconciliation fields reset and the error text is kept and
                        // saved after the loop, outside the failed transaction.
                        var linhaErro = linha.Copy();

                        GerarLogSerivoSeNecessario(msgIntegracao);

                        linhaErro.Conciliado = false;
                        linhaErro.ConciliacaoId = 0;
                        linhaErro.TransacaoId = 0;
                        linhaErro.LinhaId = 0;
                        linhaErro.ErroNaConciliacao = true;
                        linhaErro.LogDoErro = msgIntegracao;

                        linhasComErro.Add(linhaErro);

                        transacao.RollBack();
                    }
                }
            }

            // Error rows are saved together in one new transaction, only when at least one line
            // failed.
            if (linhasComErro.Any() == false)
                return;

            using (var transacao = _controleDeTransacao.Crie())
            {
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());

                transacao.Complete();
            }
        }

        /// <summary>
        /// Marks each given processing run with the given status, sets its error flag and counts
        /// one more attempt, saving each run separately; an empty list does nothing.
        /// </summary>
        public void AtualizarStatusExtratoComoErroNoProcessamento(List<ExtratoProcessamento> retornos
                                                                  , ExtratoProcessamentoStatusEnum status)
        {
            retornos.ForEach(r =>
            {
                r.StatusEnum = status;
                r.ErroDeProcessamento = true;
                r.NrTentativaProcessamento++;

                _todosOsExtratoProcessamento.Atualizar(r);
            });
        }

        /// <summary>
        /// Binds statement lines to journal lines without saving anything: SboTransacaoId,
        /// SboTransacaoLinhaId and the partner flags are set on the objects in
        /// extratoProcessamento.Linhas. RealizarReconciliacaoSemLancamentos reads those fields from
        /// the same objects, so it sees these bindings only when it runs after this on them. Unlike
        /// that step, lines already reconciled are not excluded here.
        /// </summary>
        private void PrepararReconciliacaoDeExtratosSemLancamentos(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var listaTiposLancamentos = new List<ExtratoTipoLancamentoEnum>()
            {
                ExtratoTipoLancamentoEnum.Nenhum,
                ExtratoTipoLancamentoEnum.LancamentoContabil,
                ExtratoTipoLancamentoEnum.GerarContasAReceber,
                ExtratoTipoLancamentoEnum.GerarContasAPagar
            };

            // Journal lines whose Natureza equals "D" count as credit operations for the statement
            // and are compared by their debit value; all others count as debit and are compared by
            // their credit value.
            var natureza = "D";

            var linhas = extratoProcessamento.Linhas.Where(x => listaTiposLancamentos.Contains(x.TipoDeLancamentoEnum) &&
                                                                x.CodigoDoExtratoNoSap > 0).ToList();
            var contas = linhas.Select(x => x.ContaContabil).ToList();
            var codigoDoExtrato = linhas.Select(x => x.CodigoDoExtratoNoSap).ToList();

            var extratos = _todosOsSboExtratoBancario.ObterPor(codigoDoExtrato, contas);

            var linhaAtual = 0;
            var totalLinhas = linhas.Count;

            var mensagem = string.Format("Preparando os extratos sem lançamento do arquivo [{0} - {1}] para reconciliação", 
                                                                                                        extratoProcessamento.Id, 
                                                                                                        extratoProcessamento.Descricao);

            barraProgresso?.Invoke(linhaAtual, totalLinhas, mensagem);
            GerarLogSerivoSeNecessario(mensagem);

            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            // Partners are loaded once for all lines, by statement identifier and by fiscal data,
            // and then searched in memory for each candidate.
            var parceiros = new List<Parceiro>();
            PreencherParceirosPorIdentificador(linhas, parceiros);
            PreencherParceirosPorDadosFiscais(linhas, parceiros);

            foreach (var linha in linhas)
            {
                linhaAtual++;

                if (totalLinhas > limiteAtualizacaoProgresso)
                {
                    if (linhaAtual % limiteAtualizacaoProgresso == 0)
                    {
                        mensagem = "Extrados preparados {0} de {1}";

                        barraProgresso?.Invoke(linhaAtual, totalLinhas, mensagem.FormatarMensagemProgresso(linhaAtual, totalLinhas, false));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(linhaAtual, totalLinhas, true));
                    }
                }
                else
                {
                    mensagem = string.Format("Preparando o extrato da conta origem [{0}], valor [{1}] de histórico [{2}]",
                                                                                                            linha.ContaOrigem,
                                                                                                            linha.ValorLancamento,
                                                                                                            linha.Historico);

                    barraProgresso?.Invoke(linhaAtual, totalLinhas, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(linhaAtual, totalLinhas, true));
                }

                var extrato = extratos.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap &&
                                                           x.ContaCodigo == linha.ContaContabil);

                if (extrato == null)
                    continue;

                // Candidates are journal lines of the line's account on its accounting date; the
                // document number is added as a filter only for the date-and-document criterion.
                var lancamentos = linha.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataENumeroDocumento
                                  ? _todosOsLancamentoContabilLinhaDoSap.ObterPor(linha.ContaContabil,
                                                                                  new List<DateTime>() { linha.DataContabil },
                                                                                  new string[] { linha.Documento },
                                                                                  true) 
                                  : _todosOsLancamentoContabilLinhaDoSap.ObterPor(linha.ContaContabil,
                                                                                  new List<DateTime>() { linha.DataContabil },
                                                                                  true);

                if (lancamentos.Any() == false)
                    continue;

                foreach (var contabilLinha in lancamentos)
                {
                    // A journal line already bound to any line of this list is skipped. Bindings
                    // are written onto these same objects, so a journal line taken earlier in the
                    // loop is not offered to later lines.
                    if (linhas.Count(l => l.SboTransacaoId == contabilLinha.TransacaoId &&
                                          l.SboTransacaoLinhaId == contabilLinha.LinhaId) > 0)
                        continue;

                    // With Natureza "D" and ValorDebito 150.00 the candidate becomes a credit of
                    // 150.00 and fits a credit statement line of 150.00; a debit line or any other
                    // value moves on to the next candidate.
                    var tipoOperacao = contabilLinha.Natureza == natureza ? ExtratoTipoOperacaoEnum.Credito : ExtratoTipoOperacaoEnum.Debito;
                    var valor = tipoOperacao == ExtratoTipoOperacaoEnum.Credito ? contabilLinha.ValorDebito : contabilLinha.ValorCredito;

                    if ((tipoOperacao != linha.TipoDeOperacaoEnum || valor.Equals(linha.ValorLancamento) == false))
                        continue;

                    // Date and document: the first candidate with matching operation type and
                    // value is bound.
                    if (linha.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataENumeroDocumento)
                    {
                        linha.SboTransacaoId = contabilLinha.TransacaoId;
                        linha.SboTransacaoLinhaId = contabilLinha.LinhaId;

                        break;
                    }

                    // Date, value and identifier: the partner is found by its statement
                    // identifier. When none is found, the line is flagged as unidentified with a
                    // non-error log and the loop goes to the next candidate, which repeats the
                    // same message, so no candidate gets bound.
                    if (linha.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataValorEIdentificador)
                    {
                        var parceiro = parceiros.FirstOrDefault(x => x.IdentifiacdorExtrato == linha.CodigoIdentificadorExtrato);

                        if (parceiro == null)
                        {
                            {
                                linha.NaoIdentificadoParceiro = true;
                                linha.LogDoErro = "Não foi identificado o Parceiro para o código Identificador [" + linha.CodigoIdentificadorExtrato + "]";
                                GerarLogSerivoSeNecessario(linha.LogDoErro);
                                linha.ErroNaConciliacao = false;
                                linha.Conciliado = false;

                                continue;
                            }
                        }

                        // The candidate must name the partner as counter account or as business
                        // partner; otherwise the next candidate is tried.
                        if (contabilLinha.ContaContrapartida != parceiro.Codigo && contabilLinha.ParceiroCodigo != parceiro.Codigo)
                            continue;

                        linha.NaoIdentificadoParceiro = false;
                        linha.SboTransacaoId = contabilLinha.TransacaoId;
                        linha.SboTransacaoLinhaId = contabilLinha.LinhaId;

                        break;
                    }

                    if (linha.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataValorEDadosFiscais)
                    {
                        // Only partners whose CPF/CNPJ is non-empty after RemovaSimbolos and
                        // dropping leading zeros remain, so a null identifier on the line never
                        // matches.
                        var dadosFiscaisParceiro = parceiros.Select(p => p.CpfCnpj?.RemovaSimbolos().TrimStart('0'))
                                                            .Where(v => !string.IsNullOrEmpty(v))
                                                            .GroupBy(v => v)
                                                            .Select(c => c.Key)
                                                            .ToList();

                        var parceirosPorDadosfiscais = parceiros.Where(p => dadosFiscaisParceiro.Contains(p.CpfCnpj?.RemovaSimbolos().TrimStart('0')))
                                                                .ToList();

                        // Both sides go through the same RemovaSimbolos and leading-zero trimming
                        // before comparison.
                        var parceiro = parceirosPorDadosfiscais.FirstOrDefault(x => x.CpfCnpj?.RemovaSimbolos().TrimStart('0') ==
                                                                linha.CodigoIdentificadorExtrato?.RemovaSimbolos().TrimStart('0'));

                        if (parceiro == null)
                        {
                            {
                                linha.NaoIdentificadoParceiro = true;
                                linha.LogDoErro = "Não foi identificado o Parceiro com os dados fiscais [" + linha.CodigoIdentificadorExtrato + "]";
                                GerarLogSerivoSeNecessario(linha.LogDoErro);
                                linha.ErroNaConciliacao = false;
                                linha.Conciliado = false;

                                continue;
                            }
                        }

                        // As with the identifier criterion, the partner must appear as counter
                        // account or business partner of the candidate.
                        if (contabilLinha.ContaContrapartida != parceiro.Codigo && contabilLinha.ParceiroCodigo != parceiro.Codigo)
                            continue;

                        linha.NaoIdentificadoParceiro = false;
                        linha.SboTransacaoId = contabilLinha.TransacaoId;
                        linha.SboTransacaoLinhaId = contabilLinha.LinhaId;

                        break;
                    }

                    // Date and value: the first candidate with matching operation type and value
                    // is bound. For any other criterion every candidate is skipped, and the line
                    // keeps whatever ids it already had.
                    if (linha.CriterioDaConciliacaoEnum != ExtratoCriterioConciliacaoEnum.DataEValor)
                        continue;

                    linha.SboTransacaoId = contabilLinha.TransacaoId;
                    linha.SboTransacaoLinhaId = contabilLinha.LinhaId;

                    break;
                }
            }
        }
    }
}
