/*
 * Runs the payment-administration form's bank-API actions and its transfer receipt actions. For an
 * API action, the clicked menu item's Tag names the action. The payments come either from the
 * boletos selected in the grid or from a selection dialog. They are then processed on a
 * BackgroundWorker while a modal progress form is shown. Errors and per-payment failures are
 * reported back on the UI thread. A second handler refills the bank payment-form combo to match
 * the chosen payment type. The receipt handlers print, issue, export or email receipts for the
 * selected rows, and each checks permission first.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using LogicaPagamento = MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto;
using ProcessoPagamento = MeldeVel.Dominio.Pagamentos.Administracoes.PagamentoSelecao;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {

        #region Eventos de Click dos menus de pagamentos via API Banco

        /// <summary>
        /// Handles every API menu item. The item's Tag text is used both in the confirmation prompt
        /// and as the switch key, so it must equal one of the Processo constants, or the worker
        /// throws the not-implemented error. After the work ends, the grid filter is applied again
        /// so the grid shows the new payment states.
        /// </summary>
        private void menuApiOnline_Click(object sender, EventArgs e)
        {
            try
            {
                // The Tag is read before any other step, so an item with a null Tag fails at once
                // and reaches the outer catch.
                var tagPagamentoOnline = ((ToolStripItem)sender).Tag.ToString();

                Cursor = Cursors.WaitCursor;

                // This broader permission gates the whole action; each operation checks its own
                // permission again inside the worker.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarra, TipoDePermissaoEnum.Completa, true);

                // An empty grid selection does not cancel the action. It sends the flow to the
                // selection dialog instead.
                var boletosSelecionado = ObterPrevisaoPagamentoSelecionada();

                List<ProcessoPagamento> pagamentos;

                if (boletosSelecionado.Any())
                {
                    // With grid rows selected, the user confirms before the payments are built. In
                    // the dialog branch, confirmation comes after the build.
                    if (MessageBox("Deseja " + tagPagamentoOnline + " os pagamentos selecionados ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;

                    pagamentos = _servicoDePagamento.ObterPagamentosParaProcessamentoOnline(boletosSelecionado);
                }
                else
                {
                    var contratoSelecionado = ObterContratoSelecionadoPrevisao();

                    // A null contract makes the comparison null > 0, which is false. A contract
                    // with Codigo 7 gives true, so the dialog opens with the contract combos
                    // disabled.
                    var desabilitarCombosContrato = contratoSelecionado?.Codigo > 0;

                    // Passing false for apenasPagamentosOnlineAptosParaConsulta keeps the dialog
                    // from narrowing its list to payments that can be queried.
                    var form = new SelecaoDePagamentosForm(
                        contratoSelecionado,
                        desabilitarCombosContrato,
                        tagPagamentoOnline,
                        apenasPagamentosOnlineAptosParaConsulta: false,
                        _todosOsTiposDeMeioPgto,
                        _servicoDoContrato,
                        _todosOsBoletoStatus,
                        _todasAsSituacoesDoBoleto,
                        _servicoDePagamento,
                        _todosOsTiposDeFormasDePagamentoBanco,
                        _filtraContratoBancarioDePagamentoPorFilial,
                        _todosOsParametros,
                        _todosOsParametrosGerais,
                        _detalhesDaEmpresa,
                        _usuarioConectado,
                        _todasFilialUsuario,
                        _servicoDeParametrosGerais,
                        _permissao,
                        _todosOsBancos,
                        _todasAsFiliais,
                        _todasAsFormasDePagamento,
                        _todasAsFormasDePagamentoDoContratoDePagamento,
                        _todosOsCodigosDeMovimentoDeRemessa,
                        _todosOsTipoDeEndereco,
                        _empresaLogada,
                        _todosOsSboItensDeFormulario,
                        _servicoApiDePagamentoOnline,
                        _servicoPagamentoOnline,
                        _todasAsFilialDoContratoDePagamento,
                        _servicoCertificado,
                        _servicoDeTransferenciaParaCliente,
                        _servicoDeTransferenciaEntreConta,
                        _servicoApiDeDdaOnline,
                        _servicoDeDda,
                        _todosOsEnumeradores,
                        _servicoLogCadastro,
                        _listaDeSelecaoFilial,
                        _listaDeSelecaoSboContaContabil,
                        _todosOsContratoBancarioDePagamentoParametroApi,
                        _servicoWebHook,
                        _servicoVanOnlineApi,
                        _todasListaSelecaoContasBancariasEmpresa,
                        _listaDeSelecaoParaContratoDePagamento,
                        _todasListaDeSelecaoParceiro,
                        _filtroParceiroPorLimitarLinha);

                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;

                    // The dialog can return OK with nothing chosen. Only when boletos, account
                    // transfers and client transfers are all empty does the action stop.
                    if (!form.Boletos.Any() && !form.TransferenciasEntreContas.Any() && !form.TransferenciasParaClientes.Any())
                        return;

                    // The boleto list comes first and the two transfer lists are appended to it,
                    // so processing order is boletos, then account transfers, then client
                    // transfers.
                    pagamentos = _servicoDePagamento.ObterPagamentosParaProcessamentoOnline(form.Boletos);

                    pagamentos.AddRange(_servicoDePagamento.ObterPagamentosParaProcessamentoOnline(form.TransferenciasEntreContas));

                    pagamentos.AddRange(_servicoDePagamento.ObterPagamentosParaProcessamentoOnline(form.TransferenciasParaClientes));

                    if (MessageBox("Deseja " + tagPagamentoOnline + " os pagamentos selecionados ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }

                // Simulated returns matter only to the simulated query. For that tag a null result
                // stops the action before any worker starts; the other tags go on with whatever
                // value came back.
                var retornosSimulados = ObterRetornosSimuladosSeNecessario(tagPagamentoOnline);

                if (tagPagamentoOnline == ProcessoConsultaSimuladaPagamentoOnline && retornosSimulados == null)
                    return;

                // Total is the payment count and sets the progress form's maximum; each service
                // also reports its own progress and total through the callback.
                int total = pagamentos.Count;
                var backgroundProgresso = new BackgroundWorker();
                var progresso = new FormBarraDeProgresso(backgroundProgresso, total);

                // WorkerReportsProgress must be set before RunWorkerAsync, or the StepProgress
                // calls made in DoWork could not report.
                backgroundProgresso.WorkerReportsProgress = true;

                // Both variables are captured by the DoWork lambda and written on the worker
                // thread. They are read only after the modal progress form returns.
                Exception excessao = null;
                List<PagamentoExcessao> pagamentoExcessao = new List<PagamentoExcessao>();

                // Each case checks the permission for its own operation and then calls the
                // matching service with the shared progress callback. Registering and releasing
                // use the same Registrar permission, and both query cases use the Consultar
                // permission.
                backgroundProgresso.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        switch (tagPagamentoOnline)
                        {
                            case ProcessoEnvioPagamentoOnline:
                                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineRegistrar, TipoDePermissaoEnum.Completa, true);
                                // The false argument is passed identically to send and cancel.
                                // Query, simulated query and release take no such flag.
                                pagamentoExcessao = _servicoPagamentoOnline.EnviarPagamento(pagamentos, false, (progresso, total, mensagem) => backgroundProgresso.StepProgress(progresso, total, mensagem));
                                break;

                            case ProcessoCancelarPagamentoOnline:
                                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineCancelar, TipoDePermissaoEnum.Completa, true);
                                pagamentoExcessao = _servicoPagamentoOnline.CancelarPagamento(pagamentos, false, (progresso, total, mensagem) => backgroundProgresso.StepProgress(progresso, total, mensagem));
                                break;

                            case ProcessoConsultaPagamentoOnline:
                                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineConsultar, TipoDePermissaoEnum.Completa, true);
                                pagamentoExcessao = _servicoPagamentoOnline.ConsultarPagamento(pagamentos, (progresso, total, mensagem) => backgroundProgresso.StepProgress(progresso, total, mensagem));
                                break;

                            case ProcessoConsultaSimuladaPagamentoOnline:
                                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineConsultar, TipoDePermissaoEnum.Completa, true);
                                pagamentoExcessao = _servicoPagamentoOnline.ConsultarPagamentoComRetornoSimulado(pagamentos, retornosSimulados, (progresso, total, mensagem) => backgroundProgresso.StepProgress(progresso, total, mensagem));
                                break;

                            case ProcessoLiberarPagamentoOnline:
                                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoApiOnlineRegistrar, TipoDePermissaoEnum.Completa, true);
                                pagamentoExcessao = _servicoPagamentoOnline.LiberarPagamento(pagamentos, (progresso, total, mensagem) => backgroundProgresso.StepProgress(progresso, total, mensagem));
                                break;

                            default:
                                // An unknown tag is turned into an exception here, and the catch
                                // below records it like any service failure.
                                throw new Exception("Erro: [" + tagPagamentoOnline + "] não implementado para pagamento online!");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are not allowed to escape DoWork. They are stored and
                        // rethrown on the UI thread after the progress form closes, so
                        // ShowMessageError handles them.
                        excessao = ex;
                    }
                };
                backgroundProgresso.RunWorkerAsync();

                // ShowDialog blocks this handler until the progress form closes, which keeps the
                // checks below from reading the results too early.
                progresso.ShowDialog(this);

                if (excessao != null)
                    throw excessao;

                // Per-payment failures returned by the service appear in a dedicated form with the
                // tag in lower case. The success message is shown only when that list is empty.
                if (pagamentoExcessao.Any())
                {
                    string mensagem = "Erros que ocorreram ao " + tagPagamentoOnline.ToLower() + " os pagamentos por API";

                    FormPagamentoExcecao formPagamentoExcecao = new FormPagamentoExcecao(pagamentoExcessao, mensagem);
                    formPagamentoExcecao.ShowDialog();
                }
                else
                {
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }

                AplicarFiltroDePagamento();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Collects the boleto objects of the selected grid rows. A row whose object is not a
        /// boleto is skipped, so the list can be shorter than SelectedRowsCount. With no selection,
        /// an empty list comes back.
        /// </summary>
        private List<LogicaPagamento> ObterPrevisaoPagamentoSelecionada()
        {
            List<LogicaPagamento> pagamentosRetorno = new List<LogicaPagamento>();

            for (int i = 0; i < gridViewDeBoletos.SelectedRowsCount; i++)
            {
                // Index i walks the array of selected row handles, and each handle is resolved to
                // its row object.
                if (gridViewDeBoletos.GetRow(gridViewDeBoletos.GetSelectedRows()[i]) is not LogicaPagamento gridRow)
                    continue;

                pagamentosRetorno.Add(gridRow);
            }

            return pagamentosRetorno;
        }

        #endregion

        /// <summary>
        /// When the payment type changes, the payment-form combo is emptied and its selection
        /// cleared first, so it never keeps items from the previous type.
        /// </summary>
        private void TipoDePagamentoCombo_SelectedValueChanged(object sender, EventArgs e)
        {

            if (sender is not ComboBoxSimple combo)
                return;

            cboFormaDePag.Properties.Items.Clear();
            cboFormaDePag.SelectedItem = null;

            var valorSelecionado = combo.ObterCodigo<int>();

            // Code 0 hides the combo and its label and leaves them empty.
            if (valorSelecionado == 0)
                formaDePagStatic.Visible = cboFormaDePag.Visible = false;
            else
            {
                formaDePagStatic.Visible = cboFormaDePag.Visible = true;

                // This query is deferred, so Contains below runs it once for each bank payment
                // form being tested.
                var viculoFormaDePag = _viculoFormaDePagamento
                        .Where(c => c.MeioDePagamento.To<int>() == valorSelecionado)
                        .Select(c => c.FormaDePagamentoBanco.To<int>());

                // Keeps bank forms linked to the chosen payment type, plus key 0. Example: with
                // links 3→10, 3→12 and 5→10, choosing 3 keeps keys 0, 10 and 12.
                var todasFormaDeBanco = _todasFormaDePagamentoBanco
                        .Where(c => viculoFormaDePag.Contains(c.Key) || c.Key == 0)
                        .ToList();

                cboFormaDePag.PreencherComboCom(todasFormaDeBanco, c => c.Key, c => c.Value);
            }
        }

        #region Comprovante de Pagamento Transferencia Cliente

        /// <summary>
        /// Attaches a four-item context menu to the receipt button. A click on the button opens the
        /// menu at the mouse position, drawn above and to the left of it, so one button gives
        /// access to all four actions.
        /// </summary>
        private void CriarMenuParaComprovantePagamentoTransferenciaCliente()
        {
            var menu = new ContextMenuStrip();

            menu.Items.Add("Imprimir", null, ImprimirComprovanteTransferenciaCliente_Click);
            menu.Items.Add("Emitir", null, EmitirComprovanteTransferenciaCliente_Click);
            menu.Items.Add("Enviar por Email", null, EnviarComprovanteTransferenciaClienteEmail_Click);
            menu.Items.Add("Exportar", null, ExportarComprovanteTransferenciaCliente_Click);

            cmdComprovanteTransCliente.ContextMenuStrip = menu;

            cmdComprovanteTransCliente.Click += (sender, args) => cmdComprovanteTransCliente.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveLeft);
        }

        /// <summary>
        /// Prints the receipts for the selected client transfers. The same check and prompt steps
        /// repeat in the Emitir, Exportar and email handlers.
        /// </summary>
        private void ImprimirComprovanteTransferenciaCliente_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);

                // Returns the rows to use and sets the out flag. When the flag is false, the user
                // must confirm that only Pago/Liquidado rows will be used.
                var selecionados = ObterListaPagamentosComprovantesTransCliente(out var selecionadoPagoNaoLiquidado);

                if (selecionados.Any())
                {
                    if (selecionadoPagoNaoLiquidado == false)
                    {
                        var pergunta = "Somente as linhas com status Pago e situação Liquidado serão consideradas. Continuar?";

                        if (MessageBox(pergunta, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    
                    _servicoComprovanteDePagamento.ImprimirComprovante(selecionados);

                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                else
                {
                    // With nothing usable selected, nothing is printed and the status bar shows a
                    // short error in place of a dialog.
                    SetTextOnStatusBar("Nenhuma linha com status Pago e situação Liquidado selecionada.", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same flow as printing, but the selected receipts go to EmitirComprovante.
        /// </summary>
        private void EmitirComprovanteTransferenciaCliente_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);

                var selecionados = ObterListaPagamentosComprovantesTransCliente(out var selecionadoPagoNaoLiquidado);

                if (selecionados.Any())
                {
                    if (!selecionadoPagoNaoLiquidado)
                    {
                        var pergunta = "Somente as linhas com status Pago e situação Liquidado serão consideradas. Continuar?";

                        if (MessageBox(pergunta, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    _servicoComprovanteDePagamento.EmitirComprovante(selecionados);

                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                else
                {
                    SetTextOnStatusBar("Nenhuma linha com status Pago e situação Liquidado selecionada.", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Exports the receipts as PDF by calling the same print service with a target folder. When
        /// the export succeeds, that folder opens in Explorer.
        /// </summary>
        private void ExportarComprovanteTransferenciaCliente_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);

                var selecionados = ObterListaPagamentosComprovantesTransCliente(out var selecionadoPagoNaoLiquidado);

                if (selecionados.Any())
                {
                    if (!selecionadoPagoNaoLiquidado)
                    {
                        var pergunta = "Somente as linhas com status Pago e situação Liquidado serão consideradas. Continuar?";

                        if (MessageBox(pergunta, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    var folder = new FolderBrowserDialog
                    {
                        SelectedPath = ".pdf",
                        Description = "Salvar PDF Comprovante"
                    };

                    // Cancelling the folder dialog ends the handler without exporting anything or
                    // showing a message.
                    if (folder.ShowDialog(this) != DialogResult.OK)
                        return;

                    Cursor.Current = Cursors.WaitCursor;

                    var pastaComprovantes = folder.SelectedPath;

                    _servicoComprovanteDePagamento.ImprimirComprovante(selecionados, pastaComprovantes);

                    ShowSucessfullMessage("Operação realizada com sucesso.");

                    // The folder opens only after the success message is closed. A service failure
                    // skips this step and goes to the catch.
                    Process.Start("explorer.exe", pastaComprovantes);
                }
                else
                {
                    SetTextOnStatusBar("Nenhuma linha com status Pago e situação Liquidado selecionada.", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Emails the receipts on a BackgroundWorker behind a modal progress form. Partners
        /// reported back by the service are then listed in a log form before the success message.
        /// </summary>
        private void EnviarComprovanteTransferenciaClienteEmail_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAltSituacao, TipoDePermissaoEnum.Completa, true);
                
                var listaDeTransferencia = ObterListaPagamentosComprovantesTransCliente(out var selecionadoPagoNaoLiquidado);

                if (listaDeTransferencia.Any())
                {
                    if (!selecionadoPagoNaoLiquidado)
                    {
                        var pergunta = "Somente as linhas com status Pago e situação Liquidado serão consideradas. Continuar?";

                        if (MessageBox(pergunta, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    // The selected row count seeds the opening step and the final step, while the
                    // service callback sends its own progress values in between.
                    int totalProgresso = listaDeTransferencia.Count;

                    //Barra de progresso
                    var worker = new BackgroundWorker();
                    var progress = new FormBarraDeProgresso(worker, totalProgresso);

                    worker.WorkerReportsProgress = true;

                    var listaParceirosSemEmail = new List<Parceiro>();
                    Exception erroEnvio = null;

                    worker.DoWork += (workSender, workEvent) =>
                    {
                        try
                        {
                            var mensagem = "[TortaRia] Realizando o envio dos comprovantes dos pagamentos selecionados...";
                            worker.StepProgress(0, totalProgresso, mensagem);

                            // The service's result replaces the empty list, and each progress
                            // object it sends is passed on to the progress form field by field.
                            listaParceirosSemEmail = _servicoComprovanteDePagamento.EnviarEmailComprovante(listaDeTransferencia, (progresso) =>
                            {
                                worker.StepProgress(progresso.Progresso, progresso.QuantidadeTotal, progresso.Mensagem);
                            });

                            // The bar is forced to its full total at the end, whatever the last
                            // value the service reported.
                            worker.StepProgress(totalProgresso, totalProgresso, "Comprovantes Enviados!");

                        }
                        catch (Exception ex)
                        {
                            // Errors from sending are kept here and thrown again on the UI
                            // thread after the dialog closes.
                            erroEnvio = ex;
                        }
                    };

                    worker.RunWorkerAsync();

                    progress.ShowDialog(this);

                    // The stored error is rethrown on the UI thread, so the outer catch shows it
                    // and neither the partner list nor the success message appears.
                    if (erroEnvio != null)
                        throw erroEnvio;

                    // The partner list opens as a modal form before the success message, which is
                    // still shown afterwards.
                    if (listaParceirosSemEmail.Any())
                        new ListaParceirosLogsEnvioEmailForm(listaParceirosSemEmail).ShowDialog(this);

                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
                else
                {
                    SetTextOnStatusBar("Nenhuma linha com status Pago e situação Liquidado selecionada.", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

    }
}
