/*
 * Handles the statement-processing screen's work: importing bank statement files (chosen by the
 * user, fetched automatically, or from simulated returns), unlocking, reconciling, updating and
 * undoing reconciliations, and saving edited lines. Each long action checks a permission, confirms
 * with the user, then runs the service call on a BackgroundWorker while a modal progress form is
 * shown. Any service error is captured inside the worker and rethrown on the UI thread after the
 * dialog closes, so the handler's own catch shows it. Afterwards the filters are reapplied and the
 * affected grids are reloaded. PreparaTela builds the lookup lists and filters and attaches the
 * button, key and date handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using Button = Nampula.UI.Button;
using Control = System.Windows.Forms.Control;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos;

public partial class ExtratoBancarioProcessamentoForm : Nampula.UI.Form
{
    /// <summary>
    /// Runs an import from simulated return contents behind a progress form. Unlike the menu
    /// handlers, it catches nothing itself: any failure from the service is rethrown to the caller
    /// after the dialog closes.
    /// </summary>
    private void ImportarComRetornoSimulado(List<OrigemDeImportacaoDeExtratoApi> origemDaImportacao, List<string> retornosSimulados)
    {
        var worker = new BackgroundWorker
        {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = true
        };

        var b = new FormBarraDeProgresso(worker, decimal.One.To<int>());
        Exception excessao = null;
        // An exception thrown inside DoWork would only reach RunWorkerCompleted's event args.
        // Storing it in a captured local lets the code after ShowDialog rethrow it on the UI
        // thread.
        worker.DoWork += (workSender, workEvent) =>
        {
            try
            {
                _servicoDeProcessamentoDeExtrato.ImportarComRetornoSimulado(origemDaImportacao, retornosSimulados,
                    (progresso, total, mensagem) =>
                    {
                        // The service reports position, total and a message, and each report is
                        // forwarded to the progress form through the worker.
                        worker.StepProgress(progresso, total, mensagem);
                    });
            }
            catch (Exception ex)
            {
                excessao = ex;
            }
        };

        worker.RunWorkerAsync();
        // ShowDialog blocks here until the progress form closes, so the exception check below runs
        // only after that point.
        b.ShowDialog(this);

        if (excessao != null)
            throw excessao;
    }

    /// <summary>
    /// Starts an automatic import for the selected statement configuration, with no file or extra
    /// argument passed to the service. On success it reports the result and reloads the
    /// open-statements grid.
    /// </summary>
    private void menuItemImportacaoAutomatica_Click(object sender, EventArgs e)
    {
        try
        {
            // The permission check comes first, so a user without full rights to create statements
            // gets the error message before any worker is created.
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoNovo, TipoDePermissaoEnum.Completa);

            // The selected configuration is read on the UI thread, before the worker starts. The
            // DoWork lambda then only uses the captured value and never touches controls.
            var contratoSelecionado = ObterExtratoConfiguracaoSelecionado();

            var worker = new BackgroundWorker();
            var frmBarraDeProgresso = new FormBarraDeProgresso(worker, decimal.One.To<int>());

            Cursor.Current = Cursors.WaitCursor;
            Exception excessao = null;

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.ImportacaoAutomatica(contratoSelecionado, null, (progresso, total, mensagem) =>
                    {
                        worker.StepProgress(progresso, total, mensagem);
                    });
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            worker.RunWorkerAsync();
            frmBarraDeProgresso.ShowDialog(this);

            if (excessao != null)
                throw excessao;

            ShowSucessfullMessage("Operação realizada com sucesso.");

            AplicarFiltros();

            ViewAbertas.GridControl.Refresh();
            // Moving focus to row 1 and then back to row 0 makes the view register a focus change
            // even when row 0 was already focused. Handlers tied to the focused row then run again
            // against the reloaded data.
            ViewAbertas.FocusedRowHandle = 1;
            ViewAbertas.FocusedRowHandle = 0;

            Cursor.Current = Cursors.Default;
        }
        catch (Exception ex)
        {
            // Errors raised by the worker, or by the permission check, both end up here and are
            // shown to the user; the cursor is reset in finally.
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Imports one user-chosen file against the selected statement configuration, using the same
    /// worker and progress-form pattern as the automatic import.
    /// </summary>
    private void menuItemSelecionarArquivo_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoNovo, TipoDePermissaoEnum.Completa);

            var openFileDialog = new OpenFileDialog();
            // If the dialog is cancelled, the method returns before any work starts, and finally
            // still restores the cursor.
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // The path is taken while still on the UI thread, so the DoWork lambda only uses the
            // captured string.
            var caminhoRetorno = openFileDialog.FileName;

            var contratoPagamento = ObterExtratoConfiguracaoSelecionado();

            var worker = new BackgroundWorker();
            var frmBarraDeProgresso = new FormBarraDeProgresso(worker, decimal.One.To<int>());

            Cursor.Current = Cursors.WaitCursor;
            Exception excessao = null;

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.Importar(contratoPagamento, caminhoRetorno, null, (progresso, total, mensagem) =>
                    {
                        worker.StepProgress(progresso, total, mensagem);
                    });
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            worker.RunWorkerAsync();
            frmBarraDeProgresso.ShowDialog(this);

            if (excessao != null)
                throw excessao;

            ShowSucessfullMessage("Operação realizada com sucesso.");

            AplicarFiltros();

            var gridControl = ViewAbertas.GridControl;
            gridControl.Refresh();
            // Também fiz este artificio por que: As vezes a grade atualiza mas mantem os dados não atualizado.
            ViewAbertas.FocusedRowHandle = 1;
            ViewAbertas.FocusedRowHandle = 0;
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when there is one. For example, a wrapper
            // exception whose inner message names the real cause displays that cause instead of
            // the outer text. Wrapping the text in a new Exception lets ShowMessageError show only
            // that message.
            var messageError = ex.InnerException?.Message ?? ex.Message;
            var exceptionAtualizado = new Exception(messageError);
            ShowMessageError(exceptionAtualizado);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Sets up the screen: grid layout, the bank, user and account lookup lists, the status combo
    /// and the initial filter values, then attaches the event handlers. Every call adds another
    /// subscription to each event, so this must run only once per form.
    /// </summary>
    private void PreparaTela()
    {
        FormataGrid();
        PrepararListaDeSelecaoDeBancos();
        PrepararListaDeSelecaoDeUsuario();
        PrepararListaDeSelecaoDeContaBancaria();
        PreencherComboDeStatus();
        CarregarFiltrosIniciais();

        // The handlers are attached after the lists and filters are loaded, so setting initial
        // values above cannot trigger a listing or an action.
        buttonLimparFiltro.Click += ButtonLimparFiltro_Click;
        buttonListar.Click += ButtonListar_Click;
        cmdProcessar.Click += cmdProcessar_Click;
        cmdCancelar.Click += cmdCancelar_Click;
        cmdRemover.Click += cmdRemover_Click;
        cmdReconciliar.Click += CmdReconciliar_Click;
        cmdAtualizarReconciliacao.Click += cmdAtualizarReconciliacao_Click;
        cmdDesbloquear.Click += cmdDesbloquear_Click;

        cmdDesfazerReconciliacao.Click += CmdDesfazerReconciliacao_Click;

        // The unlock button starts out hidden.
        VisualizarEsconderBotaoDesbloquear(false);

        // KeyPreview lets the form receive key presses before the focused control does, so Escape
        // closes the form from any field.
        KeyPreview = true;
        KeyPress += (sender, args) =>
        {
            try
            {
                // Character 27 is the Escape key.
                if (args.KeyChar == 27)
                    Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        };

        // Each of the four date filter editors gets the same handler, which clears the date on
        // Delete or Backspace.
        dataDoExtratoAteEdit.KeyDown += LimparCampoData_KeyDown;
        dataDoExtratoDeEdit.KeyDown += LimparCampoData_KeyDown;
        dataDoProcessamentoAteEdit.KeyDown += LimparCampoData_KeyDown;
        dataDoProcessamentoDeEdit.KeyDown += LimparCampoData_KeyDown;
        cmdAtualizar.Click += CmdAtualizar_Click;
    }

    /// <summary>
    /// Unlocks processing of the selected open statements. It requires the unlock permission and a
    /// non-empty selection, and throws with a message when nothing is selected.
    /// </summary>
    private void cmdDesbloquear_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoDesbloquear, TipoDePermissaoEnum.Completa);
            // Asks for entries in the Aberto status, and the open grids are the ones reloaded
            // afterwards.
            var extratoProcessamentoSelecionados = ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Aberto);
            if (!extratoProcessamentoSelecionados.Any())
                throw new Exception($"Não há arquivo de extratos selecionados!");

            if (!this.ConfirmQuertion("Deseja desbloquear o processamento dos arquivos de extratos selecionados?")) return;

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            var formProgressoDoRetorno = new FormProgressoDoRetorno(processReturnBackGround, decimal.Zero.To<int>());
            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;

            // The add, remove and process buttons are switched off before the run. This method
            // does not switch them back on.
            cmdAdicionar.Enabled = false;
            cmdRemover.Enabled = false;
            cmdProcessar.Enabled = false;


            // The completion handler runs once the worker ends, whether or not the service threw,
            // because the exception is caught inside DoWork.
            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.DesbloquearProcessamento(extratoProcessamentoSelecionados,
                        (posicao, total, mensagem) =>
                        {
                            processReturnBackGround.StepProgress(posicao, total, mensagem);
                        });
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            processReturnBackGround.RunWorkerAsync();
            formProgressoDoRetorno.ShowDialog(this);
            if (excessao != null)
                throw excessao;

            AplicarFiltros();

            // Reloads the line grid of the open tab from its header view after the filters are
            // reapplied.
            PreencheGridExtratoProcessamentoLinha(ViewAbertas, ViewLinhasAbertas);

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            // The filters are reapplied on failure too, so the grids are reloaded before the error
            // is shown.
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void PrepararListaDeSelecaoDeUsuario()
    {
        // The parameter names UsuarioCodigo, the same property that AposSelecionarUmUsuarioSap
        // writes back into the editor.
        var listaDeSelecaoParametroUsuario = new ListaDeSelecaoParametroUsuariosSbo("UsuarioCodigo");
        usuarioEdit.CriarListaDeSelecaoPara(this, _listaDeSelecaoParaUsuarioSap, listaDeSelecaoParametroUsuario, null, AposSelecionarUmUsuarioSap);
    }

    private void AposSelecionarUmUsuarioSap(object arg1, ListaDeSelecaoEventArg<UsuarioSbo> usuarioArg)
    {
        try
        {
            // A null selection, meaning nothing was picked, leaves the editor's current value
            // unchanged.
            if (usuarioArg.ObjetoSelecionado == null)
                return;

            usuarioEdit.EditValue = usuarioArg.ObjetoSelecionado.UsuarioCodigo;
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void PrepararListaDeSelecaoDeContaBancaria()
    {
        // Configured with NumeroDaConta, the property that is copied into the account editor once
        // a choice is made.
        var listaDeSelecaoParametroContaBancaria = new ListaDeSelecaoParametroContaBancariaDaEmpresa("NumeroDaConta");
        ContaBancariaEdit.CriarListaDeSelecaoPara(this, _listaDeSelecaoParaContaBancariaSap, listaDeSelecaoParametroContaBancaria, null, AposSelecionarUmContaBancariaSap);
    }

    private void AposSelecionarUmContaBancariaSap(object arg1, ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaBancariaArg)
    {
        try
        {
            // A null selection leaves the account field as it was.
            if (contaBancariaArg.ObjetoSelecionado == null)
                return;

            ContaBancariaEdit.EditValue = contaBancariaArg.ObjetoSelecionado.NumeroDaConta;
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Saves the edited lines only when the form is in edit mode. It then returns to find mode and
    /// recalculates whether the update button is shown for the current tab.
    /// </summary>
    private void CmdAtualizar_Click(object sender, EventArgs e)
    {
        try
        {
            if (FormMode == BoFormMode.fm_EDIT_MODE)
            {
                // _extratoProcessamentoLinhaAlteradas holds the lines changed in the grids.
                // Outside edit mode nothing is saved, but the mode switch and the success message
                // still happen.
                _servicoDeProcessamentoDeExtrato.Salvar(_extratoProcessamentoLinhaAlteradas);
            }

            UpdateFormMode(cmdAtualizar, BoFormMode.fm_FIND_MODE);

            MostarEsconderAtualizar(tbcRetornoBancario.SelectedTabPageIndex);

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Undoes reconciliation of the selected reconciled statements. The user confirms the action,
    /// and also confirms the service's warning when there are pre-entries to undo.
    /// </summary>
    private void CmdDesfazerReconciliacao_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoDesfazer, TipoDePermissaoEnum.Completa);
            var extratoProcessamentoSelecionados = ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Conciliado);
            if (!extratoProcessamentoSelecionados.Any())
                throw new Exception($"Não há arquivo de extratos selecionados!");

            if (!this.ConfirmQuertion("Deseja Desfazer a Reconciliação os arquivos de extrato selecionados?"))
                return;

            var mensagem = string.Empty; 
            // The service fills mensagem with its own warning text. A second confirmation is asked
            // only when it reports pre-entries, and declining cancels the whole operation.
            if (_servicoDeProcessamentoDeExtrato.ExistemPreLancamentoParaDesfazer(extratoProcessamentoSelecionados, out mensagem))
            {
                if (!this.ConfirmQuertion(mensagem))
                    return;
            }

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            var formProgressoDoRetorno = new FormProgressoDoRetorno(processReturnBackGround, decimal.Zero.To<int>());
            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;

            // Only the undo button is disabled here, and it is not turned back on in this method.
            cmdDesfazerReconciliacao.Enabled = false;


            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.DesfazerReconciliacao(extratoProcessamentoSelecionados,
                        (posicao, total, msg) =>
                        {
                            processReturnBackGround.StepProgress(posicao, total, msg);
                        });
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            processReturnBackGround.RunWorkerAsync();
            formProgressoDoRetorno.ShowDialog(this);
            if (excessao != null)
                throw excessao;

            AplicarFiltros();

            // Reconciled statements are reloaded, since undone entries change status and may drop
            // out of that grid.
            PreencheGridExtratoProcessamentoLinha(ViewConciliadas, ViewLinhasConciliadas);

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Updates the reconciliations of the selected reconciled statements. It requires the update
    /// permission, a non-empty selection and confirmation, then reloads the reconciled grids.
    /// </summary>
    private void cmdAtualizarReconciliacao_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoAtualizar, TipoDePermissaoEnum.Completa);
            // Uses the Conciliado status, the same selection rule as undoing a reconciliation.
            var extratoProcessamentoSelecionados =
                ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Conciliado);
            if (!extratoProcessamentoSelecionados.Any())
                throw new Exception($"Não há arquivo de extratos selecionados!");

            if (!this.ConfirmQuertion("Deseja Atualizar Reconciliação dos arquivos de extrato selecionados?")) return;

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            var formProgressoDoRetorno =
                new FormProgressoDoRetorno(processReturnBackGround, decimal.Zero.To<int>());
            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;
                        
            cmdDesfazerReconciliacao.Enabled = false;


            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    _servicoDeProcessamentoDeExtrato.AtualizarReconciliacoes(extratoProcessamentoSelecionados,
                        (posicao, total, mensagem) =>
                        {
                            processReturnBackGround.StepProgress(posicao, total, mensagem);
                        });
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            processReturnBackGround.RunWorkerAsync();
            formProgressoDoRetorno.ShowDialog(this);
            if (excessao != null)
                throw excessao;

            AplicarFiltros();

            PreencheGridExtratoProcessamentoLinha(ViewConciliadas, ViewLinhasConciliadas);

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            // Reloads the grids before showing any failure, as the other actions do.
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Reconciles the selected processed statements. It asks for confirmation first, then warns
    /// when there are unsaved edits.
    /// </summary>
    private void CmdReconciliar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaExtratoReconciliar, TipoDePermissaoEnum.Completa);
            var extratoProcessamentoSelecionados = ObterExtratoProcessamentoSelecionados(ExtratoProcessamentoStatusEnum.Processado);
            if (!extratoProcessamentoSelecionados.Any())
                throw new Exception($"Não há arquivo de extratos selecionados!");

            if (!this.ConfirmQuertion("Deseja Reconciliar os arquivos de extrato selecionados?")) return;

            // In edit mode, the line changes not yet saved by CmdAtualizar_Click would be lost, so
            // the user must agree before continuing.
            if (FormMode == BoFormMode.fm_EDIT_MODE)
                if (!this.ConfirmQuertion("Existem alterações não salvas. Os dados serão perdidos. Deseja continuar mesmo assim?")) return;

            Cursor.Current = Cursors.WaitCursor;
            var processReturnBackGround = new BackgroundWorker();
            var formProgressoDoRetorno = new FormProgressoDoRetorno(processReturnBackGround, decimal.Zero.To<int>());
            processReturnBackGround.WorkerReportsProgress = true;
            processReturnBackGround.WorkerSupportsCancellation = true;

            cmdReconciliar.Enabled = false;
            cmdDesfazerReconciliacao.Enabled = false;


            processReturnBackGround.RunWorkerCompleted += AddReturnBackGround_RunWorkerCompleted;
            Exception excessao = null;
            processReturnBackGround.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    // The third argument to the service is passed as null.
                    _servicoDeProcessamentoDeExtrato.Reconciliar(extratoProcessamentoSelecionados,
                        (posicao, total, mensagem) =>
                        {
                            processReturnBackGround.StepProgress(posicao, total, mensagem);
                        }, null);
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            processReturnBackGround.RunWorkerAsync();
            formProgressoDoRetorno.ShowDialog(this);
            if (excessao != null)
                throw excessao;

            AplicarFiltros();

            // Processed statements are reloaded, because reconciled entries leave that tab.
            PreencheGridExtratoProcessamentoLinha(ViewProcessadas, ViewLinhasProcessadas);

            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            AplicarFiltros();
            ShowMessageError(ex);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Clears a date filter on Delete or Backspace. The cast assumes the sender is an EditDateTime,
    /// so this handler should only be attached to those editors.
    /// </summary>
    private void LimparCampoData_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            ((EditDateTime)sender).EditValue = null;
    }

    /// <summary>
    /// Listing only reapplies the current filters; any error from loading is shown instead of being
    /// thrown.
    /// </summary>
    private void ButtonListar_Click(object sender, EventArgs e)
    {
        try
        {
            AplicarFiltros();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }
}
