/*
 * Runs the validation and processing stages for a selected bank collection return, along with
 * removing a return, cancelling a validation and refreshing the detail grids. Validation starts
 * from a row in the open grid, and processing starts from a row in the validated grid. Both run
 * the service call on a worker thread through Task.Run while a non-modal progress form receives
 * updates marshalled by Progress<T>. A failure is captured inside, rethrown to the outer catch for
 * display, and the return is reloaded and flagged with ErroProcessamento in the finally block.
 * Before processing, dialogs about closed installments or divergent occurrences can abort the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using Nampula.UI;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using System.Threading.Tasks;
using MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    public partial class FormRetornoDeCobranca : Nampula.UI.Form
    {
        /// <summary>
        /// This is an async void event handler, so the outer try/catch is what keeps any exception
        /// from escaping to the caller. Every exit path, including the early returns, ends in the
        /// finally block.
        /// </summary>
        private async void cmdValidade_Click(object sender, EventArgs e)
        {
            #region Variaveis

            // This stays 0 unless the worker call fails. The finally block treats only a positive
            // value as "flag this return", so a return whose Codigo is 0 would not be flagged.
            var idRetornoErro = 0;

            #endregion

            try
            {
                // The return value is not used here. Any exception this call raises goes to the
                // outer catch.
                _permissao.TemPermisssao(Seguranca.RetValidate, TipoDePermissaoEnum.Completa);
                // DevExpress uses a negative FocusedRowHandle when no data row is focused.
                if (ViewOpen.FocusedRowHandle < 0) throw new Exception("Não há linha selecionada!");

                // Answering No returns early, but the finally block still calls
                // FinalizarProcessamentosDeRetorno with Validado.
                if (MessageBox("Deseja validar o arquivo de retorno selecionado?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

                Cursor.Current = Cursors.WaitCursor;
                // This stays null, meaning no credit date override, when the contract does not
                // allow one, the user declines, or the date dialog is not closed with OK.
                DateTime? dataDeCredito = null;

                if (_contratoSelecionado.PermitirDefinirDataCreditoNoRetorno)
                {
                    if (MessageBox("Deseja alterar a data de Crédito das ocorrências do retorno?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        var formRetornoDataCredito = new FormRetornoDataCredito();
                        if (formRetornoDataCredito.ShowDialog(this) == DialogResult.OK) dataDeCredito = formRetornoDataCredito.DataDeCredito;
                    }
                }

                var row = ViewOpen.GetRow(ViewOpen.FocusedRowHandle);
                // If the focused row is not a RetornoCobranca, the method returns silently before
                // any button is disabled.
                if (row is not RetornoCobranca retornoCobranca) return;

                // --- LÓGICA ASYNC ---
                Cursor.Current = Cursors.WaitCursor;
                // These buttons are disabled so the user cannot start a second operation while the
                // await is pending. This method never turns them back on.
                cmdAdd.Enabled = false;
                cmdRemove.Enabled = false;
                cmdValidade.Enabled = false;

                Exception? excessao = null;
                // The using block disposes the progress form after the finally block has closed
                // it, whether the worker succeeded or failed.
                using (var formProgresso = new FormProgressoDoRetornoAsyncTask(100))
                {
                    formProgresso.StartPosition = FormStartPosition.CenterParent;
                    formProgresso.SetCancelVisible(true);
                    // Show is used instead of ShowDialog so the UI thread stays free to run the
                    // await continuation and the progress callbacks.
                    formProgresso.Show(this);

                    // Progress<T> is created on the UI thread, so it posts each report back to
                    // that thread. StepProgress therefore runs where it can touch the progress
                    // form's controls.
                    IProgress<(int Pos, int Total, string Msg)> progress = new Progress<(int Pos, int Total, string Msg)>(p => formProgresso.StepProgress(p.Pos, p.Total, p.Msg));

                    try
                    {
                        // The await resumes on the UI thread, so the success message and
                        // formProgresso.Close run there.
                        await Task.Run(() =>
                        {
                            // The lambda adapts the service's three-argument callback into a
                            // single tuple report.
                            _servicoDeRetornoDeCobranca.ValidarRetorno(retornoCobranca, dataDeCredito, false, (pos, total, msg) => progress.Report((pos, total, msg)));
                        });
                        ShowSucessfullMessage("Operação realizada com sucesso.");
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancellation is shown as a message and does not set idRetornoErro, so
                        // a cancelled return is not flagged with an error.
                        ShowMensagemOuStatusBarMensagem(new Exception("Operação cancelada pelo usuário."));
                    }
                    catch (Exception ex)
                    {
                        // The return's code is stored here so the finally block can reload the
                        // return and mark it as failed.
                        idRetornoErro = retornoCobranca.Codigo;
                        excessao = ex;
                    }
                    finally
                    {
                        formProgresso.Close();
                    }
                }

                // The exception is rethrown only after the progress form has been closed and
                // disposed, so the error is shown without the progress window in front of it.
                if (excessao != null) throw excessao; // Re-lança para o catch principal mostrar o erro na tela
                // --------------------
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
            finally
            {
                // The return is reloaded by code instead of reusing the in-memory object, and only
                // ErroProcessamento is changed before saving.
                if (idRetornoErro > 0)
                {
                    var retornoCobranca = _servicoDeRetornoDeCobranca.ObterPor(idRetornoErro);
                    retornoCobranca.ErroProcessamento = true;
                    _servicoDeRetornoDeCobranca.Atualizar(retornoCobranca);
                }

                // This call is reached on every exit path, including a failed permission check, no
                // selection and a declined confirmation.
                FinalizarProcessamentosDeRetorno(RetornoCobrancaStatusEnum.Validado);
            }
        }

        /// <summary>
        /// Processing follows the same worker, progress and error-flag pattern as validation. It
        /// adds checks for closed installments, divergences and a possible concurrent automated
        /// run.
        /// </summary>
        private async void cmdProcess_Click(object sender, EventArgs e)
        {
            #region Variaveis

            var idRetornoErro = 0;

            #endregion

            try
            {
                _permissao.TemPermisssao(Seguranca.RetProcess, TipoDePermissaoEnum.Completa);
                // CheckForIllegalCrossThreadCalls is a static property, so this setting applies to
                // every control in the application and stays in effect after the method returns.
                Control.CheckForIllegalCrossThreadCalls = false;
                if (ViewValidated.FocusedRowHandle < 0) throw new Exception("Não há linha selecionada!");
                if (MessageBox("Realizar a confirmação dos processos de boletos irá atualizar todos os boletos e baixar as parcelas.Depois de realizado não poderá ser cancelado, deseja continuar ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                var row = ViewValidated.GetRow(ViewValidated.FocusedRowHandle);
                if (row is not RetornoCobranca retornoCobranca) return;

                // A true result means the user dismissed one of the pre-processing dialogs.
                // Processing is then abandoned, though the finally block still runs.
                if (ExibirDialogoDeParcelaFechadaOuComDivergenciaSeNecessario(retornoCobranca)) return;

                // A return already marked Processando triggers a confirmation only if it was
                // stamped within the last hour. For example, with now at 15:00, a DataProcesso of
                // 14:30 is later than 14:00 and triggers the prompt, while 13:45 proceeds without
                // asking.
                if (retornoCobranca.StatusEnum == RetornoCobrancaStatusEnum.Processando)
                {
                    if (retornoCobranca.DataProcesso > DateTime.Now.AddHours(-1))
                    {
                        if (!(MessageBox("Detectamos que o retorno já está em processamento via serviços automatizados. Deseja forçar o processamento manual?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)) return;
                    }
                }

                Cursor.Current = Cursors.WaitCursor;

                // Only these two buttons are disabled for processing. The open-grid buttons are
                // left as they are.
                cmdProcess.Enabled = false;
                cmdCancelValidate.Enabled = false;


                Exception? excessao = null;
                using (var formProgresso = new FormProgressoDoRetornoAsyncTask(100))
                {
                    formProgresso.StartPosition = FormStartPosition.CenterParent;
                    formProgresso.SetCancelVisible(true);
                    formProgresso.Show(this);

                    IProgress<(int Pos, int Total, string Msg)> progress = new Progress<(int Pos, int Total, string Msg)>(p => formProgresso.StepProgress(p.Pos, p.Total, p.Msg));

                    try
                    {
                        await Task.Run(() =>
                        {
                            _servicoDeRetornoDeCobranca.ProcessarRetorno(retornoCobranca, false, (pos, total, msg) => progress.Report((pos, total, msg)));
                        });
                        ShowSucessfullMessage("Operação realizada com sucesso.");
                    }
                    catch (OperationCanceledException)
                    {
                        ShowMensagemOuStatusBarMensagem(new Exception("Operação cancelada pelo usuário."));
                    }
                    catch (Exception ex)
                    {
                        idRetornoErro = retornoCobranca.Codigo;
                        // Unlike validation, a processing failure also increments
                        // NrTentativaProcessamento in the finally block below.
                        excessao = ex; // Guarda para lançar depois do Task.Run
                    }
                    finally
                    {
                        formProgresso.Close();
                    }
                }

                if (excessao != null) throw excessao;
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
            finally
            {
                if (idRetornoErro > 0)
                {
                    var retornoCobranca = _servicoDeRetornoDeCobranca.ObterPor(idRetornoErro);
                    retornoCobranca.ErroProcessamento = true;
                    retornoCobranca.NrTentativaProcessamento++;
                    _servicoDeRetornoDeCobranca.Atualizar(retornoCobranca);
                }
            
                FinalizarProcessamentosDeRetorno(RetornoCobrancaStatusEnum.Processado);
            }
        }

        /// <summary>
        /// The result depends on the contract's ComportamentoDaParcelaFechadaEnum. It returns true
        /// when the user closes a required dialog without OK, telling the caller to abort, and
        /// false to let processing continue.
        /// </summary>
        private bool ExibirDialogoDeParcelaFechadaOuComDivergenciaSeNecessario(RetornoCobranca retornoCobranca)
        {
            switch (_contratoSelecionado.ComportamentoDaParcelaFechadaEnum)
            {
                case ComportamentoDaParcelaFechadaEnum.GerarAdiantamentoParaOCliente:
                    // ObterOcorrenciasComParcelasFechadas throws if the validated occurrences grid
                    // is not bound to a List.
                    var ocorrenciasComParcelasFechadas = ObterOcorrenciasComParcelasFechadas();
                    if (ocorrenciasComParcelasFechadas.Any())
                    {
                        var retornoDeCobrancaGerarAdiantamento = new FormRetornoDeCobrancaGerarAdiantamento(ocorrenciasComParcelasFechadas);
                        if (!(retornoDeCobrancaGerarAdiantamento.ShowDialog(this) == DialogResult.OK)) return true;
                        var gerarAdiantamento = retornoDeCobrancaGerarAdiantamento.GerarAdiantamento;
                        var documentosSelecionados = retornoDeCobrancaGerarAdiantamento.DocumentosSelecionados;
                        var documentosNaoSelecionados = retornoDeCobrancaGerarAdiantamento.DocumentosNaoSelecionados;
                        Cursor.Current = Cursors.WaitCursor;
                        // The advance choice is saved before processing starts. This branch never
                        // shows the divergence dialog.
                        _servicoDeRetornoDeCobranca.DefinirAdiantamentoParaCliente(retornoCobranca, gerarAdiantamento, documentosSelecionados, documentosNaoSelecionados);
                        if (gerarAdiantamento) ShowSucessfullMessage("Adiantamento(s) gerado(s) com sucesso.");
                    }
                    break;

                case ComportamentoDaParcelaFechadaEnum.GerarCreditoParaOCliente:
                    var ocorrenciasComParcelasFechadas2 = ObterOcorrenciasComParcelasFechadas();
                    if (ocorrenciasComParcelasFechadas2.Any())
                    {
                        var retornoDeCobrancaGerarCredito = new FormRetornoDeCobrancaGerarCredito(ocorrenciasComParcelasFechadas2);
                        if (!(retornoDeCobrancaGerarCredito.ShowDialog(this) == DialogResult.OK)) return true;
                        Cursor.Current = Cursors.WaitCursor;
                        // The credit choice is saved before the divergence dialog. If the user
                        // then cancels that dialog, the method returns true, but
                        // DefinirCreditoParaCliente has already run.
                        _servicoDeRetornoDeCobranca.DefinirCreditoParaCliente(retornoCobranca, retornoDeCobrancaGerarCredito.GerarCredito);
                    }

                    var ocorrenciasDivergentes2 = ObterOcorrenciasComDivergencias();
                    if (ocorrenciasDivergentes2.Any())
                    {
                        var formRetornoDeCobrancaTituloComDivergenciaProcessamento = new FormRetornoDeCobrancaTituloComDivergenciaProcessamento(ocorrenciasDivergentes2);
                        if (!(formRetornoDeCobrancaTituloComDivergenciaProcessamento.ShowDialog(this) == DialogResult.OK)) return true;
                    }
                    break;

                default:
                    // For any other contract behaviour, only the divergence confirmation is shown.
                    var ocorrenciasDivergentes = ObterOcorrenciasComDivergencias();
                    if (ocorrenciasDivergentes.Any())
                    {
                        var formRetornoDeCobrancaTituloComDivergenciaProcessamento = new FormRetornoDeCobrancaTituloComDivergenciaProcessamento(ocorrenciasDivergentes);
                        if (!(formRetornoDeCobrancaTituloComDivergenciaProcessamento.ShowDialog(this) == DialogResult.OK)) return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Reads the occurrences currently bound to the validated occurrences grid, which
        /// PreencherOcorrencia loads for the focused validated return. Returns null if that data
        /// source is not a List.
        /// </summary>
        private List<RetornoCobrancaOcorrencia>? ObterOcorrenciasComDivergencias()
        {
            var ocorrencias = grdOccValidated.DataSource as List<RetornoCobrancaOcorrencia>;
            if (ocorrencias is null) return null;
            // Divergence text made only of whitespace counts as no divergence.
            var ocorrenciasDivergentes = ocorrencias.Where(c => !String.IsNullOrEmpty(c.Divergencia.Trim())).ToList();
            // Occurrences whose value diverges are included only when they are not grouped
            // installments.
            var ocorrenciasDivergentesPorValor = ocorrencias.Where(c => c.ValorBoletoDivergenteRetorno && !c.ParcelasAgrupadas).ToList();

            // Only value-divergent occurrences with no text are added, so nothing is listed twice.
            // For example, A with text "X" is already in the list, B with empty text is given the
            // default message and appended, and C with empty text but grouped installments is left
            // out. Setting the message changes the grid's own objects, so it also appears in the
            // grid.
            foreach (var retornoCobrancaOcorrencia in ocorrenciasDivergentesPorValor.Where(c => String.IsNullOrEmpty(c.Divergencia.Trim())))
            {
                retornoCobrancaOcorrencia.Divergencia = "Título com valor divergente no processamento";
                ocorrenciasDivergentes.Add(retornoCobrancaOcorrencia);
            }

            return ocorrenciasDivergentes;
        }

        /// <summary>
        /// Throws instead of returning null, so the closed-installment branches never receive a
        /// missing list.
        /// </summary>
        private List<RetornoCobrancaOcorrencia> ObterOcorrenciasComParcelasFechadas()
        {
            var gridviewOccValidated = grdOccValidated.DataSource as List<RetornoCobrancaOcorrencia>;
            if (gridviewOccValidated is null) throw new Exception("Não foi possível determinar as ocorrências com parcelas fechadas");

            var ocorrenciasComParcelasFechadas = gridviewOccValidated.Where(o => o.ParcelaFechada).ToList();
            return ocorrenciasComParcelasFechadas;
        }

        //--------------------------------------------------------------Fim de processamento-----------------------------------------------------------
        /// <summary>
        /// Ok
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set before Close so a caller that showed this form modally
                // receives OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ee)
            {
                ShowMensagemOuStatusBarMensagem(ee);
            }
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.RetDelete, TipoDePermissaoEnum.Completa);
                if (ViewOpen.FocusedRowHandle < 0) throw new Exception("Não há linha selecionada!");
                if (MessageBox("Deseja remover permanentimente o registro selecionado?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

                var row = ViewOpen.GetRow(ViewOpen.FocusedRowHandle);
                if (row is not RetornoCobranca retornoCobranca) return;
                // After removal, only the open grid is reloaded, with CarregarNaExecucao.
                _servicoDeRetornoDeCobranca.Remover(retornoCobranca);
                ShowSucessfullMessage("Operação realizada com sucesso.");
                PreencherRetorno(RetornoCobrancaStatusEnum.CarregarNaExecucao, ViewOpen);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        private void cmdCancelValidate_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.RetValidateCancel, TipoDePermissaoEnum.Completa);
                if (ViewValidated.FocusedRowHandle < 0) throw new Exception("Não há linha selecionada");
                if (MessageBox("Deseja cancelar o arquivo de retorno selecionado?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

                var row = ViewValidated.GetRow(ViewValidated.FocusedRowHandle);
                if (row is not RetornoCobranca retornoCobranca) return;
                // Cancelling a validation moves the return out of the validated list, so both the
                // validated and open grids are reloaded.
                _servicoDeRetornoDeCobranca.CancelarValidacao(retornoCobranca);
                ShowSucessfullMessage("Operação realizada com sucesso.");
                PreencherRetorno(RetornoCobrancaStatusEnum.Validado, ViewValidated);
                PreencherRetorno(RetornoCobrancaStatusEnum.CarregarNaExecucao, ViewOpen);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        private void ViewProcessed_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                RetornoCobranca? retornoCobranca = null;
                // IsValidRowHandle guards the lookup. When no valid row is focused, null is passed
                // and both detail grids end up empty.
                if (ViewProcessed.IsValidRowHandle(ViewProcessed.FocusedRowHandle)) retornoCobranca = ViewProcessed.GetRow(ViewProcessed.FocusedRowHandle) as RetornoCobranca;
                PreencherOcorrencia(retornoCobranca, ViewOccProcessed);
                PreencherRetornoLancamento(retornoCobranca, ViewAccounting);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        private void PreencherRetornoLancamento(RetornoCobranca? retornoCobranca, GridView viewAccounting)
        {
            try
            {
                // BeginDataUpdate and EndDataUpdate bracket the rebinding so the grid redraws
                // once. Because EndDataUpdate is in finally, it still runs when the query throws,
                // and the exception then reaches the caller's catch.
                viewAccounting.BeginDataUpdate();
                // The grid is cleared first, so it stays empty instead of showing the previous
                // return's entries when no return is given or the query fails.
                viewAccounting.GridControl.DataSource = null;
                if (retornoCobranca != null) viewAccounting.GridControl.DataSource = _servicoDeRetornoDeCobranca.ObterLancamentoContabil(retornoCobranca.Codigo);
            }
            finally
            {
                viewAccounting.EndDataUpdate();
                viewAccounting.BestFitColumns();
                viewAccounting.ExpandAllGroups();
            }
        }

        private void ViewOpen_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                RetornoCobranca? retornoCobranca = null;
                if (ViewOpen.IsValidRowHandle(ViewOpen.FocusedRowHandle)) retornoCobranca = ViewOpen.GetRow(ViewOpen.FocusedRowHandle) as RetornoCobranca;
                PreencherOcorrencia(retornoCobranca, ViewOccOpen2);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        private void ViewValidated_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                RetornoCobranca? retornoCobranca = null;
                if (ViewValidated.IsValidRowHandle(ViewValidated.FocusedRowHandle)) retornoCobranca = ViewValidated.GetRow(ViewValidated.FocusedRowHandle) as RetornoCobranca;
                PreencherOcorrencia(retornoCobranca, ViewOccValidated);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        private void PreencherOcorrencia(RetornoCobranca? retornoCobranca, GridView pView)
        {
            try
            {
                // The early return below still runs the finally block, which restores the default
                // cursor and ends the data update.
                Cursor = Cursors.WaitCursor;
                pView.BeginDataUpdate();
                pView.GridControl.DataSource = null;
                if (retornoCobranca is null) return;
                var ocorrencias = _servicoDeRetornoDeCobranca.ObterOcorrencias(retornoCobranca.Codigo);
                pView.GridControl.DataSource = ocorrencias;
            }
            finally
            {
                pView.EndDataUpdate();
                pView.BestFitColumns();
                pView.ExpandAllGroups();
                Cursor = Cursors.Default;
            }
        }

        private void contractLinkedButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The form is only opened when a contract is selected.
                if (_contratoSelecionado == null) return;

                var form = new FormContratoBancario(_todasListaDeSelecaoSboContaContabil,
                    _permissao,
                    _servicoDeContratoBancario,
                    _servicoDeEmpresaLocal,
                    _todosOsEnumeradores,
                    _servicoDeArquivoCobranca,
                    _servicoDeSboCentroDeCusto,
                    _todosOsContratoBancarioLayoutCustomizado,
                    _servicoDeContaCorrente,
                    _todosOsCorrespondenteBancario,
                    _servicoCustodiaCheque,
                    _servicoApiDeRegistroDeBoletoOnline,
                    _todasListaDeSelecaoSboProjeto,
                    _todasListaDeSelecaoFormaDePagamento,
                    _todasListaDeSelecaoEmpresaLocal,
                    _todosOsSboItensDeFormulario,
                    _servicoVanOnlineApi,
                    _todasListaDeSelecaoSboItem,
                    _servicoDeBoletoDeCobranca,
                    _servicoDeRemessaDeCobranca,
                    _servicoDeRetornoDeCobranca,
                    _servicoWebHook,
                    _contratoSelecionado);
                // The contract form is shown non-modally without an owner, and this method does
                // not dispose it.
                form.Show();
            }
            catch (Exception ex)
            {
                ShowMensagemOuStatusBarMensagem(ex);
            }
        }
    }
}
