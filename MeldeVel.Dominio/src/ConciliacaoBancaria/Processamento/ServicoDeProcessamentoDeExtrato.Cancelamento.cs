/*
 * Cancels the processing of an imported bank statement file in SAP and offers batch entry points
 * to reconcile, undo reconciliation, warn about existing pre-entries and save lines edited by the
 * user. Cancelar loads the file's lines and matches each line to a SAP statement row by statement
 * code and ledger account. It first undoes reconciliations that SAP shows but the line does not,
 * then deletes each statement row and clears the line, one transaction per line. The file goes
 * back to Aberto only when no stored line still has a SAP code.
 * DesfazerConciliacaoPorLinhaExtratoProcessamento is the shared helper that removes the external
 * reconciliation, cancels the generated document and resets the line in memory.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        #region Private methods

        
        /// <summary>
        /// Este metodo é usado para cancelar o processamento do arquivo de extrato importado 
        /// </summary>
        /// <param name="extratoProcessamento">Objeto do arquivo de extrado a ser cancelado</param>
        /// <param name="barraProgresso">Referencia para função da da barra de progresso na tela</param>
        private void Cancelar(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)
        {
            #region Operação de cancelar do processamento 
            
            // Any failure inside is rethrown as a new exception naming the file id, keeping only
            // the message of the original error.
            try
            {
                #region [1] Obtem as Linhas do processamento do extrato bancario  
                // Obter as linhas do extrato bancario a ser processado 
                extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
                #endregion

                #region [2] Obtém os dados do extrato bancario para cancelar no SAP
                // Obter o codigo do extrato bancario no SAP do arquivo processado 
                var listaExtratos = new List<int>(extratoProcessamento
                                                    .Linhas
                                                    .Where(x => x.CodigoDoExtratoNoSap > 0)
                                                    .Select(x => x.CodigoDoExtratoNoSap)
                                                 );

                // Obter as contas contabeis utilizadas no arquivo de extrato bancario utilizado para processar 
                var listaContasContabeis = new List<string>(extratoProcessamento
                                                            .Linhas
                                                            .Where(x => x.CodigoDoExtratoNoSap > 0)
                                                            .Select(x => x.ContaContabil)
                                                    );

                //Obter todos os extratos bancários do SAP 
                var extratosJaImportadosParaCancelarNoSap = _todosOsSboExtratoBancario.ObterPor(listaExtratos, listaContasContabeis);

                //Obter as linhas do processamento que foram processados no SAP
                var linhaProcessadaNoSap = new List<ExtratoProcessamentoLinha>(extratoProcessamento.Linhas.Where(x => x.CodigoDoExtratoNoSap > 0));

                // contador counts the lines started so far and somatorio is the total, both passed
                // to the progress callback; with 40 SAP lines the bar runs from 0 toward 40.
                int contador = 0;
                int somatorio = linhaProcessadaNoSap.Count;
                var mensagem = string.Format("Cancelando o processamento do arquivo [{0}-{1}]!", extratoProcessamento.Id, extratoProcessamento.Descricao);
                
                GerarLogSerivoSeNecessario(mensagem);
                barraProgresso?.Invoke(contador, somatorio, mensagem);

                // Above this limit, progress is reported only every limiteAtualizacao lines
                // instead of once per line.
                var limiteAtualizacao = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
                #region [3] Cancelar conciliações no SAP, caso tenha extrato bancario conciliado 
                // The query is deferred, so it is evaluated again on every use and sees the
                // current ConciliacaoId of each line rather than a snapshot.
                var linhasNaoConciliadas = linhaProcessadaNoSap.Where(x => x.ConciliacaoId <= 0 && x.CodigoDoExtratoNoSap > 0);
                
                // Picks SAP statement rows that carry a reconciliation code while the matching
                // processing line has none, so reconciliations made outside this process are also
                // found and undone.
                var extratoBancariosJaConciliadas = extratosJaImportadosParaCancelarNoSap.Where(x => x.ConciliacaoCodigo > 0 && linhasNaoConciliadas.Any(a => a.CodigoDoExtratoNoSap == x.Sequencia && a.ContaContabil == x.ContaCodigo)).ToList();
                //Obter os codigo de reconciliacoes do SAP para excluir o grupo de transações externas 
                var reconciliacoes = _todasAsReconciliacaoExternaSap.ObterPor(extratosJaImportadosParaCancelarNoSap.Select(x => x.ConciliacaoCodigo).ToList(),
                                                                              extratosJaImportadosParaCancelarNoSap.Select(x => x.ContaCodigo).ToList());

                // Each mismatched row is handled in its own transaction, so one failure does not
                // roll back rows that were already undone.
                extratoBancariosJaConciliadas.ForEach(extrato=> { 

                    // A row is matched to a line only when both the statement code and the ledger
                    // account agree; a row with no such line is skipped.
                    var linha = linhasNaoConciliadas.FirstOrDefault(x => x.CodigoDoExtratoNoSap == extrato.Sequencia && x.ContaContabil == extrato.ContaCodigo);
                    if (linha == null) return;

                    using (var controle = _controleDeTransacao.Crie())
                    {
                        
                        // The line takes the code from SAP so the helper has a reconciliation id
                        // to remove.
                        linha.ConciliacaoId         = extrato.ConciliacaoCodigo;
                        linha.Conciliado            = true;

                        // Zeroing the code on the in-memory SAP row keeps the main loop below from
                        // copying it back into the line and undoing the same reconciliation twice.
                        extrato.ConciliacaoCodigo   = 0;

                        // The helper clears the line only in memory; it is saved later, when the
                        // main loop calls Atualizar for the same line.
                        this.DesfazerConciliacaoPorLinhaExtratoProcessamento(linha, reconciliacoes);
                        controle.Complete();
                    }
                });
                #endregion
                //Excluir os itens da reconciliação 
                foreach (var linha in linhaProcessadaNoSap)
                {
                    // Example: if the limit were 100 and there were 250 lines, messages would go
                    // out at contador 0, 100 and 200; with 100 lines or fewer every line gets its
                    // own message naming its code and account.
                    if (somatorio > limiteAtualizacao) {
                        if (contador % limiteAtualizacao == 0) {
                            mensagem = @"Extratos cancelados {0} de {1} ";
                            barraProgresso?.Invoke(contador, somatorio, mensagem.FormatarMensagemProgresso(contador, somatorio));
                            GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(contador, somatorio, true));
                        }
                    }else {
                        mensagem = string.Format("Cancelando o extrato [{0}] da conta contábil [{1}] ", linha.CodigoDoExtratoNoSap, linha.ContaContabil);
                        barraProgresso?.Invoke(contador, somatorio, mensagem);
                        GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(contador, somatorio, true));
                    }

                    // Incremented before the work, so the next message shows how many lines were
                    // started, including the one that may still fail.
                    contador++;
                    using (var controle = _controleDeTransacao.Crie())
                    {
                        // A line whose statement is no longer in SAP still has its fields cleared
                        // below, so the file can be reopened.
                        var extrato = extratosJaImportadosParaCancelarNoSap.FirstOrDefault(x => x.Sequencia == linha.CodigoDoExtratoNoSap && x.ContaCodigo == linha.ContaContabil);
                        if (extrato != null)
                        {
                            #region [3.3] Cancelar a reconciliação se necessario
                            // A line with no id of its own takes the reconciliation code from the
                            // SAP row, so the reconciliation is removed before the row is deleted.
                            if (linha.ConciliacaoId <= decimal.Zero && extrato.ConciliacaoCodigo > decimal.Zero)
                            {
                                linha.ConciliacaoId = extrato.ConciliacaoCodigo;
                            }

                            if (linha.ConciliacaoId > decimal.Zero)
                            {
                                this.DesfazerConciliacaoPorLinhaExtratoProcessamento(linha, reconciliacoes);
                            }
                            #endregion

                            #region [3.4] Exclui o extrato importado
                            // The statement row is deleted only after its reconciliation has been
                            // undone.
                            _todosOsSboExtratoBancario.Apagar(extrato);
                            #endregion
                        }

                        #region [3.5] Limpar os dados do processamento do extrato bancário
                        // Zeroing the code is what step [4] counts on when deciding whether the
                        // whole file can go back to Aberto.
                        linha.CodigoDoExtratoNoSap = 0;
                        linha.ContaContabil = string.Empty;
                        linha.LogDoErro = string.Empty;
                        linha.ErroNaConciliacao = false;
                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);
                        #endregion

                        // Both the SAP deletion and the line update commit together, only when
                        // Complete is reached for this line.
                        controle.Complete();
                    }
                }
                #endregion

                #region [4] Atualizando o status do processamento 
                //Quando todos os extratos tiverem sido apagados colocar o status do processamento
                //como aberto e zerar os contadores de erro

                var linhasDoProcessamento = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);
                // The lines are read again from the store, so any line still holding a SAP code,
                // such as one never loaded into the loop, leaves the file status untouched.
                var qtd = linhasDoProcessamento.Count(c => c.CodigoDoExtratoNoSap > 0);
                if (qtd > 0) return;
                // The file is reopened with its user, creation date and error state reset and its
                // attempt counter at 0, ready to be processed again.
                extratoProcessamento.StatusEnum = ExtratoProcessamentoStatusEnum.Aberto;
                extratoProcessamento.UsuarioProcesso = this.ObterUsuarioDoProcesso();
                extratoProcessamento.ErroDeProcessamento = false;
                extratoProcessamento.DataDeCriacao = _dataDoServidor.DataAgora();
                extratoProcessamento.NrTentativaProcessamento = 0;

                _todosOsExtratoProcessamento.Atualizar(extratoProcessamento);
                #endregion
            }
            catch (Exception erro)
            {
                throw new Exception($"Não foi possivel cancelar o processamento do arquivo Nº {extratoProcessamento.Id}" +
                                     "\nDetalhe: " + erro.Message);
            }
            #endregion
        }
        
        /// <summary>
        /// Removes the external reconciliation of one line, cancels the SAP document created from
        /// it and resets its reconciliation fields; the caller supplies the reconciliation list and
        /// must persist the line.
        /// </summary>
        private void DesfazerConciliacaoPorLinhaExtratoProcessamento(ExtratoProcessamentoLinha linha, List<ReconciliacaoExternaSap> reconciliacoes)
        {
           #region [1] Cancelar o registro da conciliação externa 
            // A line without a reconciliation id returns at once, so no document is cancelled and
            // no field is reset for it.
            if (linha.ConciliacaoId <= 0) return;
            // The reconciliation must match both the id and the ledger account; if it is not in
            // the preloaded list, the deletion is skipped but document cancellation still runs.
            var reconciliacao = reconciliacoes.FirstOrDefault(x => x.ReconciliacaoId == linha.ConciliacaoId
                                                               && x.ContaContabil == linha.ContaContabil);
            if (reconciliacao != null)
            {
                // A new object carrying only the account and the id is passed to Apagar, rather
                // than the instance found in the list.
                var apagar = new ReconciliacaoExternaSap
                {
                    ContaContabil = linha.ContaContabil,
                    ReconciliacaoId = linha.ConciliacaoId
                };
                _todasAsReconciliacaoExternaSap.Apagar(apagar);
            }
            #endregion
            #region [2] Cancelar se a transação foi feita com base no extrato bancário
            // There is no default case, so any other entry type, such as PreLancamentoManual,
            // cancels no document here.
            switch (linha.TipoDeLancamentoEnum)
            {
                case ExtratoTipoLancamentoEnum.LancamentoContabil:
                case ExtratoTipoLancamentoEnum.LancamentoManual:
                    {
                        // A zero transaction id means no journal entry was created for this line,
                        // so nothing is cancelled.
                        if (linha.TransacaoId > 0)
                        {
                            var lancamento = new LancamentoContabil { TransacaoId = linha.TransacaoId };
                            _todosOsLancamentoContabilDoSap.Cancelar(lancamento, null);
                        }
                    }
                    break;
                case ExtratoTipoLancamentoEnum.LiquidarContasAReceber:
                case ExtratoTipoLancamentoEnum.GerarContasAReceber:
                    {
                        if (linha.CodigoContaAReceber > 0)
                        {
                            // The same receivable code is used both as the internal number and as
                            // the document number.
                            var conta = new ContaReceber { NumeroInterno = linha.CodigoContaAReceber, DocNumero = linha.CodigoContaAReceber };
                            _todosOsContasAReceberDoSap.Cancelar(conta, null);
                        }
                    }
                    break;
                case ExtratoTipoLancamentoEnum.GerarContasAPagar:
                    {
                        if (linha.CodigoContaAPagar > 0)
                        {
                            var contaAPagar = new ContaPagar { NumeroInterno = linha.CodigoContaAPagar };
                            _todosOsContaPagarDoSap.Cancelar(contaAPagar, null);
                        }
                    }
                    break;
            }
            #endregion
            #region [3] Atualizar o status do item do arquivo processado como não conciliado
            // The transaction id is not reset here; only the reconciliation and receivable and
            // payable fields are.
            linha.ConciliacaoId = 0;
            linha.Conciliado = false;
            linha.CodigoContaAReceber = 0;
            linha.CodigoContaAPagar = 0;
            linha.ErroNaConciliacao = false;
            linha.LogDoErro = string.Empty;
            #endregion
        }
        #endregion

        /// <summary>
        /// Este método é utilizado para iniciar a reconciliação do extrato do SAP 
        /// </summary>
        /// <param name="extratoProcessamentos">Lista de Extratos bancários para processar a reconciliação no SAP</param>
        /// <param name="barraProgresso">Função para atualizar o progresso da reconciliação na tela</param>
        /// <param name="logDeErroServico">Referencia da função de gerar log caso o sistema esteja executando o processo via serviço </param>
        public void Reconciliar(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null, Action<string, object> logDeErroServico =null)
        {
            // The log callback is kept in a shared field so the rest of this run can use it.
            _logDeErroServico = logDeErroServico;
            #region [1] Obtém os dados do processamento para validar o status do mesmo 
            // Files are read again by id, so the status check uses the stored state, not the
            // objects passed by the caller.
            var filtro = new FiltraExtratoProcessamento { ListaIds = extratoProcessamentos.Select(x => x.Id).ToList() };
            var processamentos = ObterPor(filtro);
            var processamentosComErro = processamentos.Where(x => x.StatusEnum != ExtratoProcessamentoStatusEnum.Processado)
                                                      .Select(x => x.Id)
                                                      .ToList();
            // Any file not in Processado stops the whole batch before anything is reconciled; for
            // files 7 and 9 the message lists "[7,9]".
            if (processamentosComErro.Count > decimal.Zero)
            {
                var arquivos = string.Join(",", processamentosComErro.Select(x => x));
                throw new Exception("Arquivos Nºs [" + arquivos + "] com status diferente de Processado, não permitidos para Reconciliação!");
            }
            #endregion

            #region [2] Reconcilia cada extrato que foi importado
            // Loops over the reloaded files, not over the caller's list, and hands each one to the
            // per-file overload together with the same callbacks.
            foreach (var extratoProcessamento in processamentos)
            {
                Reconciliar(extratoProcessamento, barraProgresso, logDeErroServico);
            }
            #endregion
        }

        /// <summary>
        /// Este método é utilizado para validar se algum extrato bancário dos processamentos utilizados
        /// possui pré-lançamentos já realizados 
        /// </summary>
        /// <param name="extratoProcessamentos">Lista de extratos processados</param>
        /// <param name="mensagem">Retorna uam mensagem com a descrição dos pré-lançamentos </param>
        public bool ExistemPreLancamentoParaDesfazer(List<ExtratoProcessamento> extratoProcessamentos, out string mensagem)
        {
            // Despite its name, the list holds processing file ids, not statement sequences.
            var listaDeSequencias = extratoProcessamentos.Select(x => x.Id).ToList();

            var linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(listaDeSequencias.ToArray(), true);
            mensagem = null;
            // With no matching lines the method returns false and leaves the message null.
            if (linhas.Count <= decimal.Zero) return false;

            // Repeated file ids are collapsed: lines from files 3, 3 and 5 give "[3,5]" in the
            // message.
            var processamentoId = linhas.Select(x => x.ProcessamentoId).GroupBy(x => x).Select(x => x.Key);
            mensagem = "Existem pré-lançamento contabil para os Arquivos Nº [" + string.Join(",", processamentoId.Select(x => x)) +
                       "]\nOs Pré-Lancamento contábil não serão cancelados com essa operação." +
                       "\nDeseja continuar mesmo assim? ";
            return true;
        }

        /// <summary>
        /// Este método é utilizado para desfazer a reconciliação no SAP 
        /// </summary>
        /// <param name="extratoProcessamentos">Lista de extratos a serem desfeitos as reconciliações</param>
        /// <param name="barraProgresso">Função para atualizar a barra de progresso na tela</param>
        public void DesfazerReconciliacao(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null)
        {
            #region [1] Obtém os dados do processamento para validar o status do mesmo 
            // As in Reconciliar, the status is checked against the stored files, not the ones
            // passed in.
            var filtro = new FiltraExtratoProcessamento { ListaIds = extratoProcessamentos.Select(x => x.Id).ToList() };
            var processamentos = ObterPor(filtro);
            
            // Only files in Conciliado may be undone; any other status rejects the whole batch
            // before any change.
            var processamentosComErro = processamentos.Where(x => x.StatusEnum != ExtratoProcessamentoStatusEnum.Conciliado)
                                                      .Select(x => x.Id)
                                                      .ToList();
            if (processamentosComErro.Count > decimal.Zero)
            {
                var arquivos = string.Join(",", processamentosComErro.Select(x => x));
                throw new Exception("Arquivos Nºs [" + arquivos + "] com status diferente de Reconciliao, não permitidos para desfazer a reconciliação!");
            }
            #endregion

            #region [2] Desfazer reconciliação um por um no SAP 
            // Each file is undone in turn; files handled before a failure are not rolled back by
            // this loop.
            foreach (var extratoProcessamento in processamentos)
            {
                DesfazerConciliacao(extratoProcessamento, barraProgresso);
            }
            #endregion
        }

        /// <summary>
        /// Este método é utilziado para salvar o que o usuário informa no GriView de liberação dos extratos bancários
        /// </summary>
        /// <param name="processamentoLinhas">lista de linhas a serem atualizadas no status da tabela do extrato bancario e do SAP </param>
        public void Salvar(List<ExtratoProcessamentoLinha> processamentoLinhas)
        {
            // Only manual entries and manual pre-entries must have a counter-account.
            var listaDeTipoDelancamentoValidar = new List<ExtratoTipoLancamentoEnum>
            {
                ExtratoTipoLancamentoEnum.LancamentoManual,
                ExtratoTipoLancamentoEnum.PreLancamentoManual
            };

            // A null or empty counter-account on either of these types counts as an error.
            var erros = processamentoLinhas.Where(x => listaDeTipoDelancamentoValidar.Contains(x.TipoDeLancamentoEnum) && string.IsNullOrEmpty(x.ContaContabilContraPartida)).ToList();

            // The check runs before saving, so if any line fails, no line is written.
            if (erros.Count > decimal.Zero)
                throw new Exception($"Erro: Existem {erros.Count} linhas de lançamento manual / pré-lançamento manual sem conta contra-partida!");

            // All lines are saved in one call, as an array.
            _todosOsExtratoProcessamentoLinha.Atualizar(processamentoLinhas.ToArray());
        }
    }
}
