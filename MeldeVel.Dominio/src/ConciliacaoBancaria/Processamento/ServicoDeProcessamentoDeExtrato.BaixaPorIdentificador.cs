/*
 * Matches bank-statement credit lines meant to settle receivables to customers by their statement
 * identifier, ignoring leading zeros, then posts a receipt in the accounting system for each
 * matched line and reconciles it with the bank statement entry. The main method reloads the lines
 * and filters them with ObterLinhasParaLancamentos. It then resolves partners by identifier and
 * loads open installments and statement entries once, before the loop. Each line runs in its own
 * transaction: it picks an open installment, or builds an on-account receipt when the line allows
 * it, then posts the receipt built by ObterContasAReceber and reconciles it. Reconciled, failed
 * and unidentified lines are collected and saved together in a final transaction.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Builds the customer receipt from the statement line and the chosen installment. The
        /// transfer amount is the installment balance, and every receipt date comes from the line's
        /// posting date. When gerarContasAReceberPorConta is true, parcela is a placeholder built
        /// by the caller, so no invoice note is attached and the receipt is posted on account.
        /// Otherwise the note pays the installment's whole balance.
        /// </summary>
        private ContaReceber ObterContasAReceber(ExtratoProcessamentoLinha linha, DocumentoImpressao parcela, bool gerarContasAReceberPorConta)
        {
            var contaAReceber = new ContaReceber
            {
                TipoObjeto = ContaReceberTipoEnum.Cliente,
                ParceiroCodigo = parcela.ParceiroCodigo,
                ParceiroNome = parcela.ParceiroNome,
                ObservacaoDiario = linha.Historico,
                Transferencia = new ContaAReceberTransferencia
                {
                    ValorTotal = parcela.SaldoDaParcela,
                    DataTransferencia = linha.DataContabil,
                    ContaContabil = linha.ContaContabil
                },
                FilialCodigo = parcela.FilialCodigo,
                DataLancamento = linha.DataLancamento,
                DataDocumento = linha.DataLancamento,
                DataVencimento = linha.DataLancamento
            };
            if (!gerarContasAReceberPorConta)
            {
                var nota = new ContaReceberNota
                {
                    DocumentoId = parcela.DocumentoId,
                    TipoDocumento = parcela.DocumentoTipo,
                    ParcelaId = parcela.ParcelaId,
                    ValorPago = parcela.SaldoDaParcela
                };
                contaAReceber.Notas.Add(nota);
            }

            return contaAReceber;
        }

        /// <summary>
        /// Keeps only credit lines meant to settle receivables whose criterion is in the given
        /// list, and that are neither flagged as reconciled nor carry a reconciliation id
        /// (ConciliacaoId of zero or less).
        /// </summary>
        private List<ExtratoProcessamentoLinha> ObterLinhasParaLancamentos(ExtratoProcessamento extratoProcessamento,
            List<ExtratoCriterioConciliacaoEnum> criterioDeConciliacao)
        {
            return extratoProcessamento.Linhas.Where(x =>
                                                x.TipoDeLancamentoEnum == ExtratoTipoLancamentoEnum.LiquidarContasAReceber &&
                                                x.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Credito &&
                                                criterioDeConciliacao.Contains(x.CriterioDaConciliacaoEnum) &&
                                                !x.Conciliado && 0 >= x.ConciliacaoId
                                            ).ToList();
        }

        /// <summary>
        /// Fetches the bank statement entries for all lines in one call, passing the lines'
        /// statement sequences and accounting accounts. The caller pairs each line with its entry
        /// on both values. An empty input returns an empty list without querying.
        /// </summary>
        private List<ExtratoBancario> ObterExtratoBancario(List<ExtratoProcessamentoLinha> linhasParaLancamento)
        {
            List<ExtratoBancario> extratoBancario = new List<ExtratoBancario>();
            if (!linhasParaLancamento.Any()) return extratoBancario;

            var contasContabeis = linhasParaLancamento.Select(x => x.ContaContabil).ToList();

            var sequencia = linhasParaLancamento.Select(x => x.CodigoDoExtratoNoSap).ToList();

            extratoBancario = _todosOsSboExtratoBancario.ObterPor(sequencia, contasContabeis);

            return extratoBancario;
        }

        private List<DocumentoImpressao> ObterParcelasEmAbertos(List<ExtratoProcessamentoLinha> linhasParaLancamento,
            EmpresaLocal empresaLocal,
            IEnumerable<KeyValuePair<string, Parceiros.Parceiro>> parceirosComIdentificador)
        {
            List<DocumentoImpressao> documentosImpressao = new List<DocumentoImpressao>();

            if (!linhasParaLancamento.Any()) return documentosImpressao;

            // First query: open installments of the identified partners. The due date range is
            // cleared so that date matching happens per line in the caller. Partner codes are
            // deduplicated, and only positive balances are kept.
            var filtro = ObterFiltroDocumentoImpressao(linhasParaLancamento, false);
            filtro.DataVencimentoFinal = null;
            filtro.DataVencimentoInicial = null;
            filtro.ParceirosCodigos = parceirosComIdentificador.GroupBy(p => p.Value.Codigo).Select(p => p.Key).ToList();

            documentosImpressao = _servicoDeDocumentoImpressao.ObterPor(empresaLocal, filtro)
                .Where(x => x.SaldoDaParcela > 0)
                .ToList();

            // Second query, through ObterPorLcmEmAberto, uses the filter built with true and the
            // same partner codes. Its results are appended to the first list, so both sources are
            // candidates in the matching loop.
            filtro = ObterFiltroDocumentoImpressao(linhasParaLancamento, true);
            filtro.DataVencimentoFinal = null;
            filtro.DataVencimentoInicial = null;
            filtro.ParceirosCodigos = parceirosComIdentificador.Select(p => p.Value.Codigo).ToList();
            documentosImpressao.AddRange(_servicoDeDocumentoImpressao.ObterPorLcmEmAberto(empresaLocal, filtro));

            return documentosImpressao;
        }

        private void ProcessarBaixaDeContasAReceberEGerarCreditoMovimentoNaoIdentificadoPorIdentificador(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            // Collects every line whose state changed in this run (reconciled, failed or without a
            // partner) for the single batch update at the end. Lines skipped with continue are
            // never added and keep their stored state.
            var linhasAComConflito = new List<ExtratoProcessamentoLinha>();
            List<ExtratoCriterioConciliacaoEnum> criterios = new List<ExtratoCriterioConciliacaoEnum>
            {
                ExtratoCriterioConciliacaoEnum.DataEValor,
                ExtratoCriterioConciliacaoEnum.DataValorEIdentificador,
                ExtratoCriterioConciliacaoEnum.ValorEIdentificador
            };

            // Reloads the lines from storage, so the filter below works on the stored
            // reconciliation flags and ids.
            extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);

            var linhasParaLancamento = ObterLinhasParaLancamentos(extratoProcessamento, criterios);

            if (!linhasParaLancamento.Any()) return;

            // Distinct identifiers, so each one is sent only once in the partner query.
            var identificadores = linhasParaLancamento.GroupBy(l => l.CodigoIdentificadorExtrato).Select(l => l.Key).ToList();

            var parceiros = _servicoDeParceiro.ObterPor(new FiltroParceiro { IdentificadoresExtrato = identificadores });

            // Partner identifiers with leading zeros removed, empty results dropped and duplicates
            // merged. For example "000123" and "123" both become "123", and an identifier made
            // only of zeros is dropped.
            var identificadoParceiro = parceiros.Select(p => p.IdentifiacdorExtrato.TrimStart('0')).Where(v => !string.IsNullOrEmpty(v)).GroupBy(v => v).Select(c => c.Key)
                .ToList();

            var criteriosPermitidos = new List<ExtratoCriterioConciliacaoEnum>
            {
                ExtratoCriterioConciliacaoEnum.DataValorEIdentificador,
                ExtratoCriterioConciliacaoEnum.ValorEIdentificador
            };

            // Only the criteria that use the identifier mark a line as having no partner. A
            // DataEValor line with no matching partner is neither flagged here nor kept by the
            // filter below, so it stays unchanged. A null line identifier never matches, because
            // the null-conditional yields null and the list holds no null.
            var nãoIdentificadoParceiros = linhasParaLancamento.Where(l => !identificadoParceiro.Contains(l.CodigoIdentificadorExtrato?.TrimStart('0')) && criteriosPermitidos.Contains(l.CriterioDaConciliacaoEnum)).ToList();

            nãoIdentificadoParceiros.ForEach(linha => {
                linha.NaoIdentificadoParceiro = true;
                linha.LogDoErro = $"Não foi identificado o Parceiro para o código Identificador [{linha.CodigoIdentificadorExtrato}]";
                GerarLogSerivoSeNecessario(linha.LogDoErro);
                // These lines are not treated as errors and stay unreconciled. They are saved with
                // only the flag and the message.
                linha.ErroNaConciliacao = false;
                linha.Conciliado = false;
            });
            linhasAComConflito.AddRange(nãoIdentificadoParceiros);

            // From here on, only lines whose trimmed identifier belongs to a known partner are
            // processed, whatever their criterion.
            linhasParaLancamento = linhasParaLancamento.Where(l => identificadoParceiro.Contains(l.CodigoIdentificadorExtrato?.TrimStart('0'))).ToList();

            var detalheDaEmpresa = _detalhesDaEmpresa.Obter();

            var empresaLocal = new EmpresaLocal
            {
                BancoDeDados = _empresaDoSapConectada.CompanyDb
            };

            // Pairs each partner with its trimmed identifier. The sequence is lazy, so it is
            // evaluated again in ObterParcelasEmAbertos and in every lookup inside the loop.
            var parceirosComIdentificador = parceiros.Where(p => identificadoParceiro.Contains(p.IdentifiacdorExtrato.TrimStart('0'))).Select(p => new KeyValuePair<string, Parceiros.Parceiro>(p.IdentifiacdorExtrato.TrimStart('0'), p));
            var documentosImpressao = ObterParcelasEmAbertos(linhasParaLancamento, empresaLocal, parceirosComIdentificador);

            var extratoBancarios = ObterExtratoBancario(linhasParaLancamento);

            var indice = 0;
            var total = linhasParaLancamento.Count;
            string mensagem = $"Reconciliando os extratos com liquidação contas a receber do arquivo [{extratoProcessamento.Id} - {extratoProcessamento.Descricao}] ";
            barraProgresso?.Invoke(indice, total, mensagem);
            GerarLogSerivoSeNecessario(mensagem);
            var limite = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var linha in linhasParaLancamento)
            {
                indice++;
                // With more lines than the limit, progress is reported on every limite-th line
                // with a counter message. For example, with limite 50 and 120 lines, reports come
                // at 50 and 100. Otherwise each line is reported with its account, value and
                // history.
                if (total > limite)
                {
                    if (indice % limite == 0)
                    {
                        mensagem = "Extrados Reconciliados {0} de {1} ";
                        barraProgresso?.Invoke(indice, total, mensagem.FormatarMensagemProgresso(indice, total));
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(indice, total, true));
                    }
                }
                else
                {
                    mensagem = $"Reconciliando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}]";
                    barraProgresso?.Invoke(indice, total, mensagem);
                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(indice, total, true));
                }

                // The entry must match both the sequence and the account. A line without one is
                // skipped and not saved.
                var extratoBancario = extratoBancarios.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);

                if (null == extratoBancario)
                {
                    continue;
                }

                // Each line gets its own transaction, so a failure affects only that line. A
                // continue inside the block leaves without Complete, and that line is not saved.
                using (var controleTransacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        int conciliacaoId = extratoBancario.ConciliacaoCodigo;
                        // A positive reconciliation code means the statement entry is already
                        // reconciled in the accounting system. The line is then only marked
                        // reconciled with that code, and no receipt is posted.
                        if (0 >= conciliacaoId)
                        {
                            var parcelas = new List<DocumentoImpressao>();

                            // Keys in parceirosComIdentificador hold the partner identifier with
                            // leading zeros trimmed, and are compared here with the line identifier
                            // trimmed the same way.
                            var parceiroComIdentificador = parceirosComIdentificador.FirstOrDefault(c => c.Key == linha.CodigoIdentificadorExtrato?.TrimStart('0')).Value;

                            if (parceiroComIdentificador == null)
                            {
                                continue;
                            }

                            // DataEValor and DataValorEIdentificador need the installment's due
                            // date to equal the line's posting date and its balance to equal the
                            // line value exactly. ValorEIdentificador needs only the value. With
                            // multiple branches enabled, the branch must match too.
                            switch (linha.CriterioDaConciliacaoEnum)
                            {
                                case ExtratoCriterioConciliacaoEnum.DataEValor:
                                case ExtratoCriterioConciliacaoEnum.DataValorEIdentificador:
                                    parcelas = detalheDaEmpresa.MultiplasFiliaisAtivada
                                        ? documentosImpressao.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.DataVencimento == linha.DataLancamento && c.SaldoDaParcela == linha.ValorLancamento && c.FilialCodigo == linha.CodigoDaFilial).ToList()
                                        : documentosImpressao.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.DataVencimento == linha.DataLancamento && c.SaldoDaParcela == linha.ValorLancamento).ToList();
                                    break;

                                case ExtratoCriterioConciliacaoEnum.ValorEIdentificador:
                                    parcelas = detalheDaEmpresa.MultiplasFiliaisAtivada
                                        ? documentosImpressao.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.SaldoDaParcela == linha.ValorLancamento && c.FilialCodigo == linha.CodigoDaFilial).ToList()
                                        : documentosImpressao.Where(c => c.ParceiroCodigo == parceiroComIdentificador.Codigo && c.SaldoDaParcela == linha.ValorLancamento).ToList();
                                    break;
                            }

                            // When several installments qualify, the one with the earliest
                            // DataLancamento is settled.
                            var parcela = parcelas.OrderBy(p => p.DataLancamento).FirstOrDefault();

                            // When no installment matches and the line asks for a credit for
                            // unidentified records, a placeholder installment is built from the
                            // partner and the line value. ObterContasAReceber then posts an
                            // on-account receipt for the full amount.
                            var gerarContasAReceberPorConta = parcela == null && linha.TipoGerarCreditoRegistroNaoIdentificadoEnum == ExtratoGerarCreditoRegistroNaoIdentificadoEnum.Sim;
                            if (gerarContasAReceberPorConta)
                            {
                                parcela = new DocumentoImpressao
                                {
                                    ParceiroCodigo = parceiroComIdentificador.Codigo,
                                    ParceiroNome = parceiroComIdentificador.RazaoSocial,
                                    SaldoDaParcela = linha.ValorLancamento,
                                    FilialCodigo = linha.CodigoDaFilial
                                };
                            }

                            // No installment and no on-account credit allowed: the line is left
                            // untouched.
                            if (null == parcela && !gerarContasAReceberPorConta)
                            {
                                continue;
                            }

                            var contasAReceber = ObterContasAReceber(linha, parcela, gerarContasAReceberPorConta);

                            _todosOsContasAReceberDoSap.Incluir(contasAReceber, null);

                            // The receipt is reread by the NumeroInterno of the posted object, to
                            // get the document number and transaction id that the reconciliation
                            // and the error path use.
                            var contaAReceberNoSap = _todosOsContasAReceberDoSap.ObterPor(contasAReceber.NumeroInterno, null);

                            linha.CodigoContaAReceber = contaAReceberNoSap.NumeroInterno;
                            linha.TransacaoId = contaAReceberNoSap.TransacaoId;
                            // The reconciliation id returned here is the one stored on the line
                            // below.
                            conciliacaoId = ReconciliarComTransacaoId(extratoBancario, linha.TransacaoId, linha);
                            if (!gerarContasAReceberPorConta)
                            {
                                // Removing the settled installment keeps a later line from
                                // matching it again. For example, two credits of 100 for one
                                // partner with two open installments of 100 settle different
                                // installments, the earliest first.
                                documentosImpressao.Remove(parcela);
                            }
                        }
                        // Clears any earlier error on the line, since it is now reconciled.
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        linha.ConciliacaoId = conciliacaoId;
                        linha.Conciliado = true;
                        linhasAComConflito.Add(linha);

                        controleTransacao.Complete();
                    }
                    catch (Exception ex)
                    {
                        // The receipt may already exist in the accounting system outside this
                        // transaction, so it is cancelled explicitly. CodigoContaAReceber is zero
                        // if the failure came before the receipt was posted, and nothing is cancelled.
                        controleTransacao.RollBack();
                        // Cancels the receipt only when the line holds a positive receipt number.
                        if (linha.CodigoContaAReceber > 0)
                            _todosOsContasAReceberDoSap.Cancelar(new ContaReceber
                            {
                                DocNumero = linha.CodigoContaAReceber
                            }, null);

                        var mensagemErro = $"Erro [{ex.Message}], ao realizar baixa de Contas a Receber para a conta {linha.ContaContabil}, categoria {linha.Categoria}, Valor {linha.ValorLancamento}";
                        GerarLogSerivoSeNecessario(mensagemErro);
                        // The failure is recorded on a copy with the reconciliation id and receipt
                        // number set to zero. That copy, not the line itself, is what gets saved.
                        var lin = linha.Copy();
                        lin.ConciliacaoId = 0;
                        lin.CodigoContaAReceber = 0;
                        lin.ErroNaConciliacao = true;
                        lin.LogDoErro = mensagemErro;
                        linhasAComConflito.Add(lin);
                    }
                }
            }

            // When nothing changed, no update transaction is opened.
            if (!linhasAComConflito.Any()) return;

            // All collected lines are saved in one transaction, separate from the per-line ones.
            using (var controleTransacao = _controleDeTransacao.Crie())
            {
                _todosOsExtratoProcessamentoLinha.Atualizar(linhasAComConflito.ToArray());

                controleTransacao.Complete();
            }
        }
    }
}
