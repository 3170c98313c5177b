/*
 * Reconciles processed bank-statement lines with SAP statement records in two passes.
 * ProcessarPreLancamentos creates draft journal entries, and RealizarReconciliacaoComLancamentos
 * creates journal entries and links them to the statement through ReconciliacaoExternaSap. Each
 * pass filters its lines by entry type, fetches the matching statement records in one batch, then
 * handles each line in its own transaction while reporting progress through the optional callback
 * and the service log. A failing line is rolled back, and an error-flagged line is collected
 * instead; all collected lines are saved together in one last transaction after the loop.
 */
using PreLancamentoContabil = MeldeVel.Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil;
using PreLancamentoContabilLinha = MeldeVel.Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabilLinha;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Linq;
using System.Collections.Generic;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Handles draft-entry lines that point to a SAP statement row, are not reconciled and have
        /// no draft number yet. Statement rows already reconciled only mark the line as reconciled.
        /// Otherwise a two-line draft is created, and the draft number is looked up afterwards when
        /// the insert returns none.
        /// </summary>
        private void ProcessarPreLancamentos(
            List<ExtratoConfiguracaoCategoria> configuracaoCategorias,
            ExtratoProcessamento extratoProcessamento,
            List<Banco> bancos,
            List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa,
            Action<int, int, string> barraProgresso)
        {
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            // PreLancamento <= 0 skips lines that already received a draft, so running the pass
            // again does not create duplicates.
            var linhasParaConciliacao = extratoProcessamento.Linhas.Where(x =>
                    x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.PreLancamentoContabil &&
                    x.CodigoDoExtratoNoSap > 0 && !x.Conciliado &&
                    x.PreLancamento <= 0)
                .ToList();
            // GroupBy followed by Key yields each distinct occurrence code once; only categories
            // used by these lines are kept.
            var codigosDasCategoriasDosLancamentos = linhasParaConciliacao.GroupBy(x => x.Ocorrencia)
                .Select(x => x.Key)
                .ToList();
            var categorias = configuracaoCategorias.Where(x => codigosDasCategoriasDosLancamentos.Contains(x.CategoriaCodigo)).ToList();
            // Sequences and accounts are passed as two separate lists, so the fetched set can pair
            // them loosely; the loop therefore matches on both fields.
            var contasContabeisParaConciliacoes = linhasParaConciliacao.Select(x => x.ContaContabil).ToList();
            var extratosCodigosParaConciliacao = linhasParaConciliacao.Select(x => x.CodigoDoExtratoNoSap).ToList();
            var extratos = _todosOsSboExtratoBancario.ObterPor(extratosCodigosParaConciliacao, contasContabeisParaConciliacoes);
            var registrosProcessados = 0;
            // With no eligible lines, the total is zero and the loop body never runs, so the
            // percentage division below is never reached.
            var totalRegistros = linhasParaConciliacao.Count;
            var mensagem = $"Reconciliando os extratos com pre-lançamento do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(registrosProcessados, totalRegistros, mensagem);
            GerarLogSerivoSeNecessario(mensagem);
            // Beyond this many records, progress is reported only on multiples of the limit. For
            // example, a limit of 50 and 200 records report at 50, 100, 150 and 200; with 30
            // records, every record is reported.
            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var linha in linhasParaConciliacao)
            {
                registrosProcessados++;
                if (totalRegistros > limiteAtualizacaoProgresso)
                {
                    if (registrosProcessados % limiteAtualizacaoProgresso == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(registrosProcessados, totalRegistros, mensagem.FormatarMensagemProgresso(registrosProcessados, totalRegistros, false));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(registrosProcessados, totalRegistros, true));
                    }
                }
                else
                {

                    // The percentage is the current record over the total, e.g. record 3 of 4
                    // gives 75.
                    mensagem =
                        $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}] - [{((double)registrosProcessados / (double)totalRegistros) * 100}%]";
                    barraProgresso?.Invoke(registrosProcessados, totalRegistros, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(registrosProcessados, totalRegistros, true));
                }

                var registroDoExtrato = extratos.FirstOrDefault(x =>
                    x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);
                // Stays true only when neither a new draft number nor an error came out of the
                // transaction; it then triggers the draft lookup below.
                var enviarLancamentoMessage = true;
                using (var controle = _controleDeTransacao.Crie())
                {
                    try
                    {
                        var categoria = categorias.FirstOrDefault(x => x.CategoriaCodigo.Equals(linha.Ocorrencia));
                        // Lines without a matching statement row leave before Complete, skip the
                        // update and also skip the lookup after the transaction.
                        if (registroDoExtrato == null) continue;
                        var conciliacaoId = registroDoExtrato.ConciliacaoCodigo;
                        if (conciliacaoId <= 0)
                        {
                            var preLanctoId = AdicionarPreLancamentoContabil(linha, categoria, bancos,
                                contasBancariasDaEmpresa,
                                registroDoExtrato);
                            linha.PreLancamento = preLanctoId;
                            // A positive id from the insert is final; zero or less leaves the flag
                            // set so the number is searched for in SAP.
                            if (linha.PreLancamento > 0) enviarLancamentoMessage = false;
                        }

                        // A statement row already reconciled in SAP only copies its reconciliation
                        // id; no draft is created for it.
                        if (conciliacaoId > 0)
                        {
                            linha.Conciliado = true;
                            linha.ConciliacaoId = conciliacaoId;
                        }

                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        controle.Complete();
                    }
                    catch (Exception ex)
                    {
                        mensagem =
                            $"Erro [{ex.Message}], ao realizar o Pré-Lancamento para a conta {linha.ContaContabil}, categoria {linha.Categoria}, Valor {linha.ValorLancamento}";
                        // A copy carries the error flag and message because this transaction is
                        // rolled back; the copy is saved in the batch after the loop.
                        var copyLinha = linha.Copy();
                        GerarLogSerivoSeNecessario(mensagem);
                        copyLinha.ErroNaConciliacao = true;
                        copyLinha.LogDoErro = mensagem;
                        linhasComErro.Add(copyLinha);
                        enviarLancamentoMessage = false;
                        controle.RollBack();
                    }
                }

                if (!enviarLancamentoMessage) continue;
                // Searches drafts by account, document and the line Id as text, which is the value
                // written to Ref3Lancamento when the draft is built. The highest NumeroLote is
                // taken, and null when nothing is found.
                var preLancamentosPorDocumentoTransacao =
                    _todosOsPreLancamentoContabilSap.ObterPor(linha.ContaContabil, linha.Documento, linha.Id.To<string>(),"O");
                var lancamentoContabilId = preLancamentosPorDocumentoTransacao.OrderByDescending(p => p.NumeroLote)
                    .FirstOrDefault()
                    ?.NumeroLote;
                linha.PreLancamento = lancamentoContabilId.To<int>();
                // Saved in a transaction of its own, separate from the one that created the draft.
                using (var controle = _controleDeTransacao.Crie())
                {
                    _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                    controle.Complete();
                }
            }

            // All error copies from the loop are written in a single transaction.
            if (!linhasComErro.Any()) return;
            using (var controle = _controleDeTransacao.Crie())
            {
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
                controle.Complete();
            }
        }

        /// <summary>
        /// Builds a balanced draft with two lines. The first line posts to the statement line's
        /// account, and the second to the counterpart resolved from the category. preLanctoManual
        /// skips that counterpart resolution. Returns the id given by the SAP insert.
        /// </summary>
        private int AdicionarPreLancamentoContabil(ExtratoProcessamentoLinha linha,
            ExtratoConfiguracaoCategoria categoria,
            List<Banco> bancos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa,
            ExtratoBancario extratoBancario, bool preLanctoManual = false)

        {
            // An account entry found for the category replaces the category's project with its
            // own.
            var extratoConfiguracaoCategoriaConta = ObterContaContasDaCategoria(linha, categoria);
            var projeto = categoria.Projeto;
            if (extratoConfiguracaoCategoriaConta != null) projeto = extratoConfiguracaoCategoriaConta.Projeto;
            // The history comes from the SAP statement row, not the processed line, and is cut to
            // 250 characters on SAP 10 or later, else to 50.
            var historicoLcm = _ehSap10OuSuperior
                ? extratoBancario.Historico.MaxLength(250)
                : extratoBancario.Historico.MaxLength(50);
                // Ref3Lancamento holds the line Id, which ProcessarPreLancamentos uses to find
                // this draft again.
                var preLancamentoContabil = new PreLancamentoContabil
                {
                    Referencia = linha.Documento,
                    Ref1Lancamento = linha.Documento,
                    DataVencimento = linha.DataContabil,
                    DataLancamento = linha.DataContabil,
                    DataReferencia = linha.DataContabil,
                    Historico = historicoLcm,
                    Ref3Lancamento = linha.Id.To<string>()
                };
                if (!string.IsNullOrEmpty(projeto)) preLancamentoContabil.Projeto = projeto;

            var preLancamentoContabilLinha = new PreLancamentoContabilLinha
            {
                ContaContabil = linha.ContaContabil,
                Referencia = linha.Documento,
                Referencia1 = linha.Documento,
                Historico = historicoLcm,
            };
            // Amounts mirror each other so the draft balances. For a credit of 100, this line is
            // debited 100 and the second line credited 100; a debit reverses both.
            if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito)
                preLancamentoContabilLinha.ValorDebito = linha.ValorLancamento;
            else
                preLancamentoContabilLinha.ValorCredito = linha.ValorLancamento;
            preLancamentoContabilLinha.DataReferencia = linha.DataContabil;
            preLancamentoContabilLinha.DataVencimento = linha.DataContabil;
            preLancamentoContabilLinha.DataLancamento = linha.DataContabil;
            // The branch is set only when the line has one and the company has multiple branches
            // enabled.
            if (linha.CodigoDaFilial != 0 && _detalhesDaEmpresa.Obter().MultiplasFiliaisAtivada)
                preLancamentoContabilLinha.FilialId = linha.CodigoDaFilial;
            if (!string.IsNullOrEmpty(projeto)) preLancamentoContabilLinha.Projeto = projeto;
            preLancamentoContabil.Linhas.Add(preLancamentoContabilLinha);

            var preLancamentoContabilLinha2 = new PreLancamentoContabilLinha
            {
                Referencia = linha.Documento,
                Referencia1 = linha.Documento,
                Historico = historicoLcm,
            };
            // The category's account entry takes precedence over the category itself for both the
            // account and the transitory account.
            var contaContabil = extratoConfiguracaoCategoriaConta?.ContaContabil ?? categoria.ContaContabil;
            var contaTransitoria = extratoConfiguracaoCategoriaConta?.ContaTransitoria ?? categoria.ContaTransitoria;
            // The counterpart line starts on the line's own counterpart account before being
            // passed, with the resolved accounts, to
            // PreencherContaDoLancamentoDaCategoriaPreLancamento.
            preLancamentoContabilLinha2.ContaContabil = linha.ContaContabilContraPartida;
            // When no category account is configured, the line's counterpart account is used in
            // its place.
            if (string.IsNullOrEmpty(contaContabil) &&
                !string.IsNullOrEmpty(linha.ContaContabilContraPartida))
                contaContabil = linha.ContaContabilContraPartida;
            if (!preLanctoManual)
                PreencherContaDoLancamentoDaCategoriaPreLancamento(preLancamentoContabilLinha2, linha, contaContabil,
                    bancos, contasBancariasDaEmpresa, contaTransitoria);
            if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito)
                preLancamentoContabilLinha2.ValorCredito = linha.ValorLancamento;
            else
                preLancamentoContabilLinha2.ValorDebito = linha.ValorLancamento;
            preLancamentoContabilLinha2.DataReferencia = linha.DataContabil;
            preLancamentoContabilLinha2.DataLancamento = linha.DataContabil;
            preLancamentoContabilLinha2.DataVencimento = linha.DataContabil;
            PreencherProjetoEDimessoesPreLancamento(preLancamentoContabilLinha2, linha);
            if (linha.CodigoDaFilial != 0 && _detalhesDaEmpresa.Obter().MultiplasFiliaisAtivada)
                preLancamentoContabilLinha2.FilialId = linha.CodigoDaFilial;
            // Runs after PreencherProjetoEDimessoesPreLancamento, so a non-empty resolved project
            // replaces whatever project that call set.
            if (!string.IsNullOrEmpty(projeto)) preLancamentoContabilLinha2.Projeto = projeto;
            AtribuirCentroDeCustoParaALinhaDoLancamentoPreLancamento(preLancamentoContabilLinha2, categoria,
                extratoConfiguracaoCategoriaConta);
            preLancamentoContabil.Linhas.Add(preLancamentoContabilLinha2);


            var preLancamentoId = _todosOsPreLancamentoContabilSap.Incluir(preLancamentoContabil);
            return preLancamentoId;
        }


        /// <summary>
        /// Reloads all lines of the processing from the repository and handles journal-entry lines
        /// that point to a SAP statement row and have no reconciliation. Each is checked against
        /// the category's history lists, then a journal entry is created and reconciled with the
        /// statement row unless the row is already reconciled.
        /// </summary>
        private void RealizarReconciliacaoComLancamentos(
            List<ExtratoConfiguracaoCategoria> configuracaoCategorias,
            ExtratoProcessamento extratoProcessamento,
            List<Banco> bancos,
            List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa,
            Action<int, int, string> barraProgresso)
        {
            var todasAsLinhasDoExtratoDeProcessamento =
                _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            var linhasParaConciliacaoComLancamento = todasAsLinhasDoExtratoDeProcessamento.Where(x =>
                    x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.LancamentoContabil
                    && x.CodigoDoExtratoNoSap > 0 && !x.Conciliado && x.ConciliacaoId <= 0)
                .ToList();
            var codigosDasCategoriasDosLancamentos = linhasParaConciliacaoComLancamento.GroupBy(x => x.Ocorrencia)
                .Select(x => x.Key)
                .ToList();
            var categorias = configuracaoCategorias.Where(x => codigosDasCategoriasDosLancamentos.Contains(x.CategoriaCodigo)).ToList();
            var detalheDaEmpresa = _detalhesDaEmpresa.Obter();
            IEnumerable<ExtratoProcessamentoLinha> linhasParaConciliacao;
            if (!detalheDaEmpresa.MultiplasFiliaisAtivada)
            {
                var linhas = linhasParaConciliacaoComLancamento;
                linhasParaConciliacao = linhas;
            }
            else
            {
                // With multiple branches, only lines with a branch are iterated; the Where is lazy
                // and is evaluated by the foreach. The total below still counts every filtered
                // line.
                linhasParaConciliacao = linhasParaConciliacaoComLancamento.Where(c => c.CodigoDaFilial > 0);
            }

            var contasContabeisParaConciliacoes = linhasParaConciliacaoComLancamento.Select(x => x.ContaContabil)
                .ToList();
            var extratosCodigosParaConciliacao = linhasParaConciliacaoComLancamento.Select(x => x.CodigoDoExtratoNoSap)
                .ToList();
            var extratos = _todosOsSboExtratoBancario.ObterPor(extratosCodigosParaConciliacao,
                contasContabeisParaConciliacoes);
            var registrosProcessados = 0;
            var totalRegistros = linhasParaConciliacaoComLancamento.Count;
            var mensagem =
                $"Reconciliando os extratos com lançamento do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";

            GerarLogSerivoSeNecessario(mensagem);
            barraProgresso?.Invoke(registrosProcessados, totalRegistros, mensagem);
            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var linha in linhasParaConciliacao)
            {
                registrosProcessados++;
                if (totalRegistros > limiteAtualizacaoProgresso)
                {
                    if (registrosProcessados % limiteAtualizacaoProgresso == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(registrosProcessados, totalRegistros, mensagem.FormatarMensagemProgresso(registrosProcessados, totalRegistros, false));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(registrosProcessados, totalRegistros, true));
                    }
                }
                else
                {
                    mensagem =
                        $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}] - [{((double)registrosProcessados / (double)totalRegistros) * 100}%]";
                    barraProgresso?.Invoke(registrosProcessados, totalRegistros, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(registrosProcessados, totalRegistros, true));
                }

                // Like the draft path, this matches on both the statement sequence and the
                // account, since the fetched set spans every account in the batch.
                var registroDoExtrato = extratos.FirstOrDefault(x =>
                    x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);
                using (var controle = _controleDeTransacao.Crie())
                {
                    try
                    {
                        var categoria =
                            categorias.FirstOrDefault(x => x.CategoriaCodigo.Equals(linha.Ocorrencia));
                        if (registroDoExtrato == null)
                            continue;
                        // A leftover history-not-found message is cleared so the line is evaluated
                        // again on this run.
                        if (linha.LogDoErro == LogDeHistoricoDaCategoriaNaoEncontrado) linha.LogDoErro = string.Empty;

                        var extratoConfiguracaoCategoriaConta = ObterContaContasDaCategoria(linha, categoria);
                        var contaContaPartidaVazia = string.IsNullOrEmpty(linha.ContaContabilContraPartida);

                        // Applies only when the line has no counterpart account and the category's
                        // account entry has a history list.
                        var existeHistoricosNaContaContabilDaCategoria = contaContaPartidaVazia &&
                                                                             extratoConfiguracaoCategoriaConta != null &&
                                                                             extratoConfiguracaoCategoriaConta
                                                                                 .HistoricoContaContabil.Any();

                        // The category's own history list applies when there is no counterpart
                        // account and the category's account origin is Nenhuma.
                        var usarHistoricoDaCategoria = contaContaPartidaVazia && categoria.OrigemContaContabil ==
                                                       ExtratoOrigemDaContaContabilEnum.Nenhuma.To<int>();
                        // && binds tighter than ||, so each branch pairs a list with its own
                        // condition. For example, with a configured list that lacks the line's
                        // history, both branches are false.
                        var contemNaListaDeHistoricos =
                            existeHistoricosNaContaContabilDaCategoria &&
                            ExisteHistoricoDaLinha(linha, extratoConfiguracaoCategoriaConta.HistoricoContaContabil)
                            ||
                            (usarHistoricoDaCategoria &&
                             ExisteHistoricoDaLinha(linha, categoria.HistoricoContaContabil));

                        // A required list that lacks the line's history records the message but
                        // leaves ErroNaConciliacao false.
                        if ((existeHistoricosNaContaContabilDaCategoria || usarHistoricoDaCategoria) && !contemNaListaDeHistoricos)
                        {
                            linha.LogDoErro = LogDeHistoricoDaCategoriaNaoEncontrado;
                            linha.ErroNaConciliacao = false;
                        }

                        // Any non-empty message, new or left from an earlier run, sends the line
                        // itself to the error batch before Complete and without reconciling.
                        if (!string.IsNullOrEmpty(linha.LogDoErro))
                        {
                            linhasComErro.Add(linha);
                            continue;
                        }

                        var conciliacaoId = registroDoExtrato.ConciliacaoCodigo;

                        // Creates the journal entry, then reconciles it with the statement row.
                        // The transaction id is stored with LinhaId 0, matching the line used in
                        // ReconciliarComTransacaoId.
                        if (conciliacaoId <= 0)
                        {
                            var lancamentoContabil = AdicionarLancamentoContabil(linha, categoria, bancos,
                                contasBancariasDaEmpresa,
                                registroDoExtrato);
                            conciliacaoId = ReconciliarComTransacaoId(registroDoExtrato, lancamentoContabil, linha);
                            linha.TransacaoId = lancamentoContabil;
                            linha.LinhaId = 0;
                            linha.LogDoErro = string.Empty;
                            linha.ErroNaConciliacao = false;
                        }

                        // Rows already reconciled in SAP only receive their existing id here.
                        linha.ConciliacaoId = conciliacaoId;
                        linha.Conciliado = true;
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        controle.Complete();
                    }
                    catch (Exception ex)
                    {
                        var mensagens =
                            $"Erro [{ex.Message}], ao realizar a reconciliação da Conta {linha.ContaContabil} Extrato Nº {linha.CodigoDoExtratoNoSap} Transação Id {linha.SboTransacaoId} Linha Nº {linha.SboTransacaoLinhaId}";
                        // The copy resets the reconciliation and transaction fields, so a
                        // rolled-back line is not saved as reconciled.
                        var copyLinha = linha.Copy();
                        GerarLogSerivoSeNecessario(mensagens);
                        copyLinha.Conciliado = false;
                        copyLinha.ConciliacaoId = 0;
                        copyLinha.TransacaoId = 0;
                        copyLinha.LinhaId = 0;
                        copyLinha.ErroNaConciliacao = true;
                        copyLinha.LogDoErro = mensagens;
                        linhasComErro.Add(copyLinha);
                        controle.RollBack();
                    }
                }
            }

            // All error lines, both history failures and exception copies, are written together.
            if (!linhasComErro.Any()) return;
            using (var controle = _controleDeTransacao.Crie())
            {
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
                controle.Complete();
            }
        }


        private int ReconciliarComTransacaoId(ExtratoBancario extratoBancario, int transacaoId, ExtratoProcessamentoLinha linha)
        {
            var reconciliacaoExternaSap = new ReconciliacaoExternaSap
            {
                TipoEnum = TipoReconcilicaoExternaEnum.ContaContabil
            };
            var reconciliacaoExternaLinhaSap = new ReconciliacaoExternaLinhaSap
            {
                ContaContabil = extratoBancario.ContaCodigo,
                SequenciaExtrato = extratoBancario.Sequencia,
                TransacaoId = transacaoId,
                TransacaoLinhaId = 0
            };
            reconciliacaoExternaSap.ContaContabil = extratoBancario.ContaCodigo;
            // The document number is sent as the reference only when the configuration enables it.
            if (_extratoConfiguracao.PreencheRef1NumDocumento)
                reconciliacaoExternaLinhaSap.Referencia = linha.Documento;
            reconciliacaoExternaSap.Linha = reconciliacaoExternaLinhaSap;
            var conciliacaoId = _todasAsReconciliacaoExternaSap.Incluir(reconciliacaoExternaSap);
            return conciliacaoId;
        }
    }
}
