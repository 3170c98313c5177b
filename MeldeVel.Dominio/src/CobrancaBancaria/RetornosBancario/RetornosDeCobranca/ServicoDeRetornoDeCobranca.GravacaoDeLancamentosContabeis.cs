/*
 * Posts accounting journal entries for a bank collection return and then updates the return's
 * processing status. AdicionarTotalDoRetornoComoLancamentoContabilSeNecessario builds a balanced
 * pair of lines for the bank debit that is not covered by the manual amount. It tags those lines
 * with the contract's form item, stamps the project, date and branch, and passes them to
 * PrepararEGravarLancamentosContabeis. That method splits lines by branch, project and date,
 * merges them per account, builds each entry through PrepararLancamentoContabil, posts it, and
 * records a link row for the return. AtualizarRetornoComoProcessado reloads the return and sets
 * its status from the error count and any pending occurrences.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dominio.CobrancaBancaria.ContratrosBancario;
    using Dominio.CobrancaBancaria.Empresa;
    using global::MeldeVel.Infra.Tipos.Extensoes;
    using global::MeldeVel.Infra.Arquivos.CobrancaBancaria;
    using Sbo.ContasContabils;
    using Sbo.LancamentosContabil;

    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Sets the contract's default form item on each line whose first matching fetched account
        /// (by account or counterpart code) is flagged as cash-flow relevant. Lines are changed in
        /// place.
        /// </summary>
        private void PreencherItemDoFormularioParaAsLinhasDoLancamento(List<List<LancamentoContabilLinha>> colecaoDeListaDeLcmLinha, ContratoBancario contratoBancario, EmpresaLocal empresaLocal)
        {
            // Grouping by the (account, counterpart) pair removes repeated pairs only, so the same
            // code can still reach the lookup more than once through the two AddRange calls.
            var chaveContaPorLinha = colecaoDeListaDeLcmLinha.SelectMany(x => x).GroupBy(x => new { x.ContaContabil, x.ContaContrapartida }).Select(x => new { x.Key.ContaContabil, ContaContrapartida = x.Key.ContaContrapartida }).ToList();
            var arrayContaContabil = new List<string>();
            arrayContaContabil.AddRange(chaveContaPorLinha.Where(c => !string.IsNullOrEmpty(c.ContaContabil)).Select(x => x.ContaContabil).ToList());
            arrayContaContabil.AddRange(chaveContaPorLinha.Where(c => !string.IsNullOrEmpty(c.ContaContrapartida)).Select(x => x.ContaContrapartida).ToList());
            // A single lookup for every account and counterpart code serves all lines in the
            // nested loop below.
            var contasDoSap = _todasAsContaContabilDoSap.ObterPor(arrayContaContabil, empresaLocal.BancoDeDados);
            colecaoDeListaDeLcmLinha.ForEach(lista =>
            {
                lista.ForEach(linha =>
                {
                    // Only the first fetched account matching either code is checked. If it is not
                    // cash-flow relevant, the line stays untagged even when its other code would
                    // qualify.
                    var contaContabilDoSap = contasDoSap.FirstOrDefault(x => x.Codigo == linha.ContaContabil || x.Codigo == linha.ContaContrapartida);
                    if (contaContabilDoSap != null && contaContabilDoSap.EhReleventeFluxoCaixa)
                    {
                        linha.ItemDeFormularioPadrao = contratoBancario.ItemDeFormularioPadrao;
                    }
                });
            });
        }

        private void AdicionarTotalDoRetornoComoLancamentoContabilSeNecessario(EmpresaLocal empresaLocal, RetornoCobranca retornoCobranca, ContratoBancario contratoBancario)
        {
            // Only the part of the bank debit not entered manually is posted. For example, 150 −
            // 100 gives 50.
            var debitoDoBanco = retornoCobranca.DebitoDoBanco - retornoCobranca.DebitoDoBancoManual;

            // Nothing is posted unless the return is set to manual mode and a nonzero difference
            // remains.
            if (!retornoCobranca.DefinirManual || debitoDoBanco == 0)
            {
                return;
            }

            var historianoParaDiario = this.ObterObservacaoParaDiario(retornoCobranca);

            var cLancamentoContabilLinhasTotalDoRetorno = new List<LancamentoContabilLinha>();
            // A negative difference reverses the sides. With −30, the contract account is debited
            // 30 and the write-off account is credited 30.
            if (debitoDoBanco < decimal.Zero)
            {
                debitoDoBanco = Math.Abs(debitoDoBanco);
                cLancamentoContabilLinhasTotalDoRetorno.Add(new LancamentoContabilLinha
                {
                    ContaContabil = contratoBancario.ContaContabil,
                    ValorCredito = 0,
                    ValorDebito = debitoDoBanco
                });

                cLancamentoContabilLinhasTotalDoRetorno.Add(new LancamentoContabilLinha
                {
                    ContaContabil = contratoBancario.ContaContabilBaixa,
                    ValorCredito = debitoDoBanco,
                    ValorDebito = 0
                });
            }
            else
            {
                // A positive difference credits the contract account and debits the write-off
                // account by the same amount, so the pair always balances.
                debitoDoBanco = Math.Abs(debitoDoBanco);
                cLancamentoContabilLinhasTotalDoRetorno.Add(new LancamentoContabilLinha
                {
                    ContaContabil = contratoBancario.ContaContabil,
                    ValorCredito = debitoDoBanco,
                    ValorDebito = 0
                });
                cLancamentoContabilLinhasTotalDoRetorno.Add(new LancamentoContabilLinha
                {
                    ContaContabil = contratoBancario.ContaContabilBaixa,
                    ValorCredito = 0,
                    ValorDebito = debitoDoBanco
                });
            }

            this.PreencherItemDoFormularioParaAsLinhasDoLancamento(new List<List<LancamentoContabilLinha>> { cLancamentoContabilLinhasTotalDoRetorno }, contratoBancario, empresaLocal);
            // The lines are dated now rather than by any occurrence date. The new lines have
            // FilialId 0, so they take the local company's branch.
            PreencherProjetoEData(contratoBancario.Projeto, DateTime.Now, empresaLocal.CodigoDaFilial, cLancamentoContabilLinhasTotalDoRetorno);

            this.PrepararEGravarLancamentosContabeis(empresaLocal, retornoCobranca, contratoBancario, historianoParaDiario, cLancamentoContabilLinhasTotalDoRetorno);
        }

        /// <summary>
        /// Each list passed in is segmented independently, and each segment becomes its own journal
        /// entry and link row.
        /// </summary>
        private void PrepararEGravarLancamentosContabeis(EmpresaLocal empresaLocal, RetornoCobranca retornoCobranca, ContratoBancario contratoBancario, string historicoParaDiario, params List<LancamentoContabilLinha>[] listaLancamentoContabilLinhas)
        {
            foreach (var linhasAgrupadasPorDataEProjeto in listaLancamentoContabilLinhas)
            {
                // Lines that share branch, project and date belong in one entry. Differing dates
                // in one list produce separate entries.
                var lancamentoLinhasSegmentados = linhasAgrupadasPorDataEProjeto.GroupBy(c => new { filialId = c.FilialId, projeto = c.Projeto, DataLancamento = c.DataLancamento });

                foreach (var linhas in lancamentoLinhasSegmentados)
                {
                    // The filter on the original list reproduces the group's members. Lines with
                    // the same account and form item then merge, so credits of 10 and 5 on one
                    // account become a single credit of 15. The merged lines keep only account,
                    // form item and amounts; project, date and branch are reapplied later in
                    // PrepararLancamentoContabil.
                    var consolidadoDeLinhas = linhasAgrupadasPorDataEProjeto.Where(x => x.FilialId == linhas.Key.filialId && x.Projeto == linhas.Key.projeto && x.DataLancamento == linhas.Key.DataLancamento).
                        GroupBy(obj => new { obj.ContaContabil, obj.ItemDeFormularioPadrao }).Select(g => new LancamentoContabilLinha
                        {
                            ContaContabil = g.Key.ContaContabil,
                            ItemDeFormularioPadrao = g.Key.ItemDeFormularioPadrao,
                            ValorCredito = g.Sum(l => l.ValorCredito),
                            ValorDebito = g.Sum(l => l.ValorDebito)
                        });

                    // Materialized once so that the zero check, the entry and the totals all use
                    // the same consolidated lines.
                    var cClancamentoContabilLinhas = consolidadoDeLinhas.ToList();

                    // A segment whose credits plus debits total zero is skipped only when the
                    // return asks to omit entries with no value.
                    if (cClancamentoContabilLinhas.Sum(c => c.ValorCredito + c.ValorDebito) == 0 && retornoCobranca.NaoAdicionarLancamentoSemValor)
                    {
                        continue;
                    }

                    var lancamentoContabil = this.PrepararLancamentoContabil(empresaLocal, retornoCobranca, contratoBancario, cClancamentoContabilLinhas, linhas.Key.DataLancamento, historicoParaDiario, linhas.Key.projeto, linhas.Key.filialId);

                    // The entry is posted first. Its returned id is then stored in a link row
                    // carrying this segment's debit and credit totals and date.
                    var lancamentoContabilId = _todosOsLancamentoContabilDoSap.Incluir(lancamentoContabil, empresaLocal);

                    var retornoCobrancaLancamento = new RetornoCobrancaLancamento
                    {
                        LancamentoContabilId = lancamentoContabilId,
                        RetornoId = retornoCobranca.Codigo,
                        TotalDebito = cClancamentoContabilLinhas.Sum(c => c.ValorDebito),
                        TotalCredito = cClancamentoContabilLinhas.Sum(c => c.ValorCredito),
                        DataLancamento = linhas.Key.DataLancamento
                    };
                    this._todosOsRetornoCobrancaLancamento.Incluir(new List<RetornoCobrancaLancamento>() { retornoCobrancaLancamento });
                }
            }
        }

        /// <summary>
        /// Builds one unsaved entry whose due, posting and reference dates all equal the segment
        /// date. The header gets the project only when it is non-empty, while every line receives
        /// projetoCodigo as given.
        /// </summary>
        private LancamentoContabil PrepararLancamentoContabil(EmpresaLocal empresaLocal, RetornoCobranca retornoCobranca, ContratoBancario contratoBancario,
            List<LancamentoContabilLinha> linhasParaLancamento, DateTime dataLancamento, string historioLancamento, string projetoCodigo, int filialId)
        {
            var lancamentoContabil = new LancamentoContabil
            {
                DataVencimento = dataLancamento,
                DataLancamento = dataLancamento,
                DataReferencia = dataLancamento,
                Historico = historioLancamento,
            };

            if (!string.IsNullOrEmpty(projetoCodigo))
            {
                lancamentoContabil.Projeto = projetoCodigo;
            }

            var listaContasContabeis = linhasParaLancamento.GroupBy(c => c.ContaContabil).Select(c => c.Key).ToList();
            // The fetched accounts are used only to read their Tipo for the cost-center decision.
            var listaOmContaContabeis = this._todasAsContaContabilDoSap.ObterPor(listaContasContabeis, empresaLocal.BancoDeDados);

            foreach (var item in linhasParaLancamento)
            {
                var linha = new LancamentoContabilLinha
                {
                    ContaContabil = item.ContaContabil,
                    ValorCredito = item.ValorCredito,
                    ValorDebito = item.ValorDebito,
                    DataLancamento = dataLancamento,
                    Projeto = projetoCodigo,
                    FilialId = filialId,
                    Historico = historioLancamento,
                    ItemDeFormularioPadrao = item.ItemDeFormularioPadrao
                };

                var contaDoSap = listaOmContaContabeis.FirstOrDefault(c => c.Codigo == item.ContaContabil);
                // Lines whose account was not found are added unchanged, with no cost-center
                // handling.
                if (contaDoSap == null)
                {
                    lancamentoContabil.Linhas.Add(linha);
                    continue;
                }

                int centroDeCusto = 0;

                // Cost-center filling needs the flag on both the return and the contract. Then
                // type "E" is paired with the expense flag and "I" with the revenue flag, so at
                // most one fill call runs per line.
                if (retornoCobranca.HabilitaCentroCusto && contratoBancario.HabilitaCentroDeCustoNoLocamentoContabil)
                {
                    if (contratoBancario.AtualizaLancamentoContabilDoTipoDespesa && contaDoSap.Tipo == "E")
                    {
                        PreencherCentroDeCustoLancamentoLinha(retornoCobranca, linha, ref centroDeCusto);
                    }

                    if (contratoBancario.AtualizaLancamentoContabilDoTipoReceira && contaDoSap.Tipo == "I")
                    {
                        PreencherCentroDeCustoLancamentoLinha(retornoCobranca, linha, ref centroDeCusto);
                    }
                }

                lancamentoContabil.Linhas.Add(linha);
            }

            return lancamentoContabil;
        }

        private DateTime ObterDataLancamentoContabil(RetornoCobrancaOcorrencia ocorrencia)
        {
            // A credit date equal to DateTime.MinValue is treated as absent, so the occurrence
            // date is used instead.
            return ocorrencia.DataCredito == DateTime.MinValue ? ocorrencia.DataOcorrencia : ocorrencia.DataCredito;
        }

        /// <summary>
        /// Overwrites the project and date on every line, even with a null or empty project. The
        /// branch is set only on lines whose FilialId is zero or negative.
        /// </summary>
        private static void PreencherProjetoEData(string projetoCodigo, DateTime dataLancamento, int filialCodigo, params List<LancamentoContabilLinha>[] listaDeLinhas)
        {
            foreach (List<LancamentoContabilLinha> listaLancamentoContabilLinhas in listaDeLinhas)
            {
                foreach (var linha in listaLancamentoContabilLinhas)
                {
                    linha.Projeto = projetoCodigo;
                    linha.DataLancamento = dataLancamento;
                    if (linha.FilialId <= 0)
                    {
                        linha.FilialId = filialCodigo;
                    }
                }
            }
        }

        private void AtualizarRetornoComoProcessado(RetornoCobranca retornoCobranca, int errosNoProcessameto)
        {
            // The return is reloaded by its code, so any unsaved changes on the instance passed in
            // are not carried into this update.
            retornoCobranca = this.ObterPor(retornoCobranca.Codigo);
            ValidaProcessamentoRetorno(retornoCobranca);
            // An occurrence counts as pending when it is neither processed nor in Baixado status,
            // and success requires none pending.
            var todosProcessadosComSucesso = retornoCobranca.Ocorrencias.Count(x => !x.Processado && x.StatusEnum != StatusDeBoletoEnum.Baixado) == 0;
            // With errors, a return still marked EmProcessamento goes back to Validado, is flagged
            // with an error, and has its attempt count increased. Without errors but with pending
            // occurrences, nothing is saved.
            if (errosNoProcessameto > 0)
            {
                if (retornoCobranca.StatusEnum == RetornoCobrancaStatusEnum.EmProcessamento)
                    retornoCobranca.StatusEnum = RetornoCobrancaStatusEnum.Validado;

                retornoCobranca.ErroProcessamento = true;
                retornoCobranca.NrTentativaProcessamento++;
                retornoCobranca.DataProcesso = DateTime.Now;
                retornoCobranca.UsuarioProcesso = this.ObterUsuarioDoProcesso();
                this.Atualizar(retornoCobranca);
            }
            else if (todosProcessadosComSucesso)
            {
                retornoCobranca.ErroProcessamento = false;
                retornoCobranca.NrTentativaProcessamento++;
                retornoCobranca.StatusEnum = RetornoCobrancaStatusEnum.Processado;
                retornoCobranca.DataProcesso = DateTime.Now;
                retornoCobranca.UsuarioProcesso = this.ObterUsuarioDoProcesso();
                this.Atualizar(retornoCobranca);
            }
        }
    }
}
