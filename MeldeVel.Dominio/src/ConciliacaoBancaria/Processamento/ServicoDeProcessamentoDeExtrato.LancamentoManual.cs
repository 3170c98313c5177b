/*
 * Reconciles manual-entry bank statement lines with the bank statements already held in SAP. For
 * each pending line it finds the matching SAP statement, and if that statement has no
 * reconciliation code yet it creates a two-line journal entry, reconciles with it and marks the
 * line reconciled, all inside a per-line transaction. Lines that fail are copied with the error
 * text and saved together in one last transaction. AdicionarLancamentoContabil builds the entry:
 * one line on the line's own account and one on the counterpart account, on opposite sides, with
 * project, branch and dimensions applied, before the currency helpers may rewrite amounts and line
 * order and the entry is sent to SAP. Dimensions come first from the category configuration and
 * are then overridden by the statement line's own values.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// barraProgresso may be null and receives current position, total and message. bancos and
        /// contasBancariasDaEmpresa are passed through to AdicionarLancamentoContabil, where manual
        /// entries skip the step that uses them.
        /// </summary>
        private void RealizarReconciliacaoLancamentoManual(List<ExtratoConfiguracaoCategoria> configuracaoCategorias, ExtratoProcessamento extratoProcessamento, List<Banco> bancos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa, Action<int, int, string> barraProgresso)
        {
            // Holds copies of the lines whose processing threw, so their error state can be saved
            // in one batch after the loop.
            var extratosComLancamentoManualComIdDoSap = new List<ExtratoProcessamentoLinha>();

            // Busca todas as linhas de "Lançamento Manuais" que ainda não foram conciliadas e não possuem um código de conciliação
            var linhasDoExtratoComLancamentoManual = extratoProcessamento.Linhas
                .Where(x => x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.LancamentoManual
                           && x.CodigoDoExtratoNoSap > 0
                           && !x.Conciliado
                           && x.ConciliacaoId <= 0)
                .ToList();

            // Busca as referencias para busca das contas contabeis no SAP
            var referenciasDasDasContasContabeis = linhasDoExtratoComLancamentoManual.Select(x => x.ContaContabil).ToList();
            // All matching SAP statements are fetched in one query by statement code and account;
            // each line is matched to its own statement later by both sequence and account code.
            var codigosDosExtratos = linhasDoExtratoComLancamentoManual.Select(x => x.CodigoDoExtratoNoSap).ToList();
            var todosOsExtratosBancariosDoSap = _todosOsSboExtratoBancario.ObterPor(codigosDosExtratos, referenciasDasDasContasContabeis);

            // Recupera todos os codigos das categorias da consultas
            var codigosDasCategoriasDosLancamentos = linhasDoExtratoComLancamentoManual.GroupBy(x => x.Ocorrencia).Select(x => x.Key).ToList();
            // GroupBy collapses repeated Ocorrencia values, so each category code is looked up
            // once; only configurations for categories present in these lines are kept.
            var configuracaoDasCategorias = configuracaoCategorias.Where(x => codigosDasCategoriasDosLancamentos.Contains(x.CategoriaCodigo)).ToList();

            // Faz o setup inicial da barra de progresso
            var linhaAtual = 0;
            // With no pending lines the loop does not run, nothing fails, and the method returns
            // at the empty check after the loop.
            var quantidadeTotalDeRegistro = linhasDoExtratoComLancamentoManual.Count;
            var mensagemBarraDeProgresso = $"Reconciliando os extratos com lançamento manual do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(linhaAtual, quantidadeTotalDeRegistro, mensagemBarraDeProgresso);
            GerarLogSerivoSeNecessario(mensagemBarraDeProgresso);

            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var linha in linhasDoExtratoComLancamentoManual)
            {
                linhaAtual++;

                if (quantidadeTotalDeRegistro > limiteAtualizacaoProgresso)
                {
                    if((linhaAtual % limiteAtualizacaoProgresso) == 0)
                    {
                        // Template whose {0} and {1} are filled by FormatarMensagemProgresso with
                        // the current line and the total.
                        mensagemBarraDeProgresso = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(linhaAtual, quantidadeTotalDeRegistro, mensagemBarraDeProgresso.FormatarMensagemProgresso(linhaAtual, quantidadeTotalDeRegistro));
                        GerarLogSerivoSeNecessario(mensagemBarraDeProgresso.FormatarMensagemProgresso(linhaAtual, quantidadeTotalDeRegistro, true));
                    }
                }
                else
                {
                    mensagemBarraDeProgresso = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}] ";
                    barraProgresso?.Invoke(linhaAtual, quantidadeTotalDeRegistro, mensagemBarraDeProgresso);
                    GerarLogSerivoSeNecessario(mensagemBarraDeProgresso.FormatarMensagemProgresso(linhaAtual, quantidadeTotalDeRegistro, true));
                }

                // One transaction per line, so a failure rolls back only that line's journal
                // entry, reconciliation and update while earlier lines stay committed.
                using var transacao = _controleDeTransacao.Crie(); try
                {
                    // A missing counterpart account throws so the line ends in the catch below and
                    // is saved with this message as its error.
                    if (string.IsNullOrEmpty(linha.ContaContabilContraPartida))
                    {
                        throw new Exception($"Erro [Faltando conta contra-partida], Processo: Adição de Lançamento Manual, Conta contábil[{linha.ContaContabil}]," +
                                            $"Data[{linha.DataContabil}], Histórico[{linha.Historico}], Valor do Lançamento[{linha.ValorLancamento}]");
                    }

                    // When no SAP statement matches, the line is skipped unchanged; it still meets
                    // the selection filter and is picked up again on a later run.
                    var dadosDoExtratoBancario = todosOsExtratosBancariosDoSap.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);

                    // Null when no configuration exists for the line's Ocorrencia; the value is
                    // passed straight to AdicionarLancamentoContabil.
                    var configuracaoCategoria = configuracaoDasCategorias.FirstOrDefault(x => x.CategoriaCodigo.Equals(linha.Ocorrencia));

                    if (dadosDoExtratoBancario is null)
                        continue;

                    var conciliacaoCodigo = dadosDoExtratoBancario.ConciliacaoCodigo;

                    // A code above zero means SAP already reconciled this statement, so no new
                    // entry is made and the line simply takes that code; otherwise the entry is
                    // created, reconciled and the line's error fields are cleared.
                    if (conciliacaoCodigo <= 0)
                    {
                        // lanctoManual is true, so the second entry line keeps
                        // ContaContabilContraPartida instead of an account filled from the
                        // category.
                        var transacaoDoSap = AdicionarLancamentoContabil(linha, configuracaoCategoria, bancos, contasBancariasDaEmpresa, dadosDoExtratoBancario, true);
                        conciliacaoCodigo = ReconciliarComTransacaoId(dadosDoExtratoBancario, transacaoDoSap, linha);
                        linha.TransacaoId = transacaoDoSap;
                        linha.LinhaId = 0;
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                    }

                    // The line is updated and the transaction completed only after every SAP call
                    // above succeeded; any exception skips Complete.
                    linha.ConciliacaoId = conciliacaoCodigo;
                    linha.Conciliado = true;
                    _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                    transacao.Complete();
                }
                catch (Exception ex)
                {
                    var erroDeExecucao = $"Erro [{ex.Message}], ao realizar a reconciliação da Conta {linha.ContaContabil}" +
                             $" Extrato Nº {linha.CodigoDoExtratoNoSap} Transação Id {linha.SboTransacaoId} Linha Nº {linha.SboTransacaoLinhaId}";
                    // The failure state is set on a copy and saved after the loop, once this
                    // line's transaction has been rolled back.
                    var linhaDoExtrato = linha.Copy();
                    GerarLogSerivoSeNecessario(erroDeExecucao);
                    linhaDoExtrato.Conciliado = false;
                    linhaDoExtrato.ConciliacaoId = 0;
                    linhaDoExtrato.TransacaoId = 0;
                    linhaDoExtrato.LinhaId = 0;
                    linhaDoExtrato.ErroNaConciliacao = true;
                    linhaDoExtrato.LogDoErro = erroDeExecucao;
                    extratosComLancamentoManualComIdDoSap.Add(linhaDoExtrato);
                    transacao.RollBack();
                }
            }

            // When every line succeeded there is nothing left to save.
            if (!extratosComLancamentoManualComIdDoSap.Any())
                return;

            // All failure copies are written in a single transaction.
            using var controleTransacao = _controleDeTransacao.Crie();
            _todosOsExtratoProcessamentoLinha.Atualizar(extratosComLancamentoManualComIdDoSap.ToArray());
            controleTransacao.Complete();
        }

        /// <summary>
        /// Returns false for an empty list; otherwise true when any configured history, after
        /// ToUpper, RemoverAcentos and RemovaSimbolos, is contained in the line's history treated
        /// the same way. Example: configured "tarifa" and line "PAG TARIFA DOC" both become upper
        /// case and Contains returns true.
        /// </summary>
        private static bool ExisteHistoricoDaLinha(ExtratoProcessamentoLinha linha, List<ExtratoConfiguracaoHistoricoContaContabil> historicos)
        {
            if (!historicos.Any())
                return false;

            var historicoDaLinha = linha.Historico.ToUpper().RemoverAcentos().RemovaSimbolos();
            return historicos.Any(h => historicoDaLinha.Contains(h.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()));
        }

        /// <summary>
        /// Builds the journal entry, sends it through Incluir and returns the code SAP gives it,
        /// which the caller stores as TransacaoId and uses for reconciliation.
        /// </summary>
        private int AdicionarLancamentoContabil(ExtratoProcessamentoLinha linha, ExtratoConfiguracaoCategoria categoria,
            List<Banco> bancos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa, ExtratoBancario extratoBancario, bool lanctoManual = false)
        {
            var detalhesDaEmpresa = _detalhesDaEmpresa.Obter();
            // The project starts from the category, is replaced by the category account's project
            // when one is found, and then by the line's trimmed project when that is not empty.
            var contaDaCategoria = ObterContaContasDaCategoria(linha, categoria);
            var projeto = categoria.Projeto; if (contaDaCategoria != null) projeto = contaDaCategoria.Projeto;
            //Atenção sempre successo a linha quando tiver um projeto informado no lancamento. Pois o aprovador no SAP pode ter alterdo o Projeto do Lancamento
            var projetoDaLinha = string.IsNullOrEmpty(linha.Projeto) ? projeto : linha.Projeto.Trim();

            // The history comes from the SAP statement, not the line, and MaxLength limits it to
            // 250 characters on SAP 10 or higher and 50 otherwise.
            var historico = _ehSap10OuSuperior
                ? extratoBancario.Historico.MaxLength(250) : extratoBancario.Historico.MaxLength(50);


            var incluirNaQuestao = new LancamentoContabil
            {
                DataVencimento = linha.DataContabil,
                DataLancamento = linha.DataContabil,
                DataReferencia = linha.DataContabil,
                Historico = historico,
            };

            if (!string.IsNullOrEmpty(projetoDaLinha))
                incluirNaQuestao.Projeto = projetoDaLinha;

            // Ref1 and the transaction code are filled only when the statement configuration flag
            // PreencheRef1NumDocumento is on.
            if (_extratoConfiguracao.PreencheRef1NumDocumento)
            {
                //Refenrente aos campos Ref1 e CodigoTransação que não vem do XML; E eles são configurados na configuração
                incluirNaQuestao.Ref1Lancamento = linha.Documento;
                incluirNaQuestao.CodigoTransacao = categoria.CodigoTransacao;
            }

            // First line: the line's own account, which is the account the SAP statement was
            // matched on.
            var primeiraLinha = new LancamentoContabilLinha
            {
                ContaContabil = linha.ContaContabil,
                Referencia = linha.Documento
            };

            var contaContabilDoSap = _todasAsContaContabilDoSap.ObterPor(linha.ContaContabil);

            // A currency is set on the first line only when the account's currency neither
            // contains CodigoMoedaCorrente nor equals the company currency.
            if (!contaContabilDoSap.Moeda.Contains(CodigoMoedaCorrente) && contaContabilDoSap.Moeda != detalhesDaEmpresa.MoedaCorrente)
                primeiraLinha.Moeda = contaContabilDoSap.Moeda;

            if (linha.ItemFormularioPadrao > 0)
                primeiraLinha.ItemDeFormularioPadrao = linha.ItemFormularioPadrao;

            // A credit on the statement debits the bank-side first line and credits the second
            // line, and a debit does the reverse, so the entry balances. Example: credit of 100
            // gives first line debit 100 and second line credit 100.
            if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito)
                primeiraLinha.ValorDebito = linha.ValorLancamento;
            else
                primeiraLinha.ValorCredito = linha.ValorLancamento;

            primeiraLinha.DataReferencia = linha.DataContabil;
            primeiraLinha.DataVencimento = linha.DataContabil;
            primeiraLinha.DataLancamento = linha.DataContabil;

            //Atenção sempre successo a linha quando tiver um projeto informado no lancamento. Pois o aprovador no SAP pode ter alterdo o Projeto do Lancamento
            if (linha.CodigoDaFilial != 0 && detalhesDaEmpresa.MultiplasFiliaisAtivada)
                primeiraLinha.FilialId = linha.CodigoDaFilial;

            if (!string.IsNullOrEmpty(projetoDaLinha))
                primeiraLinha.Projeto = projetoDaLinha;

            incluirNaQuestao.Linhas.Add(primeiraLinha);

            var segundaLinhaDoLancamento = new LancamentoContabilLinha();

            // Account and transitory account come from the category account when
            // ObterContaContasDaCategoria found one, otherwise from the category.
            var contaContabilDaCategoria = contaDaCategoria?.ContaContabil ?? categoria.ContaContabil;
            var contaTransitoria = contaDaCategoria?.ContaTransitoria ?? categoria.ContaTransitoria;

            // The second line always posts to the counterpart account here;
            // contaContabilDaCategoria below only feeds PreencherContaDoLancamentoDaCategoria and
            // the currency adjustment.
            segundaLinhaDoLancamento.ContaContabil = linha.ContaContabilContraPartida;

            //Aqui é para pegar a configuração padrão pois no concevimento tem exceções que essa conta vai ficar em branco porque na segunda linha o sistema do parceiro vai definir qual será a conta
            if (string.IsNullOrEmpty(contaContabilDaCategoria) && !string.IsNullOrEmpty(linha.ContaContabilContraPartida))
                contaContabilDaCategoria = linha.ContaContabilContraPartida;

            // Each history rule whose text is contained in the line's normalized history
            // overwrites the account, so the last matching rule wins; rules on the category
            // account run after these and override them.
            if (categoria.HistoricoContaContabil.Any())
                categoria.HistoricoContaContabil.ForEach(h =>
                {
                    if (!linha.Historico.ToUpper().RemoverAcentos().RemovaSimbolos().Contains(h.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()))
                        return;

                    // conta padrão do parâmetro
                    // categoria.Conta para o extrato.Historico
                    contaContabilDaCategoria = h.ContaContabil;
                });

            if ((contaDaCategoria?.HistoricoContaContabil.Any()) ?? false)
                contaDaCategoria?.HistoricoContaContabil.ForEach(h =>
                {
                    if (!linha.Historico.ToUpper().RemoverAcentos().RemovaSimbolos().Contains(
                        h.Historico.ToUpper().RemoverAcentos().RemovaSimbolos()))
                        return;

                    // conta padrão do parâmetro
                    // categoria.Conta para o extrato.Historico
                    contaContabilDaCategoria = h.ContaContabil;
                });

            // Only non-manual entries have the second line's account filled from category, bank
            // and transitory data.
            if (!lanctoManual)
                PreencherContaDoLancamentoDaCategoria(segundaLinhaDoLancamento, linha, contaContabilDaCategoria, bancos, contaTransitoria, contasBancariasDaEmpresa);

            segundaLinhaDoLancamento.Referencia = linha.Documento;

            if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito)
                segundaLinhaDoLancamento.ValorCredito = linha.ValorLancamento;
            else
                segundaLinhaDoLancamento.ValorDebito = linha.ValorLancamento;

            segundaLinhaDoLancamento.DataReferencia = linha.DataContabil;
            segundaLinhaDoLancamento.DataLancamento = linha.DataContabil;
            segundaLinhaDoLancamento.DataVencimento = linha.DataContabil;

            //Atenção sempre successo a linha quando tiver um projeto informado no lancamento. Pois o aprovador no SAP pode ter alterdo o Projeto do Lancamento
            if (linha.CodigoDaFilial != 0 && detalhesDaEmpresa.MultiplasFiliaisAtivada)
                segundaLinhaDoLancamento.FilialId = linha.CodigoDaFilial;

            if (!string.IsNullOrEmpty(projetoDaLinha))
                segundaLinhaDoLancamento.Projeto = projetoDaLinha;

            // PreencherProjetoEDimessoes runs after this, so the line's own non-empty project and
            // dimensions replace the ones taken from the configuration.
            AtribuirCentroDeCustoParaALinhaDoLancamento(segundaLinhaDoLancamento, categoria, contaDaCategoria);//A chamada para essa função precisa ser antes de certificar que o projeto esta aplicado nos centros de custo

            PreencherProjetoEDimessoes(segundaLinhaDoLancamento, linha);

            incluirNaQuestao.Linhas.Add(segundaLinhaDoLancamento);

            // May clear and rebuild Linhas with new currency and amounts when the two accounts use
            // different currencies.
            AjustarValoresDeLinhasComMoedasEstrangeiras(incluirNaQuestao, segundaLinhaDoLancamento, primeiraLinha, contaContabilDoSap, linha, contaContabilDaCategoria);

            var codigo = _todosOsLancamentoContabilDoSap.Incluir(incluirNaQuestao);
            return codigo;
        }

        /// <summary>
        /// Makes no change when both accounts share a currency or either uses CodigoMoedaCorrente.
        /// Otherwise a bank account in the company currency means the category account is foreign,
        /// and a category account in the company currency means the bank account is foreign; when
        /// neither holds, nothing changes.
        /// </summary>
        private void AjustarValoresDeLinhasComMoedasEstrangeiras(LancamentoContabil lancamentoContabil, LancamentoContabilLinha linhaDaCategoria, LancamentoContabilLinha linhaDoBanco, ContaContabilDoSap contaCotabilDoBanco, ExtratoProcessamentoLinha linha, string contaContabilDaCategoria)
        {
            var contaContabilCategoria = _todasAsContaContabilDoSap.ObterPor(contaContabilDaCategoria);
            
            if (contaContabilCategoria.Moeda == contaCotabilDoBanco.Moeda || 
                            contaContabilCategoria.Moeda == CodigoMoedaCorrente ||
                                contaCotabilDoBanco.Moeda == CodigoMoedaCorrente)
                return;

            if (contaCotabilDoBanco.Moeda == _detalhesDaEmpresa.Obter().MoedaCorrente)
                AjustarValorParaLinhaCategoriaEstrangeira(lancamentoContabil, linhaDaCategoria, linhaDoBanco, linha, contaContabilCategoria);

            if (contaContabilCategoria.Moeda == _detalhesDaEmpresa.Obter().MoedaCorrente)
                AjustarValorParaLinhaBancoEstrangeira(lancamentoContabil, linhaDaCategoria, linhaDoBanco, contaCotabilDoBanco, linha);
        }

        /// <summary>
        /// The statement amount is treated as local and divided by the rate for the category
        /// currency at DateTime.Now, not the posting date; with no rate found 1 is used, so foreign
        /// equals local. Example: 500 with rate 5 gives 100 on both lines. Lines are re-added bank
        /// first, then category.
        /// </summary>
        private void AjustarValorParaLinhaCategoriaEstrangeira(LancamentoContabil lancamentoContabil, LancamentoContabilLinha linhaDaCategoria, LancamentoContabilLinha linhaDoBanco, ExtratoProcessamentoLinha linha, ContaContabilDoSap contaContabilCategoria)
        {
            var taxasDeCambios = _todasAsTaxaDeCambio.ObterPor(new List<string> { contaContabilCategoria.Moeda }, DateTime.Now);
            var taxa = taxasDeCambios.FirstOrDefault() ?? new TaxaDeCambio { Taxa = 1 };

            lancamentoContabil.Linhas.Clear();

            linhaDoBanco.Moeda = linhaDaCategoria.Moeda;

            if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito)
            {
                linhaDaCategoria.ValorCreditoEstrangeiro = linha.ValorLancamento / taxa.Taxa;
                linhaDoBanco.ValorDebitoEstrangeiro = linha.ValorLancamento / taxa.Taxa;

                lancamentoContabil.Linhas.Add(linhaDoBanco);
                lancamentoContabil.Linhas.Add(linhaDaCategoria);
            }
            else
            {
                linhaDaCategoria.ValorDebitoEstrangeiro = linha.ValorLancamento / taxa.Taxa;
                linhaDoBanco.ValorCreditoEstrangeiro = linha.ValorLancamento / taxa.Taxa;

                lancamentoContabil.Linhas.Add(linhaDoBanco);
                lancamentoContabil.Linhas.Add(linhaDaCategoria);
            }
        }

        /// <summary>
        /// Here the statement amount is the foreign amount and the local amount is amount times the
        /// rate at DateTime.Now. Example: 100 with rate 5.2 gives foreign 100 and local 520 on both
        /// lines, the category line taking the bank currency.
        /// </summary>
        private void AjustarValorParaLinhaBancoEstrangeira(LancamentoContabil lancamentoContabil, LancamentoContabilLinha linhaDaCategoria, LancamentoContabilLinha linhaDoBanco, ContaContabilDoSap contaCotabilDoBanco, ExtratoProcessamentoLinha linha)
        {
            var taxasDeCambios = _todasAsTaxaDeCambio.ObterPor(new List<string> { contaCotabilDoBanco.Moeda }, DateTime.Now);
            var taxa = taxasDeCambios.FirstOrDefault() ?? new TaxaDeCambio ();

            lancamentoContabil.Linhas.Clear();

            linhaDaCategoria.Moeda = linhaDoBanco.Moeda;

            if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito)
            {
                linhaDaCategoria.ValorCreditoEstrangeiro = linha.ValorLancamento;
                linhaDoBanco.ValorDebitoEstrangeiro = linha.ValorLancamento;
                linhaDaCategoria.ValorCredito = linha.ValorLancamento * taxa.Taxa;
                linhaDoBanco.ValorDebito = linha.ValorLancamento * taxa.Taxa;

                lancamentoContabil.Linhas.Add(linhaDoBanco);
                lancamentoContabil.Linhas.Add(linhaDaCategoria);
            }
            else
            {
                linhaDaCategoria.ValorDebitoEstrangeiro = linha.ValorLancamento;
                linhaDoBanco.ValorCreditoEstrangeiro = linha.ValorLancamento;
                linhaDaCategoria.ValorDebito = linha.ValorLancamento * taxa.Taxa;
                linhaDoBanco.ValorCredito = linha.ValorLancamento * taxa.Taxa;

                lancamentoContabil.Linhas.Add(linhaDoBanco);
                lancamentoContabil.Linhas.Add(linhaDaCategoria);
            }
        }

        /// <summary>
        /// Dimensions come from the category account when given, else from the category; null
        /// becomes empty and only non-blank values are assigned, so a blank value leaves the line's
        /// current one in place.
        /// </summary>
        private void AtribuirCentroDeCustoParaALinhaDoLancamento(LancamentoContabilLinha lancamentoContabilLinha, ExtratoConfiguracaoCategoria categoria, ExtratoConfiguracaoCategoriaConta contaDaCategoria)
        {
            var centrosDeCusto = contaDaCategoria == null ? categoria.Dimensao1 ?? "" : contaDaCategoria.Dimensao1 ?? "";
            var centroDeCusto2 = contaDaCategoria == null ? categoria.Dimensao2 ?? "" : contaDaCategoria.Dimensao2 ?? "";
            var centroDeCusto3 = contaDaCategoria == null ? categoria.Dimensao3 ?? "" : contaDaCategoria.Dimensao3 ?? "";
            var centroDeCusto4 = contaDaCategoria == null ? categoria.Dimensao4 ?? "" : contaDaCategoria.Dimensao4 ?? "";
            var centroDeCusto5 = contaDaCategoria == null ? categoria.Dimensao5 ?? "" : contaDaCategoria.Dimensao5 ?? "";

            if (!string.IsNullOrWhiteSpace(centrosDeCusto)) lancamentoContabilLinha.CentroDeCusto = centrosDeCusto;
            if (!string.IsNullOrWhiteSpace(centroDeCusto2)) lancamentoContabilLinha.CentroDeCusto2 = centroDeCusto2;
            if (!string.IsNullOrWhiteSpace(centroDeCusto3)) lancamentoContabilLinha.CentroDeCusto3 = centroDeCusto3;
            if (!string.IsNullOrWhiteSpace(centroDeCusto4)) lancamentoContabilLinha.CentroDeCusto4 = centroDeCusto4;
            if (!string.IsNullOrWhiteSpace(centroDeCusto5)) lancamentoContabilLinha.CentroDeCusto5 = centroDeCusto5;
        }

        /// <summary>
        /// Same rule as AtribuirCentroDeCustoParaALinhaDoLancamento, applied to a pre-entry line.
        /// </summary>
        private void AtribuirCentroDeCustoParaALinhaDoLancamentoPreLancamento(PreLancamentoContabilLinha lancamentoContabilLinha, ExtratoConfiguracaoCategoria categoria, ExtratoConfiguracaoCategoriaConta contaDaCategoria)
        {
            var centrosDeCusto = contaDaCategoria == null ? categoria.Dimensao1 ?? "" : contaDaCategoria.Dimensao1 ?? "";
            var centroDeCusto2 = contaDaCategoria == null ? categoria.Dimensao2 ?? "" : contaDaCategoria.Dimensao2 ?? "";
            var centroDeCusto3 = contaDaCategoria == null ? categoria.Dimensao3 ?? "" : contaDaCategoria.Dimensao3 ?? "";
            var centroDeCusto4 = contaDaCategoria == null ? categoria.Dimensao4 ?? "" : contaDaCategoria.Dimensao4 ?? "";
            var centroDeCusto5 = contaDaCategoria == null ? categoria.Dimensao5 ?? "" : contaDaCategoria.Dimensao5 ?? "";

            if (!string.IsNullOrWhiteSpace(centrosDeCusto)) lancamentoContabilLinha.CentroDeCusto = centrosDeCusto;
            if (!string.IsNullOrWhiteSpace(centroDeCusto2)) lancamentoContabilLinha.CentroDeCusto2 = centroDeCusto2;
            if (!string.IsNullOrWhiteSpace(centroDeCusto3)) lancamentoContabilLinha.CentroDeCusto3 = centroDeCusto3;
            if (!string.IsNullOrWhiteSpace(centroDeCusto4)) lancamentoContabilLinha.CentroDeCusto4 = centroDeCusto4;
            if (!string.IsNullOrWhiteSpace(centroDeCusto5)) lancamentoContabilLinha.CentroDeCusto5 = centroDeCusto5;
        }

        /// <summary>
        /// Copies each non-empty project and dimension of the statement line onto the entry line,
        /// overriding any value set from the configuration; empty values leave the entry line
        /// unchanged.
        /// </summary>
        private static void PreencherProjetoEDimessoes(LancamentoContabilLinha lancamentoContabilLinha, ExtratoProcessamentoLinha linhaExtrato)
        {
            if (!string.IsNullOrEmpty(linhaExtrato.Projeto))
                lancamentoContabilLinha.Projeto = linhaExtrato.Projeto;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao1))
                lancamentoContabilLinha.CentroDeCusto = linhaExtrato.Dimensao1;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao2))
                lancamentoContabilLinha.CentroDeCusto2 = linhaExtrato.Dimensao2;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao3))
                lancamentoContabilLinha.CentroDeCusto3 = linhaExtrato.Dimensao3;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao4))
                lancamentoContabilLinha.CentroDeCusto4 = linhaExtrato.Dimensao4;

            if (!string.IsNullOrEmpty(linhaExtrato.Dimensao5))
                lancamentoContabilLinha.CentroDeCusto5 = linhaExtrato.Dimensao5;
        }
    }
}
