/*
 * Settles credit lines of an imported bank statement against open receivables in SAP, and creates
 * manual journal pre-entries for other lines, linking each result back to its statement line. Both
 * routines take the same path: filter the pending lines, bulk-load the SAP bank statement rows
 * they refer to, then handle the lines one by one, each inside its own transaction. Progress goes
 * to the optional callback and to the log helper. A line that fails is copied with its error text
 * into a list, and that list is written in one final transaction.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        #region Processamento de Baixa Conta a Receber

        /// <summary>
        /// Realiza a baixa de contas a receber da liquidação no extrato
        /// </summary>
        /// <param name="extratoProcessamento"></param>
        private void ProcessarBaixaDeContasAReceber(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            // Collects lines to be saved together in the final transaction once the loop ends.
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            // Reloads the lines from the repository by processing id and replaces whatever the
            // caller held in memory, so the filter below sees the persisted flags.
            extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
            // Handles only unreconciled credit lines marked for receivable settlement with no
            // positive reconciliation id; lines already reconciled are skipped.
            var todosOsExtratoProcessamentoLinhas = extratoProcessamento.Linhas.Where(x => x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.LiquidarContasAReceber
                                                                              && x.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito
                                                                               && !x.Conciliado
                                                                              && x.ConciliacaoId <= 0).ToList();

            // The early return also protects ObterFiltroDocumentoImpressao, whose Min and Max
            // calls throw on an empty list.
            if (!todosOsExtratoProcessamentoLinhas.Any())
                return;

            var codigosFiliais = todosOsExtratoProcessamentoLinhas.Where(x => x.CodigoDaFilial > 0).Select(x => x.CodigoDaFilial).GroupBy(x => x).Select(x => x.Key).ToList();
            // The company details decide below whether matching must also compare the branch code.
            var detalhesDaEmpresa = _detalhesDaEmpresa.Obter(null);

            var empresa = new EmpresaLocal
            {
                BancoDeDados = _empresaDoSapConectada.CompanyDb
            };

            // The first query fetches invoices and down payments due within the lines' date range
            // and keeps only instalments with a positive balance.
            var filtro = ObterFiltroDocumentoImpressao(todosOsExtratoProcessamentoLinhas);
            var todosOsDocumentosDeImpressaos = _servicoDeDocumentoImpressao.ObterPor(empresa, filtro)
                                                                            .Where(x => x.SaldoDaParcela > 0)
                                                                            .ToList();

            // The second query adds open journal-entry items for the same date range without the
            // positive-balance filter, so both kinds of document compete in the same match.
            filtro = ObterFiltroDocumentoImpressao(todosOsExtratoProcessamentoLinhas, true);
            todosOsDocumentosDeImpressaos
                .AddRange(_servicoDeDocumentoImpressao.ObterPorLcmEmAberto(empresa, filtro));

            var todasContasContabeis = todosOsExtratoProcessamentoLinhas.Select(x => x.ContaContabil).ToList();
            var todosCodigosDoExtratoNoSap = todosOsExtratoProcessamentoLinhas.Select(x => x.CodigoDoExtratoNoSap).ToList();
            // Loads the SAP bank statement rows for all lines at once by sequence code and ledger
            // account, so the loop only searches memory.
            var todosOsExtratosBancario = _todosOsSboExtratoBancario.ObterPor(todosCodigosDoExtratoNoSap, todasContasContabeis);

            var qtdProcessado = 0;
            var totalLinhasASeremConciliadas = todosOsExtratoProcessamentoLinhas.Count;
            var mensagem = $"Reconciliando os extratos com liquidação contas a receber do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(qtdProcessado, totalLinhasASeremConciliadas, mensagem);
            GerarLogSerivoSeNecessario(mensagem);

            int valorPadraoDeExibicaoDeProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var linha in todosOsExtratoProcessamentoLinhas)
            {
                qtdProcessado++;
                if (totalLinhasASeremConciliadas > valorPadraoDeExibicaoDeProgresso)
                {
                    if (qtdProcessado % valorPadraoDeExibicaoDeProgresso == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(qtdProcessado, totalLinhasASeremConciliadas, mensagem.FormatarMensagemProgresso(qtdProcessado, totalLinhasASeremConciliadas, false));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(qtdProcessado, totalLinhasASeremConciliadas, percentual: true));
                    }
                }
                else
                {
                    mensagem = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}] - [{((double)qtdProcessado / totalLinhasASeremConciliadas) * 100}%]";
                    barraProgresso?.Invoke(qtdProcessado, totalLinhasASeremConciliadas, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(qtdProcessado, totalLinhasASeremConciliadas, percentual: true));
                }

                // Pairs the line with its SAP statement row by sequence and ledger account.
                // Without a match, the line is left untouched and unreconciled, and nothing is
                // saved for it.
                var extratoBancario = todosOsExtratosBancario.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);

                if (extratoBancario == null)
                    continue;

                // Each line gets its own transaction, so a failure rolls back only that line's
                // work.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        // A statement row that already carries a reconciliation code needs no new
                        // receivable; the line is simply marked reconciled with that existing
                        // code.
                        var codigoDaConciliacao = extratoBancario.ConciliacaoCodigo;
                        if (codigoDaConciliacao <= 0)
                        {
                            // A candidate instalment must be due on the posting date and have a
                            // balance equal to the posted amount; with multiple branches enabled,
                            // the branch code must also match. For example, a credit of 150.00
                            // matches only an open instalment of exactly 150.00 due that same day.
                            var filiais = detalhesDaEmpresa.MultiplasFiliaisAtivada
                                                      ? todosOsDocumentosDeImpressaos.Where(c => c.DataVencimento == linha.DataLancamento &&
                                                                                     c.SaldoDaParcela == linha.ValorLancamento && c.FilialCodigo == linha.CodigoDaFilial).ToList()
                                                      : todosOsDocumentosDeImpressaos.Where(c => c.DataVencimento == linha.DataLancamento && c.SaldoDaParcela == linha.ValorLancamento).ToList();

                            var documentoSelecionados = filiais.FirstOrDefault();

                            // Finding no candidate is not flagged as a reconciliation error: the
                            // copy keeps ErroNaConciliacao false and only carries the log text.
                            // The continue leaves the using block without calling Complete.
                            if (documentoSelecionados == null)
                            {
                                var erro = $"Não foi possivel realizar a baixa pois não foi encontrado parcelas em aberto para data [{linha.DataLancamento:dd/MM/yyyy}]";
                                GerarLogSerivoSeNecessario(erro);
                                var linhaClone = linha.Copy();
                                linhaClone.ConciliacaoId = 0;
                                linhaClone.CodigoContaAReceber = 0;
                                linhaClone.ErroNaConciliacao = false;
                                linhaClone.LogDoErro = erro;
                                linhasComErro.Add(linhaClone);
                                continue;
                            }

                            // More than one candidate is ambiguous, so the exception sends the
                            // line to the catch block, which records it as an error.
                            if (filiais.Count > 1)
                                throw new Exception($"Não foi possivel realizar a baixa pois foi encontrado mais de uma parcelas em aberto para data [{linha.DataLancamento:dd/MM/yyyy}]");

                            // Builds an incoming payment for the customer of the chosen instalment
                            // and uses the statement history as the journal remark.
                            var contaAReceber = new Dominio.Sbo.ContasRecebers.ContaReceber
                            {
                                TipoObjeto = ContaReceberTipoEnum.Cliente,
                                ParceiroCodigo = documentoSelecionados.ParceiroCodigo,
                                ParceiroNome = documentoSelecionados.ParceiroNome,
                                ObservacaoDiario = linha.Historico,
                            };

                            // The whole instalment balance is paid by transfer into the
                            // statement's ledger account on the line's accounting date. Because
                            // the match required the balance to equal the posted amount, this
                            // value equals the line amount.
                            var transferencia = new ContaAReceberTransferencia
                            {
                                ValorTotal = documentoSelecionados.SaldoDaParcela,
                                DataTransferencia = linha.DataContabil,
                                ContaContabil = linha.ContaContabil
                            };

                            contaAReceber.Transferencia = transferencia;
                            contaAReceber.FilialCodigo = documentoSelecionados.FilialCodigo;
                            contaAReceber.DataLancamento = linha.DataLancamento;
                            contaAReceber.DataDocumento = linha.DataLancamento;
                            contaAReceber.DataVencimento = linha.DataLancamento;

                            var nota = new ContaReceberNota
                            {
                                DocumentoId = documentoSelecionados.DocumentoId,
                                TipoDocumento = documentoSelecionados.DocumentoTipo,
                                ParcelaId = documentoSelecionados.ParcelaId,
                                ValorPago = documentoSelecionados.SaldoDaParcela,
                            };

                            // The note ties the payment to the exact document and instalment and
                            // pays its full balance.
                            contaAReceber.Notas.Add(nota);
                            _todosOsContasAReceberDoSap.Incluir(contaAReceber, null);

                            // Reads the payment back by NumeroInterno to get its internal number
                            // and journal transaction id, which are stored on the line and used
                            // for reconciliation.
                            var contaReceberSap = _todosOsContasAReceberDoSap.ObterPor(contaAReceber.NumeroInterno, null);
                            linha.CodigoContaAReceber = contaReceberSap.NumeroInterno;
                            linha.TransacaoId = contaReceberSap.TransacaoId;

                            // Reconciles the statement row with the payment's journal transaction
                            // and returns the resulting reconciliation code, which replaces the
                            // non-positive one.
                            codigoDaConciliacao = ReconciliarComTransacaoId(extratoBancario, linha.TransacaoId, linha);
                        }

                        // On success, any earlier error state is cleared, the reconciliation code
                        // is stored and the line is marked reconciled. The line is saved inside
                        // this transaction before Complete commits it.
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        linha.ConciliacaoId = codigoDaConciliacao;
                        linha.Conciliado = true;
                        linhasComErro.Add(linha);
                        _todosOsExtratoProcessamentoLinha.Atualizar(new[] { linha });
                        transacao.Complete();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the line's local work, then requests cancellation of the
                        // receivable referenced by the line's CodigoContaAReceber.
                        transacao.RollBack();
                        _todosOsContasAReceberDoSap.Cancelar(new Dominio.Sbo.ContasRecebers.ContaReceber { DocNumero = linha.CodigoContaAReceber }, null);
                        var erro = $"Erro [{ex.Message}], ao realizar baixa de Contas a Receber para a conta {linha.ContaContabil}, categoria {linha.Categoria}, Valor {linha.ValorLancamento}";
                        GerarLogSerivoSeNecessario(erro);
                        // The error is recorded on a copy, with the reconciliation and receivable
                        // codes reset to zero and ErroNaConciliacao set, so the original line
                        // object is left unchanged.
                        var linhaClone = linha.Copy();
                        linhaClone.ConciliacaoId = 0;
                        linhaClone.CodigoContaAReceber = 0;
                        linhaClone.ErroNaConciliacao = true;
                        linhaClone.LogDoErro = erro;
                        linhasComErro.Add(linhaClone);
                    }
                }
            }

            if (!linhasComErro.Any())
                return;

            // Saves the collected lines in one final transaction; when none were collected, the
            // method has already returned above.
            using (var transacao = _controleDeTransacao.Crie())
            {
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
                transacao.Complete();
            }
        }

        /// <summary>
        /// Obtem o filtro de documento de impressao
        /// </summary>
        /// <param name="linhasParaLancamento"></param>
        /// <returns></returns>
        private static FiltroDocumentoImpressao ObterFiltroDocumentoImpressao(List<ExtratoProcessamentoLinha> linhasParaLancamento, bool ehLancamento = false)
        {
            // The date range runs from the earliest to the latest posting date of the lines. The
            // list must not be empty, because Min and Max throw on an empty sequence.
            var dataDeVencimentoInicial = linhasParaLancamento.Min(x => x.DataLancamento);
            var dataDeVencimentoFinal = linhasParaLancamento.Max(x => x.DataLancamento);

            // Journal entries are queried alone when ehLancamento is set; otherwise the query
            // covers invoices and down payments.
            var tipos = ehLancamento
                ? new List<int> { Convert.ToInt32(ObjetoDeDocumentoEnum.oJournalEntry) }
                : new List<int>
                {
                    Convert.ToInt32(ObjetoDeDocumentoEnum.oInvoices),
                    Convert.ToInt32(ObjetoDeDocumentoEnum.oDownPayments)
                };
            
            // The end date passes through LastHour, instalments are requested individually, and
            // serial numbers for electronic invoices are not fetched.
            var filtro = new FiltroDocumentoImpressao
            {
                DataVencimentoInicial = dataDeVencimentoInicial,
                DataVencimentoFinal = dataDeVencimentoFinal.LastHour(),
                ExibirParcelas = true,
                NaoBuscarSerialNfeNfse = true,
                EhLancamentoLcm = ehLancamento,
                Tipos = tipos
            };

            return filtro;
        }

        #endregion

        #region Processamento de Pre Lancamento Manual

        /// <summary>
        /// Realiza o pre-lançamento de conta contabil manual
        /// </summary>
        /// <param name="extratoProcessamento"></param>
        private void ProcessarPreLancamentoManual(List<ExtratoConfiguracaoCategoria> configuracaoCategorias,
        ExtratoProcessamento extratoProcessamento, List<Banco> bancos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa, Action<int, int, string> barraProgresso)
        {
            var linhasComErro = new List<ExtratoProcessamentoLinha>();
            // Selects unreconciled manual pre-entry lines that point at an SAP statement row and
            // have no pre-entry number yet, so lines that already have a pre-entry are not
            // processed again.
            var todosOsExtratoProcessamentoLinhas = extratoProcessamento.Linhas.Where(x => x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.PreLancamentoManual &&
                                                                            x.CodigoDoExtratoNoSap > 0 &&
                                                                            !x.Conciliado &&
                                                                            x.PreLancamento <= 0).ToList();

            // The distinct occurrence codes of the lines pick the category configurations they
            // need. A line whose occurrence has no configuration gets null below.
            var codigosDasCategoriasDosLancamentos = todosOsExtratoProcessamentoLinhas.GroupBy(x => x.Ocorrencia)
                                                                                .Select(x => x.Key).ToList();
            var categorias = configuracaoCategorias.Where(x => codigosDasCategoriasDosLancamentos.Contains(x.CategoriaCodigo)).ToList();

            var todasContasContabeis = todosOsExtratoProcessamentoLinhas.Select(x => x.ContaContabil).ToList();
            var todosCodigosDoExtratoNoSap = todosOsExtratoProcessamentoLinhas.Select(x => x.CodigoDoExtratoNoSap).ToList();
            var todosOsExtratosBancario = _todosOsSboExtratoBancario.ObterPor(todosCodigosDoExtratoNoSap, todasContasContabeis);

            int qtdProcessado = 0;
            int totalLinhasASeremConciliadas = todosOsExtratoProcessamentoLinhas.Count();
            var mensagem = $"Reconciliando os extratos com pre-lançamento manual do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(qtdProcessado, totalLinhasASeremConciliadas, mensagem);
            GerarLogSerivoSeNecessario(mensagem);

            int valorPadraoDeExibicaoDeProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var linha in todosOsExtratoProcessamentoLinhas)
            {
                qtdProcessado++;
                if (totalLinhasASeremConciliadas > valorPadraoDeExibicaoDeProgresso)
                {
                    if (qtdProcessado % valorPadraoDeExibicaoDeProgresso == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(qtdProcessado, totalLinhasASeremConciliadas, mensagem.FormatarMensagemProgresso(qtdProcessado, totalLinhasASeremConciliadas, false));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(qtdProcessado, totalLinhasASeremConciliadas, percentual: true));
                    }
                }
                else
                {
                    mensagem = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}] - [{((double)qtdProcessado / totalLinhasASeremConciliadas) * 100}%]";
                    barraProgresso?.Invoke(qtdProcessado, totalLinhasASeremConciliadas, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(qtdProcessado, totalLinhasASeremConciliadas, percentual: true));
                }


                // Like receivable settlement, the statement here is found by sequence and the
                // ledger account.
                var extratoBancario = todosOsExtratosBancario.FirstOrDefault(x =>x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);

                // Stays true when the pre-entry number must be looked up in SAP after the
                // transaction. It is set false when the number is already known or the line
                // failed.
                var deveQuerarPreLancamento = true;

                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        var configuracaoCategoria = categorias.FirstOrDefault(x => x.CategoriaCodigo.Equals(linha.Ocorrencia));
                        // A line with no statement row leaves the using block without calling
                        // Complete, so nothing is saved for it.
                        if (extratoBancario == null)
                        {
                            continue;
                        }

                        var codigoDaConciliacao = extratoBancario.ConciliacaoCodigo;
                        if (codigoDaConciliacao <= 0)
                        {
                            // When the row is not reconciled, a pre-entry is created from the line
                            // and its category configuration. A positive returned code is stored
                            // on the line and makes the later lookup unnecessary.
                            var codigoPreLancamento = AdicionarPreLancamentoContabil(linha, configuracaoCategoria,
                                bancos, contasBancariasDaEmpresa, extratoBancario, true);

                            linha.PreLancamento = codigoPreLancamento;
                            if (codigoPreLancamento > 0)
                                deveQuerarPreLancamento = false;
                        }

                        // An already reconciled statement row marks the line reconciled with that
                        // code. No pre-entry is created, and the lookup after the transaction
                        // still runs.
                        if (codigoDaConciliacao > 0)
                        {
                            linha.Conciliado = true;
                            linha.ConciliacaoId = codigoDaConciliacao;
                        }

                        _todosOsExtratoProcessamentoLinha.Atualizar(new[] { linha });
                        transacao.Complete();
                    }
                    catch (Exception ex)
                    {

                        var erro = $"Erro [{ex.Message}], ao realizar o Pré-Lancamento manual para a conta {linha.ContaContabil}, categoria {linha.Categoria}, Valor {linha.ValorLancamento}";
                        // The failure is recorded on a copy with ErroNaConciliacao set, the copy
                        // is saved in the final batch, and the lookup is skipped.
                        var linhaCopia = linha.Copy();

                        GerarLogSerivoSeNecessario(erro);
                        linhaCopia.ErroNaConciliacao = true;
                        linhaCopia.LogDoErro = erro;
                        linhasComErro.Add(linhaCopia);
                        deveQuerarPreLancamento = false;
                        transacao.RollBack();
                    }
                }

                if (!deveQuerarPreLancamento)
                    continue;

                // Looks up pre-entries with status "O" for the line's ledger account, document and
                // line id, and keeps the highest batch number. Converting a missing number is left
                // to To<int>.
                var preLancamentos = _todosOsPreLancamentoContabilSap.ObterPor(linha.ContaContabil, linha.Documento, linha.Id.To<string>(), "O");
                var numeroDoLote = preLancamentos.OrderByDescending(p => p.NumeroLote).FirstOrDefault()?.NumeroLote;
                linha.PreLancamento = numeroDoLote.To<int>();
                // The number found is saved in its own transaction, separate from the one above.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    _todosOsExtratoProcessamentoLinha.Atualizar(new[] { linha });
                    transacao.Complete();
                }
            }

            if (!linhasComErro.Any())
                return;

            // Writes the failed lines in one final transaction.
            using (var transacao = _controleDeTransacao.Crie())
            {

                _todosOsExtratoProcessamentoLinha.Atualizar(linhasComErro.ToArray());
                transacao.Complete();
            }
        }
        #endregion
    }
}
