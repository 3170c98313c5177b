/*
 * Undoes the bank reconciliation of a processed statement file, and also gathers partners for
 * statement lines and records the JSON returns of an online statement query. DesfazerConciliacao
 * reloads the file's lines and runs five passes in a fixed order: lines without entries, with
 * entries, receivables, payables and pre-entries. Each pass selects its lines by launch type,
 * reports progress, and handles each line in its own transaction. Failed lines are flagged with an
 * error and saved in one batch after the loop. Afterwards the lines are read again, and the header
 * returns to Processado only if no line is still reconciled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato: IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Adds to the caller's list the partners whose statement identifier matches a line's code.
        /// It does nothing unless at least one line uses the date, value and identifier criterion.
        /// Once it runs, the codes are taken from every line, not only from the lines with that
        /// criterion.
        /// </summary>
        private void PreencherParceirosPorIdentificador(List<ExtratoProcessamentoLinha> linhasParaReconciliar, List<Parceiro> parceirosDosLancamentos)
        {
            var existeLinhaComIdentificador = 
                linhasParaReconciliar.Exists(x => x.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataValorEIdentificador);
            if (!existeLinhaComIdentificador)
                return;

            // GroupBy plus Key yields each distinct code once, e.g. codes "A", "A", "B" give ["A",
            // "B"].
            var identificadoresdasLinhas = linhasParaReconciliar.GroupBy(l => l.CodigoIdentificadorExtrato).Select(l => l.Key).ToList();

            var filterParceiro = new FiltroParceiro()
            {
                IdentificadoresExtrato = identificadoresdasLinhas
            };

            var parceirosEncontrados = _servicoDeParceiro.ObterPor(filterParceiro);
            // Results are appended, so partners the caller already had in the list are kept.
            parceirosDosLancamentos.AddRange(parceirosEncontrados);
        }

        /// <summary>
        /// Same flow as PreencherParceirosPorIdentificador, but it runs when a line uses the date,
        /// value and tax data criterion and searches by unformatted CNPJ/CPF.
        /// </summary>
        private void PreencherParceirosPorDadosFiscais(List<ExtratoProcessamentoLinha> linhasParaReconciliar, List<Parceiro> parceirosDosLancamentos)
        {
            var existeLinhaComDadosFiscais = 
                linhasParaReconciliar.Exists(x => x.CriterioDaConciliacaoEnum == ExtratoCriterioConciliacaoEnum.DataValorEDadosFiscais);
            if (!existeLinhaComDadosFiscais)
                return;
            
            // Codes longer than 11 characters are zero-padded to 14 (CNPJ width) and the rest to
            // 11 (CPF width): "123456789" becomes "00123456789", and a 13-character code gains one
            // leading zero.
            var cnpjsCpfsdasLinhas = linhasParaReconciliar.GroupBy(l => l.CodigoIdentificadorExtrato)
                .Select(l => l.Key.Length > 11 ? l.Key.PadLeft(14, '0') : l.Key.PadLeft(11, '0'))
                .ToList();

            var filterParceiro = new FiltroParceiro()
            {
                CnpjsCpfsSemFormato = cnpjsCpfsdasLinhas
            };

            var parceirosEncontrados = _servicoDeParceiro.ObterPor(filterParceiro);
            parceirosDosLancamentos.AddRange(parceirosEncontrados);
        }
    
        /// <summary>
        /// Entry point for undoing a file's reconciliation; barraProgresso is optional and receives
        /// (done, total, message) from every pass.
        /// </summary>
        private void DesfazerConciliacao(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso = null)
        {
            try
            {
                // The lines come from the repository, not from the caller's object. All five
                // passes share and mutate this same list.
                extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
                // Each pass filters by different launch types (Nenhum; LancamentoContabil/Manual;
                // the two ContasAReceber types; GerarContasAPagar; PreLancamentoContabil/Manual),
                // so a line is handled by at most one pass.
                DesfazerReconciliacaoSemLancamentos(extratoProcessamento, barraProgresso);
                DesfazerReconciliacaoComLancamentos(extratoProcessamento, barraProgresso);
                DesfazerReconciliacaoComContasAReceber(extratoProcessamento, barraProgresso);
                DesfazerReconciliacaoComContasAPagar(extratoProcessamento, barraProgresso);
                DesfazerPreLancamentos(extratoProcessamento, barraProgresso);

                // Read again so the check below sees what the passes actually saved, including the
                // error flags from their batch updates.
                var linhasDoExtrato = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
                // Counts lines that still have a SAP statement code, carry no error flag, and
                // still hold a conciliation id or a pre-entry. A line whose undo failed keeps its
                // conciliation id but has ErroNaConciliacao set, so it is not counted here.
                var qtde = linhasDoExtrato.Count(c => (decimal) c.CodigoDoExtratoNoSap > 0M && !c.ErroNaConciliacao && ((decimal) c.ConciliacaoId > 0M || (decimal) c.PreLancamento > 0M));

                // While any such line remains, the header is left unchanged and nothing is saved
                // for it.
                if ((decimal) qtde > 0M)
                    return;
                
                // Reset the header to Processado, stamped with the current process user and the
                // server's clock (not the local one), then persist it.
                extratoProcessamento.StatusEnum = ExtratoProcessamentoStatusEnum.Processado;
                extratoProcessamento.UsuarioProcesso = ObterUsuarioDoProcesso();
                extratoProcessamento.DataDeCriacao = _dataDoServidor.DataAgora();
                _todosOsExtratoProcessamento.Atualizar(extratoProcessamento);
            }
            catch (Exception e)
            {
                // Any failure outside the per-line try blocks ends up here, such as a lookup or a
                // batch save. Only the original message is kept, next to the file id; the caught
                // exception is not attached as the inner exception.
                throw new Exception($"Não foi possivel Desfazer a conciliação do arquivo Nº {extratoProcessamento.Id}" + "\nDetalhe: " + e.Message);
            }
        }
        
        /// <summary>
        /// Pre-entry lines are only cleared locally; unlike the other passes, no per-line undo call
        /// is made. The selection needs PreLancamento &gt; 0 but not Conciliado.
        /// </summary>
        private void DesfazerPreLancamentos(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var tiposDePreLancamento = new List<ExtratoTipoLancamentoEnum>()
            { ExtratoTipoLancamentoEnum.PreLancamentoContabil, ExtratoTipoLancamentoEnum.PreLancamentoManual };

            var linhasComPreLancamento = extratoProcessamento.Linhas
                .Where(x => tiposDePreLancamento.Contains(x.TipoDeLancamentoEnum) && (decimal)x.PreLancamento > 0M)
                .ToList();

            var quantidade = 0;
            var qtdeLinhasParaDesfazer = linhasComPreLancamento.Count();
            var mensagemDaConciliacaoBarra = $"Cancelando as conciliações com pre-lançamento do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] para reconciliação";
            // The first report uses 0 as done and carries the pass-level message.
            barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);    
            
            // Reporting rule, shared by all passes: above the threshold, progress is reported
            // every threshold-th line; otherwise it is reported for each line. With a threshold of
            // 50 and 120 lines, reports go out at 50 and 100 only; with 30 lines, all 30 are
            // reported.
            var quantidadeMinimaAtualizarBarraProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            foreach (var linha in linhasComPreLancamento)
            {
                quantidade++;
                if (qtdeLinhasParaDesfazer > quantidadeMinimaAtualizarBarraProgresso)
                {
                    if (quantidade % quantidadeMinimaAtualizarBarraProgresso == 0)
                    {
                        mensagemDaConciliacaoBarra = $"Conciliações canceladas {quantidade} de {qtdeLinhasParaDesfazer}";
                        barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                    }
                }
                else
                {
                    mensagemDaConciliacaoBarra = $"Cancelando a conciliação [{linha.ConciliacaoId}] da conta contábil [{linha.ContaContabil}]";
                    barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                }
                
                // One transaction per line, so a failure rolls back only that line and earlier
                // lines stay committed.
                using (var transacao = _controleDeTransacao.Crie())                    
                {
                    // Snapshot of the fields about to be cleared, so the in-memory line can be
                    // restored if the save fails.
                    var contaContraPartidaOriginal = linha.ContaContabilContraPartida;
                    var preLancamentoOriginal = linha.PreLancamento;
                    var transacaoIdOriginal = linha.TransacaoId;
                    var linhaIdOriginal = linha.LinhaId;
                    var conciliadoOriginal = linha.Conciliado;
                    var conciliacaoIdOriginal = linha.ConciliacaoId;
                    try
                    {
                        linha.ContaContabilContraPartida = null;
                        linha.PreLancamento = 0;
                        linha.TransacaoId = 0; 
                        linha.LinhaId = 0; 
                        linha.Conciliado = false;
                        linha.ConciliacaoId = 0;
                        // The line joins linhasComErro before it is saved, so it is written again
                        // in the batch update after the loop even when this update succeeds.
                        linhasComErro.Add(linha);
                        
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        transacao.Complete();
                    }
                    catch (Exception e)
                    {
                        // Restores the snapshot so the in-memory line matches the rolled-back
                        // database row, then records the error on it.
                        linha.ContaContabilContraPartida = contaContraPartidaOriginal;
                        linha.PreLancamento = preLancamentoOriginal;
                        linha.TransacaoId = transacaoIdOriginal;
                        linha.LinhaId = linhaIdOriginal;
                        linha.Conciliado = conciliadoOriginal;
                        linha.ConciliacaoId = conciliacaoIdOriginal;
                        linha.LogDoErro = $"Erro [{e.Message}] ao desfazer a conciliação [{linha.ConciliacaoId}]";
                        linha.ErroNaConciliacao = true;
                        linhasComErro.Add(linha);
                        transacao.RollBack();
                    }
                }
            };
                     
            // Runs outside the per-line transactions, so the error text and flag set after a
            // rollback are actually persisted.
            if (linhasComErro.Any()) 
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
        }
        
        /// <summary>
        /// Undoes reconciled GerarContasAPagar lines; only lines with Conciliado set and
        /// ConciliacaoId &gt; 0 are taken.
        /// </summary>
        private void DesfazerReconciliacaoComContasAPagar(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var todasLinhasParaReconciliarSemErro = extratoProcessamento.Linhas
                .Where(c => c.Conciliado && (decimal) c.ConciliacaoId > 0M && 
                            c.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.GerarContasAPagar).ToList();

            // External reconciliations are fetched once, by the lists of conciliation ids and
            // accounts of all selected lines, and then handed to each per-line undo call.
            var reconciliacoesExternas = _todasAsReconciliacaoExternaSap.ObterPor(
                todasLinhasParaReconciliarSemErro.Select(x => x.ConciliacaoId).ToList(),
                todasLinhasParaReconciliarSemErro.Select(x => x.ContaContabil).ToList()
            );
            
            var quantidade = 0;
            var qtdeLinhasParaDesfazer = todasLinhasParaReconciliarSemErro.Count();
            var mensagemDaConciliacaoBarra = $"Cancelando as conciliações com contas a pagar do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] para reconciliação";
            barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);    
            
            var quantidadeMinimaAtualizarBarraProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            foreach(var linha in todasLinhasParaReconciliarSemErro ) 
            {
                quantidade++;
                if (qtdeLinhasParaDesfazer > quantidadeMinimaAtualizarBarraProgresso)
                {
                    if (quantidade % quantidadeMinimaAtualizarBarraProgresso == 0)
                    {
                        mensagemDaConciliacaoBarra = $"Conciliações canceladas {quantidade} de {qtdeLinhasParaDesfazer}";
                        barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                    }
                }
                else
                {
                    mensagemDaConciliacaoBarra = $"Cancelando a conciliação [{linha.ConciliacaoId}] da conta contábil [{linha.ContaContabil}]";
                    barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                }
                
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        // The per-line undo runs first; if it throws, the fields below stay
                        // untouched and the line keeps its conciliation data.
                        DesfazerConciliacaoPorLinhaExtratoProcessamento(linha, reconciliacoesExternas);
                        linha.Conciliado = false;
                        linha.ConciliacaoId = 0;
                        // Only this pass clears the payable code.
                        linha.CodigoContaAPagar = 0;
                        linha.TransacaoId = 0;  
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        transacao.Complete();
                    }
                    catch (Exception e)
                    {
                        // The line still holds its ConciliacaoId here, so the message names the
                        // conciliation that failed.
                        linha.LogDoErro = $"Erro [{e.Message}] ao desfazer a conciliação [{linha.ConciliacaoId}]";
                        linha.ErroNaConciliacao = true;
                        linhasComErro.Add(linha);
                        transacao.RollBack();
                    }
                }
            };
                     
            // Saves the error flags outside the per-line transactions so they survive the
            // rollbacks.
            if (linhasComErro.Any()) 
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
        }

        /// <summary>
        /// Same flow as the payables pass, for lines that settle or generate receivables.
        /// </summary>
        private void DesfazerReconciliacaoComContasAReceber(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var todasLinhasParaReconciliarSemErro = extratoProcessamento.Linhas
                .Where(c => c.Conciliado && (decimal) c.ConciliacaoId > 0M && 
                            (c.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.LiquidarContasAReceber || c.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.GerarContasAReceber)).ToList();

            var reconciliacoesExternas = _todasAsReconciliacaoExternaSap.ObterPor(
                todasLinhasParaReconciliarSemErro.Select(x => x.ConciliacaoId).ToList(),
                todasLinhasParaReconciliarSemErro.Select(x => x.ContaContabil).ToList()
            );
            
            var quantidade = 0;
            var qtdeLinhasParaDesfazer = todasLinhasParaReconciliarSemErro.Count();
            var mensagemDaConciliacaoBarra = $"Cancelando as conciliações com contas a receber do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] para reconciliação";
            barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);    
            
            var quantidadeMinimaAtualizarBarraProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            foreach(var linha in todasLinhasParaReconciliarSemErro ) 
            {
                quantidade++;
                if (qtdeLinhasParaDesfazer > quantidadeMinimaAtualizarBarraProgresso)
                {
                    if (quantidade % quantidadeMinimaAtualizarBarraProgresso == 0)
                    {
                        mensagemDaConciliacaoBarra = $"Conciliações canceladas {quantidade} de {qtdeLinhasParaDesfazer}";
                        barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                    }
                }
                else
                {
                    mensagemDaConciliacaoBarra = $"Cancelando a conciliação [{linha.ConciliacaoId}] da conta contábil [{linha.ContaContabil}]";
                    barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                }
                
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        DesfazerConciliacaoPorLinhaExtratoProcessamento(linha, reconciliacoesExternas);
                        linha.Conciliado = false;
                        linha.ConciliacaoId = 0;
                        // Only this pass clears the receivable code.
                        linha.CodigoContaAReceber = 0;
                        linha.TransacaoId = 0;    
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        transacao.Complete();
                    }
                    catch (Exception e)
                    {
                        linha.LogDoErro = $"Erro [{e.Message}] ao desfazer a conciliação [{linha.ConciliacaoId}]";
                        linha.ErroNaConciliacao = true;
                        linhasComErro.Add(linha);
                        transacao.RollBack();
                    }
                }
            };
                     
            if (linhasComErro.Any()) 
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
        }

        /// <summary>
        /// Same flow, for lines with accounting or manual entries.
        /// </summary>
        private void DesfazerReconciliacaoComLancamentos(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var tiposDeLancamento = new List<ExtratoTipoLancamentoEnum>()
            { ExtratoTipoLancamentoEnum.LancamentoContabil, ExtratoTipoLancamentoEnum.LancamentoManual };

            // Lines that were never reconciled, or whose ConciliacaoId is 0 or less, are skipped.
            var todasLinhasParaReconciliarSemErro = extratoProcessamento.Linhas
                .Where(x => tiposDeLancamento.Contains(x.TipoDeLancamentoEnum) && x.Conciliado && (decimal)x.ConciliacaoId > 0M)
                .ToList();

            var reconciliacoesExternas = _todasAsReconciliacaoExternaSap.ObterPor(
                todasLinhasParaReconciliarSemErro.Select(x => x.ConciliacaoId).ToList(),
                todasLinhasParaReconciliarSemErro.Select(x => x.ContaContabil).ToList()
            );
            
            var quantidade = 0;
            var qtdeLinhasParaDesfazer = todasLinhasParaReconciliarSemErro.Count();
            var mensagemDaConciliacaoBarra = $"Cancelando as conciliações com lançamento do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] para reconciliação";
            barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);    
            
            var quantidadeMinimaAtualizarBarraProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            foreach(var linha in todasLinhasParaReconciliarSemErro ) 
            {
                quantidade++;
                if (qtdeLinhasParaDesfazer > quantidadeMinimaAtualizarBarraProgresso)
                {
                    if (quantidade % quantidadeMinimaAtualizarBarraProgresso == 0)
                    {
                        mensagemDaConciliacaoBarra = $"Conciliações canceladas {quantidade} de {qtdeLinhasParaDesfazer}";
                        barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                    }
                }
                else
                {
                    mensagemDaConciliacaoBarra = $"Cancelando a conciliação [{linha.ConciliacaoId}] da conta contábil [{linha.ContaContabil}]";
                    barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                }
                
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        DesfazerConciliacaoPorLinhaExtratoProcessamento(linha, reconciliacoesExternas);
                        linha.Conciliado = false;
                        linha.ConciliacaoId = 0;
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        // Resets TransacaoId as the payables and receivables passes do; the pass
                        // without entries below leaves it untouched.
                        linha.TransacaoId = 0;    
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        transacao.Complete();
                    }
                    catch (Exception e)
                    {
                        linha.LogDoErro = $"Erro [{e.Message}] ao desfazer a conciliação [{linha.ConciliacaoId}]";
                        linha.ErroNaConciliacao = true;
                        linhasComErro.Add(linha);
                        transacao.RollBack();
                    }
                }
            };
                     
            if (linhasComErro.Any()) 
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
        }

        /// <summary>
        /// Handles lines with launch type Nenhum. Because it is the first pass, it also clears
        /// stale errors from unreconciled lines before undoing anything.
        /// </summary>
        private void DesfazerReconciliacaoSemLancamentos(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var todasLinhasParaReconciliarSemErro = extratoProcessamento.Linhas
                .Where(x => x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.Nenhum && x.Conciliado && (decimal)x.ConciliacaoId > 0M)
                .ToList();

            var reconciliacoesExternas = _todasAsReconciliacaoExternaSap.ObterPor(
                todasLinhasParaReconciliarSemErro.Select(x => x.ConciliacaoId).ToList(),
                todasLinhasParaReconciliarSemErro.Select(x => x.ContaContabil).ToList()
                );
            
            // These are Nenhum lines that are not reconciled but still hold an error log from an
            // earlier attempt. Their error state is cleared so they are no longer marked as
            // failed.
            var todasLinhasParaReconciliarComErro = extratoProcessamento.Linhas
                .Where(x => x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.Nenhum && !x.Conciliado && (decimal)x.ConciliacaoId <= 0M && !string.IsNullOrEmpty(x.LogDoErro))
                .ToList();

            todasLinhasParaReconciliarComErro.ForEach(x => {
                x.LogDoErro = string.Empty;
                x.ErroNaConciliacao = false;
            });
            // This batch is saved before the loop and outside any transaction, so it stays saved
            // even if a later line fails.
            _todosOsExtratoProcessamentoLinha.Atualizar(todasLinhasParaReconciliarComErro.ToArray());
            
            var quantidade = 0;
            var qtdeLinhasParaDesfazer = todasLinhasParaReconciliarSemErro.Count();
            var mensagemDaConciliacaoBarra = $"Cancelando as conciliações sem lançamento do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] para reconciliação";
            barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);    
            
            var quantidadeMinimaAtualizarBarraProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            foreach(var linha in todasLinhasParaReconciliarSemErro ) 
            {
                quantidade++;
                if (qtdeLinhasParaDesfazer > quantidadeMinimaAtualizarBarraProgresso)
                {
                    if (quantidade % quantidadeMinimaAtualizarBarraProgresso == 0)
                    {
                        mensagemDaConciliacaoBarra = $"Conciliações canceladas {quantidade} de {qtdeLinhasParaDesfazer}";
                        barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                    }
                }
                else
                {
                    mensagemDaConciliacaoBarra = $"Cancelando a conciliação [{linha.ConciliacaoId}] da conta contábil [{linha.ContaContabil}]";
                    barraProgresso?.Invoke(quantidade, qtdeLinhasParaDesfazer, mensagemDaConciliacaoBarra);
                }
                
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        // Unlike the other passes, no other field besides the conciliation data is
                        // reset after the per-line undo.
                        DesfazerConciliacaoPorLinhaExtratoProcessamento(linha, reconciliacoesExternas);
                        linha.Conciliado = false;
                        linha.ConciliacaoId = 0;
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        transacao.Complete();
                    }
                    catch (Exception e)
                    {
                        linha.LogDoErro = $"Erro [{e.Message}] ao desfazer a conciliação [{linha.ConciliacaoId}]";
                        linha.ErroNaConciliacao = true;
                        linhasComErro.Add(linha);
                        transacao.RollBack();
                    }
                }
            };
                     
            if (linhasComErro.Any()) 
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
        }

        /// <summary>
        /// Stamps every history entry with the statement id and inserts them in DataHora order. The
        /// caller's objects are modified in place.
        /// </summary>
        private void SalvarRetornosDoExtrato(List<ExtratoProcessamentoHistorico> extratoProcessamentoHistorico, int extratoId)
        {
            foreach (var extratoHistorico in extratoProcessamentoHistorico)
            {
                extratoHistorico.ExtratoId = extratoId;
            }
            _todosOsProcessamentoExtratoHistorico.Incluir(extratoProcessamentoHistorico.OrderBy(e => e.DataHora).ToList());
        }

        /// <summary>
        /// Adds one history entry to the statement for each JSON return from the online query.
        /// Nothing is added when JsonsRetorno is null.
        /// </summary>
        private void PreencherHistoricoDeRetornos(ExtratoProcessamento extratoProcessamento)
        {
            _extratoBancarioOnline.JsonsRetorno?.ForEach(json =>
            {
                var historicoRetorno = new ExtratoProcessamentoHistorico();
                // Uses the local clock, whereas DesfazerConciliacao stamps dates with
                // _dataDoServidor.
                historicoRetorno.DataHora = DateTime.Now;
                historicoRetorno.JsonRetorno = json;
                historicoRetorno.UsuarioProcesso = extratoProcessamento.UsuarioProcesso;
                // Null for a real query; for a simulated one, a fixed notice that the data came
                // from a simulated return.
                historicoRetorno.Mensagem = ObterMensagemDoHistoricoDeRetorno();
                
                extratoProcessamento.Historico.Add(historicoRetorno);
            });
        }

        /// <summary>
        /// The result depends only on whether Simulacao is set, so every entry of one query gets
        /// the same message.
        /// </summary>
        private string ObterMensagemDoHistoricoDeRetorno()
        {
            return _extratoBancarioOnline.Simulacao == null ? null
                : "Simulação de API: consulta processada com JSON de retorno simulado, sem comunicação com o banco. Alterações desta consulta vieram do retorno simulado.";
        }
    }
}
