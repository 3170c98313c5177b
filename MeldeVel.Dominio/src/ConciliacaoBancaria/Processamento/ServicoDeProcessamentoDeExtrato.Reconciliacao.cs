/*
 * Reconciles one bank statement processing run against SAP. It loads the run's lines and its
 * configured categories, then attaches each category's accounts and ledger-history entries in
 * memory. It resolves the banks and company bank accounts the lines refer to, then runs a fixed
 * sequence of reconciliation and posting steps on the same run object. Afterwards the lines are
 * reloaded and counted, and only a run with no pending line is marked as reconciled and saved. The
 * second method settles open receivables, or creates credit receivables, for lines matched to
 * client partners by CNPJ/CPF, using one transaction per line and a final batch update.
 */
namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    using MeldeVel.Dominio.Bancos;
    using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
    using MeldeVel.Dominio.CobrancaBancaria.Empresa;
    using MeldeVel.Dominio.Comum;
    using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
    using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
    using MeldeVel.Dominio.ContextoDaAplicacao;
    using MeldeVel.Dominio.DetalhesDaEmpresas;
    using MeldeVel.Dominio.Integridade;
    using MeldeVel.Dominio.Parceiros;
    using MeldeVel.Dominio.Parceiros.Filtros;
    using MeldeVel.Dominio.Sbo;
    using MeldeVel.Dominio.Sbo.ContasRecebers;
    using MeldeVel.Dominio.Sbo.ExtratosBancarios;
    using MeldeVel.Infra.Tipos.Extensoes;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Progress and error-log callbacks are optional and may be null. Any exception from
        /// loading or from the steps ends in the catch below, which rethrows a new Exception
        /// carrying the run Id and the inner message text.
        /// </summary>
        private void Reconciliar(ExtratoProcessamento extratoProcessamento,
                                 Action<int, int, string> barraProgresso = null,
                                 Action<string, object> logDeErroServico = null)
        {
            try
            {
                // These are instance fields set before any step runs, so every call on this
                // instance replaces the values of the previous one.
                _logDeErroServico = logDeErroServico;
                _ehSap10OuSuperior = _todosSboVersion.EhSap10OuSuperior();
                // Lines are reloaded from the store by run Id rather than taken from the caller.
                // The first line's Banco is treated as the statement bank, and it is null when
                // there are no lines.
                extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
                var bancoDoExtrato = extratoProcessamento.Linhas.Select(x => x.Banco).FirstOrDefault();
                // The categories query below dereferences this result, so a missing configuration
                // throws there and surfaces through the catch.
                _extratoConfiguracao = _todosOsExtratoConfiguracao.ObterPor(extratoProcessamento.ConfiguracaoExtratoId);

                // Categories, their accounts and the history entries are fetched in bulk by id
                // arrays and joined in memory, instead of querying once per category.
                var categoriasConfiguracao = _todosOsExtratoConfiguracaoCategoria.ObterTodosPor(new[] { _extratoConfiguracao.Id });
                var arrayIdDasCategorias = categoriasConfiguracao.Select(x => x.Id).ToArray();

                var contasDasCategorias = _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(arrayIdDasCategorias);
                var historicoDasCategorias = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodosPor(arrayIdDasCategorias);
                var arrayIdDasContas = contasDasCategorias.Select(x => x.Id).ToArray();
                var historicoDasContas = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodosPorContasIds(arrayIdDasContas);

                // Each account receives the history entries whose ContaId matches its Id. An
                // account with no match gets an empty list.
                contasDasCategorias.ForEach(conta => conta.HistoricoContaContabil = historicoDasContas.Where(h => h.ContaId == conta.Id).ToList());

                // After this loop every category has Contas and HistoricoContaContabil set to
                // lists, which may be empty but are never null.
                categoriasConfiguracao.ForEach(x =>
                {
                    x.Contas = contasDasCategorias.Where(c => c.CategoriaId == x.Id).ToList();
                    x.HistoricoContaContabil = historicoDasCategorias.Where(h => h.CategoriaId == x.Id).ToList();
                });

                // Collects the distinct non-blank origin banks. Blank means null, empty or
                // whitespace. Grouping uses the untrimmed value, e.g. origins "001", "001", "  ",
                // "237" give ["001", "237"].
                var bancosOrigemDaLinha = extratoProcessamento.Linhas.Where(l => !string.IsNullOrEmpty(l?.BancoOrigem?.Trim()))
                                                                     .GroupBy(l => l.BancoOrigem)
                                                                     .Select(l => l.Key)
                                                                     .ToList();
                // The statement bank is appended without a duplicate check, so it may appear twice
                // in the list, or as null when the run has no lines.
                bancosOrigemDaLinha.Add(bancoDoExtrato);
                var bancos = _todosOsBancos.ObterPor(bancosOrigemDaLinha).ToList();
                var contasBancariaDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodasPor(bancosOrigemDaLinha);

                PrepararReconciliacaoDeExtratosSemLancamentos(extratoProcessamento, barraProgresso);
                RealizarReconciliacaoSemLancamentos(extratoProcessamento, barraProgresso); ;
                RealizarReconciliacaoLancamentoManual(categoriasConfiguracao, extratoProcessamento, bancos, contasBancariaDaEmpresa, barraProgresso);

                RealizarReconciliacaoComLancamentos(categoriasConfiguracao, extratoProcessamento, bancos, contasBancariaDaEmpresa, barraProgresso);
                ProcessarPreLancamentos(categoriasConfiguracao, extratoProcessamento, bancos, contasBancariaDaEmpresa, barraProgresso);
                ProcessarPreLancamentoManual(categoriasConfiguracao, extratoProcessamento, bancos, contasBancariaDaEmpresa, barraProgresso);

                ProcessarBaixaDeContasAReceber(extratoProcessamento, barraProgresso);
                GerarContasAReceberPorConta(categoriasConfiguracao, extratoProcessamento, barraProgresso);
                GerarContasAPagarPorConta(categoriasConfiguracao, extratoProcessamento, barraProgresso);
                ProcessarBaixaDeContasAReceberEGerarCreditoMovimentoNaoIdentificadoPorIdentificador(extratoProcessamento, barraProgresso);
                ProcessarBaixaDeContasAReceberEGerarCreditoMovimentoNaoIdentificadoPorDadosFiscais(extratoProcessamento, barraProgresso);

                // Lines are read again after all steps so the counts reflect what was persisted,
                // not the objects loaded at the start.
                var linhasProcessamento = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);

                // A line is pending when all of these hold: it has a SAP statement code, it has no
                // error log, and it has no reconciliation Id. Its launch type must also be neither
                // Nenhum nor NaoIdentificadoParceiro. A line carrying an error log is not pending.
                var linhasNaoConciliadas = linhasProcessamento.Count(c => c.CodigoDoExtratoNoSap > decimal.Zero &&
                                                              string.IsNullOrEmpty(c.LogDoErro) &&
                                                              c.ConciliacaoId <= decimal.Zero &&
                                                              c.TipoDeLancamento != (int)ExtratoTipoLancamentoEnum.Nenhum &&
                                                              c.TipoDeLancamento != (int)ExtratoTipoLancamentoEnum.NaoIdentificadoParceiro);

                // Error lines do not block completion. They only decide the ErroDeProcessamento
                // flag set below.
                var linhasNaoConciliadasComErro = linhasProcessamento.Count(c => c.ErroNaConciliacao);

                // A single pending line leaves the run's status unchanged and nothing is saved.
                // For example, 10 lines with 1 pending returns here.
                if (linhasNaoConciliadas > decimal.Zero) return;

                extratoProcessamento.StatusEnum = ExtratoProcessamentoStatusEnum.Conciliado;
                extratoProcessamento.UsuarioProcesso = ObterUsuarioDoProcesso();
                // On completion DataDeCriacao is overwritten with the server's current time.
                extratoProcessamento.DataDeCriacao = _dataDoServidor.DataAgora();
                extratoProcessamento.ErroDeProcessamento = linhasNaoConciliadasComErro > decimal.Zero;

                _todosOsExtratoProcessamento.Atualizar(extratoProcessamento);
            }
            catch (Exception ex)
            {

                // Only the inner message text is carried into the new exception, prefixed with the
                // run Id.
                throw new Exception($"Não foi possivel conciliar o arquivo Nº {extratoProcessamento.Id}" +
                                   $"\nDetalhe: {ex.Message}");
            }
        }
        /// <summary>
        /// Handles lines whose criteria involve tax identifiers. Unmatched lines are flagged, and
        /// each matched line is settled against an open installment or, if configured, given a
        /// credit receivable. The result is reconciled in SAP inside its own transaction, and all
        /// changed lines are saved together at the end.
        /// </summary>
        private void ProcessarBaixaDeContasAReceberEGerarCreditoMovimentoNaoIdentificadoPorDadosFiscais(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            var linhasAtualizar = new List<ExtratoProcessamentoLinha>();
            var criterios = new List<ExtratoCriterioConciliacaoEnum>() { ExtratoCriterioConciliacaoEnum.DataEValor, ExtratoCriterioConciliacaoEnum.DataValorEDadosFiscais, ExtratoCriterioConciliacaoEnum.ValorEDadosFiscais };

            extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
            var linhas = ObterLinhasParaLancamentos(extratoProcessamento, criterios);

            if (!linhas.Any())
                return;

            // Identifiers longer than 11 characters are padded to 14 digits, others to 11. For
            // example, "1234567000190" (13 characters) becomes "01234567000190" and "123456789"
            // becomes "00123456789".
            var cnpjCpfLinhas = linhas.GroupBy(l => l.CodigoIdentificadorExtrato).Select(l => l.Key.Length > 11 ? l.Key.PadLeft(14, '0') : l.Key.PadLeft(11, '0')).ToList();
            var parceiros = _servicoDeParceiro.ObterPor(new FiltroParceiro() { CnpjsCpfsSemFormato = cnpjCpfLinhas, Tipo = TipoDeParceiro.Cliente });

            // Partner CNPJ/CPF values go through RemovaSimbolos, have leading zeros trimmed and
            // are deduplicated. Line identifiers get the same treatment, so padding differences do
            // not prevent a match.
            var dadosFiscaisParceiro = parceiros.Select(p => p.CpfCnpj?.RemovaSimbolos().TrimStart('0'))
                                                .Where(v => !string.IsNullOrEmpty(v))
                                                .GroupBy(v => v)
                                                .Select(c => c.Key).ToList();
            var criteriosPermitidos = new List<ExtratoCriterioConciliacaoEnum>() { ExtratoCriterioConciliacaoEnum.DataValorEDadosFiscais, ExtratoCriterioConciliacaoEnum.ValorEDadosFiscais };
            var linhasNaoIdentificados = linhas.Where(l => !dadosFiscaisParceiro.Contains(l.CodigoIdentificadorExtrato?.RemovaSimbolos()?.TrimStart('0')) && criteriosPermitidos.Contains(l.CriterioDaConciliacaoEnum)).ToList();

            linhasNaoIdentificados.ForEach(linha =>
            {
                // ErroNaConciliacao stays false, so these lines do not make the run's
                // ErroDeProcessamento true. Because LogDoErro is set, they also do not count as
                // pending in Reconciliar.
                linha.NaoIdentificadoParceiro = true;
                linha.LogDoErro = $"Não foi identificado o Parceiro com os dados fiscais [{linha.CodigoIdentificadorExtrato}]";
                GerarLogSerivoSeNecessario(linha.LogDoErro);
                linha.ErroNaConciliacao = false;
                linha.Conciliado = false;
            }
            );
            linhasAtualizar.AddRange(linhasNaoIdentificados);

            // From here on only lines whose normalized identifier matches a partner are processed.
            linhas = linhas.Where(l => dadosFiscaisParceiro.Contains(l.CodigoIdentificadorExtrato?.RemovaSimbolos().TrimStart('0'))).ToList();
            // Read once. MultiplasFiliaisAtivada decides whether installment matching also
            // requires the same branch code.
            var detalhesDaEmpresa = _detalhesDaEmpresa.Obter(null);
            var empresaLocal = new EmpresaLocal { BancoDeDados = _empresaDoSapConectada.CompanyDb };
            // This is a lazy sequence, so it is re-evaluated on every lookup inside the loop. If
            // two partners share a normalized identifier, the lookup takes the first one.
            var fornecedoresDictionary = parceiros.Where(p => dadosFiscaisParceiro.Contains(p.CpfCnpj?.RemovaSimbolos().TrimStart('0'))).Select(p => new KeyValuePair<string, Parceiro>(p.CpfCnpj?.RemovaSimbolos().TrimStart('0'), p));
            var parcelasNaoPagas = ObterParcelasEmAbertos(linhas, empresaLocal, fornecedoresDictionary);
            var contas = ObterExtratoBancario(linhas);

            int progresso = 0;
            int total = linhas.Count;
            var observacao = $"Reconciliando os extratos com liquidação contas a receber do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(progresso, total, observacao);
            GerarLogSerivoSeNecessario(observacao);
            // When the line count exceeds this limit, only every Nth line reports progress. For
            // example, limit 50 and 120 lines report at 50 and 100. Otherwise every line reports
            // its own detail.
            var valorParaAtualizarProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var linha in linhas)
            {
                progresso++;
                if (total > valorParaAtualizarProgresso)
                {
                    if (progresso % valorParaAtualizarProgresso == 0)
                    {
                        observacao = $"Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(progresso, total, observacao.FormatarMensagemProgresso(progresso, total));
                        GerarLogSerivoSeNecessario(observacao.FormatarMensagemProgresso(progresso, total, true));
                    }
                }
                else
                {
                    observacao = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}]";
                    barraProgresso?.Invoke(progresso, total, observacao);
                    GerarLogSerivoSeNecessario(observacao.FormatarMensagemProgresso(progresso, total, true));
                }
                // The SAP statement entry must match both the sequence and the ledger account. A
                // line without a match is skipped and not updated.
                var conta = contas.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);
                if (conta == null) continue;
                // Each line gets its own transaction, so a failure affects only that line.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    var contaAReceberCriada = false;
                    try
                    {
                        var conciliacaoId = conta.ConciliacaoCodigo;
                        // If the SAP entry already has a reconciliation code, it is reused. The
                        // line is simply marked reconciled and no receivable is created.
                        if (conciliacaoId <= decimal.Zero)
                        {
                            var parcelas = new List<DocumentoImpressao>();
                            // This compares against the identifier with symbols removed and
                            // leading zeros trimmed, the same way the dictionary keys were built.
                            var parceiroComIdentificador = fornecedoresDictionary.FirstOrDefault(c => c.Key == linha.CodigoIdentificadorExtrato?.RemovaSimbolos()?.TrimStart('0')).Value;

                            if (parceiroComIdentificador == null)
                            {
                                // Leaving the using block without Complete disposes the
                                // transaction, and the line is not added to the update list.
                                continue;
                            }

                            // The date-based criteria require DataVencimento equal to
                            // DataLancamento and SaldoDaParcela equal to ValorLancamento.
                            // ValorEDadosFiscais requires only the balance to match. For example,
                            // an installment of 150.00 due on the 10th matches a 150.00 line dated
                            // the 10th under DataValorEDadosFiscais, and a line on any date under
                            // ValorEDadosFiscais.
                            switch (linha.CriterioDaConciliacaoEnum)
                            {
                                case ExtratoCriterioConciliacaoEnum.DataEValor:
                                case ExtratoCriterioConciliacaoEnum.DataValorEDadosFiscais:
                                    parcelas = detalhesDaEmpresa.MultiplasFiliaisAtivada ? parcelasNaoPagas.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.DataVencimento == linha.DataLancamento && c.SaldoDaParcela == linha.ValorLancamento && c.FilialCodigo == linha.CodigoDaFilial).ToList() :
                                                                                              parcelasNaoPagas.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.DataVencimento == linha.DataLancamento && c.SaldoDaParcela == linha.ValorLancamento).ToList();
                                    break;
                                case ExtratoCriterioConciliacaoEnum.ValorEDadosFiscais:
                                    parcelas = detalhesDaEmpresa.MultiplasFiliaisAtivada ? parcelasNaoPagas.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.SaldoDaParcela == linha.ValorLancamento && c.FilialCodigo == linha.CodigoDaFilial).ToList() :
                                                                                              parcelasNaoPagas.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.SaldoDaParcela == linha.ValorLancamento).ToList();

                                    break;
                            }

                            // When several installments match, the one with the earliest
                            // DataLancamento is used.
                            var parcelaBase = parcelas.OrderBy(p => p.DataLancamento).FirstOrDefault();

                            // A credit is generated only when no installment matched and the
                            // line's setting is Sim. The synthetic installment then carries the
                            // partner, the line value and the line branch.
                            var gerarCredito = parcelaBase == null && linha.TipoGerarCreditoRegistroNaoIdentificadoEnum == ExtratoGerarCreditoRegistroNaoIdentificadoEnum.Sim;

                            if (gerarCredito)
                            {
                                parcelaBase = new DocumentoImpressao
                                {
                                    ParceiroCodigo = parceiroComIdentificador.Codigo,
                                    ParceiroNome = parceiroComIdentificador.RazaoSocial,
                                    SaldoDaParcela = linha.ValorLancamento,
                                    FilialCodigo = linha.CodigoDaFilial
                                };
                            }

                            // With no installment and no credit, the line is skipped without being
                            // updated.
                            if (parcelaBase == null && !gerarCredito) continue;

                            var contaAReceber = ObterContasAReceber(linha, parcelaBase, gerarCredito);

                            _todosOsContasAReceberDoSap.Incluir(contaAReceber, null);
                            // The receivable is read back by its NumeroInterno to obtain the
                            // SAP-assigned number and TransacaoId. That TransacaoId is what the
                            // reconciliation call uses.
                            var contaAReceberDoSbo = _todosOsContasAReceberDoSap.ObterPor(contaAReceber.NumeroInterno, null);
                            linha.CodigoContaAReceber = contaAReceberDoSbo.NumeroInterno;
                            linha.TransacaoId = contaAReceberDoSbo.TransacaoId;
                            // Set only after the read-back succeeds, so the catch cancels the
                            // receivable if reconciliation fails.
                            contaAReceberCriada = true;
                            conciliacaoId = ReconciliarComTransacaoId(conta, linha.TransacaoId, linha);
                        }
                        // A successful line has any earlier error log cleared and its
                        // reconciliation Id stored.
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        linha.ConciliacaoId = conciliacaoId;
                        linha.Conciliado = true;
                        linhasAtualizar.Add(linha);
                        transacao.Complete();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back first, then cancels in SAP a receivable that was already
                        // created.
                        transacao.RollBack();
                        // If a receivable was already created before the failure, it is cancelled.
                        // When the failure happens earlier, nothing is cancelled.
                        if (contaAReceberCriada)
                        {
                            try
                            {
                                // A failure while cancelling is only logged, so the error line
                                // below is still recorded.
                                _todosOsContasAReceberDoSap.Cancelar(new ContaReceber { DocNumero = linha.CodigoContaAReceber }, null);
                            }
                            catch (Exception exCancelar)
                            {
                                GerarLogSerivoSeNecessario($"Erro [{exCancelar.Message}], ao cancelar o Contas a Receber {linha.CodigoContaAReceber}");
                            }
                        }
                        var errorLog = $"Erro [{ex.Message}], ao realizar baixa de Contas a Receber para a conta {linha.ContaContabil}, categoria {linha.Categoria}, Valor {linha.ValorLancamento}";
                        GerarLogSerivoSeNecessario(errorLog);
                        // A copy is stored with ConciliacaoId and CodigoContaAReceber zeroed and
                        // the error set. The in-memory linha keeps whatever values were assigned
                        // before the failure.
                        var linhaLog = linha.Copy();
                        linhaLog.ConciliacaoId = 0;
                        linhaLog.CodigoContaAReceber = 0;
                        linhaLog.ErroNaConciliacao = true;
                        linhaLog.LogDoErro = errorLog;
                        linhasAtualizar.Add(linhaLog);
                    }
                }
            }

            // Without changed lines no transaction is opened.
            if (!linhasAtualizar.Any()) return;

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Flagged unmatched lines, reconciled lines and error copies are all written in
                // one batch.
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasAtualizar.ToArray());
                transacao.Complete();
            }
        }
    }
}
