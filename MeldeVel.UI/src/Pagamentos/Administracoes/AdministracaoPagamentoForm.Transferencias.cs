/*
 * Backs the two transfer tabs of the payment administration form: transfers between accounts, and
 * transfers to clients. For transfers between accounts, ObterFiltrosParaTransferenciaEntreContas
 * turns the tab's editors into a filter. The action handlers (new, remove, settle, reverse,
 * cancel, change situation) all read the grid selection through
 * ObterTransferenciaEntreContaSelecionadas and pass it to a transfer service. After a successful
 * change they run the search again, so the grid shows the new state. The client tab has its own
 * clear, list and situation-change handlers. Both situation changes share one motive prompt and
 * one result display.
 */
using DevExpress.XtraEditors;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Builds the search filter for transfers between accounts. The four date ranges are always
        /// copied, each through ObterNullIfDateMin. The contract, situation and status criteria are
        /// set only when the user has made a choice. Any criterion left unset keeps whatever the
        /// filter type gives it by default.
        /// </summary>
        private FiltroTransferenciaEntreConta ObterFiltrosParaTransferenciaEntreContas()
        {
            var filtro = new FiltroTransferenciaEntreConta()
            {

                DataLancamentoDe = this.dataLancamentoTransfDeEdit.DateTime.ObterNullIfDateMin(),
                DataLancamentoAte = this.dataLancamentoTransfAteEdit.DateTime.ObterNullIfDateMin(),
                DataVencimentoDe = this.dataVencimentoTrasnfDeEdit.DateTime.ObterNullIfDateMin(),
                DataVencimentoAte = this.dataVencimentoTrasnfAteEdit.DateTime.ObterNullIfDateMin(),
            };

            // A selected contract with a code above zero narrows the search to that one contract.
            // The branch restriction below then never runs.
            var contrato = this.ObterContratoSelecionadoTransferencia();
            if (contrato.Codigo > 0)            
                filtro.ContratosCodigo = new List<int>() { contrato.Codigo };
            else
            {
                // With no contract chosen, the search is limited to the user's branches only when
                // both this flag and the company's multiple-branch setting are on. Otherwise
                // ContratosCodigo is left unset.
                if (this._exibirSomenteTituloFilialUsuario && this._detalheDaEmpresa.MultiplasFiliaisAtivada)
                {
                    // This writes the user's branch codes into the shared
                    // _filtraContratoBancarioDePagamentoPorFilial field. That same object is later
                    // handed to the new-transfer form, so it keeps these codes after this call.
                    this._filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = this._filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                    var contratoBancarios = this._servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, false);
                    // If the user's branches have no contracts, an empty list is assigned here as
                    // is.
                    filtro.ContratosCodigo = contratoBancarios.Select(x => x.Codigo).ToList();
                }
            }

            // The checked values are cast straight to int, so the combo's item values must be ints
            // or the cast throws.
            var listaDeSituacao = this.checkedComboBoxEditSituacaoTransf.Properties.GetItems().GetCheckedValues().Cast<int>().ToList();
            if (listaDeSituacao.Any())
            {
                filtro.ListaDeSituacao = listaDeSituacao;
            }

            var listaDeStatus = this.checkedComboBoxEditStatusTransf.Properties.GetItems().GetCheckedValues().Cast<int>().ToList();

            // When no status is checked, ListaDeStatus keeps its default and the filter is
            // returned without it.
            if (!listaDeStatus.Any()) return filtro; ;

            filtro.ListaDeStatus = listaDeStatus;

            return filtro;
        }

        /// <summary>
        /// Resets every filter editor on the transfers-between-accounts tab and empties both grids.
        /// It does not run a new search.
        /// </summary>
        private void limparTransferenciaButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.dataLancamentoTransfDeEdit.EditValue = null;
                this.dataLancamentoTransfAteEdit.EditValue = null;
                this.dataVencimentoTrasnfDeEdit.EditValue = null;
                this.dataVencimentoTrasnfAteEdit.EditValue = null;
                this.codigoDoContratoTransfEdit.EditValue = null;
                this.nomeDoContratoTransfEdit.EditValue = null;
                // The selected-contract field is replaced with a new, empty instance rather than
                // set to null.
                this._contratoSelecionadoTransferencia = new ContratoBancarioDePagamento();

                this.checkedComboBoxEditSituacaoTransf.EditValue = null;
                // RefreshEditValue follows the null assignment so the checked combo drops its
                // checked items, not only its text.
                this.checkedComboBoxEditSituacaoTransf.RefreshEditValue();
                this.checkedComboBoxEditStatusTransf.EditValue = null;
                this.checkedComboBoxEditStatusTransf.RefreshEditValue();

                // Both the transfer grid and its occurrences grid are unbound, so no rows from the
                // previous search stay visible.
                this.gridViewTransferencia.GridControl.DataSource = null;
                this.gridViewTransfOcorrencia.GridControl.DataSource = null;
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Opens the new-transfer dialog with a transfer pre-filled with the server's current date
        /// and the contract currently chosen on the tab. The grid is refreshed only when the dialog
        /// ends with OK.
        /// </summary>
        private void cmdNovoTransf_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission check runs first, before the dialog is built. Anything it raises
                // is caught below and shown on the status bar.
                this._permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa, true);

                var contratoBancario = ObterContratoSelecionadoTransferencia();

                // The launch date comes from _dataDoServidor rather than the local clock.
                var transferencia = new TransferenciaEntreConta() { DataLancamento = this._dataDoServidor.DataAgora() };

                var formNovaTransferencia = new TransferenciaEntreContasForm(
                        transferencia: transferencia,
                        contratoBancario: contratoBancario,
                        todasAsFinalidadesDeTedOuDoc: this._todasAsFinalidadesDeTedOuDoc,
                        servicoDoContrato: this._servicoDoContrato,
                        servicoDeTransferenciaEntreConta: this._servicoDeTransferenciaEntreConta,
                        todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento: this._todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
                        todosOsTiposDeFormasDePagamentoBanco: this._todosOsTiposDeFormasDePagamentoBanco,
                        todasAsFiliais: this._todasAsFiliais,
                        todasAsConfiguracaoesDeBancos: this._todasAsConfiguracaoesDeBancos,
                        filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento: this._filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
                        todosOsParametrosGerais: this._todosOsParametrosGerais,
                        detalhesDaEmpresa: this._detalhesDaEmpresa,
                        filtraContratoBancarioDePagamentoPorFilial: this._filtraContratoBancarioDePagamentoPorFilial,
                        servicoDeParametro: this._servicoDeParametro,
                        todasFilialUsuario: this._todasFilialUsuario,
                        usuarioConectado: this._usuarioConectado,
                        filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto: this._filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
                        filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia: this._filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia,
                        todosOsEnumeradores: this._todosOsEnumeradores,
                        todosOsSboItensDeFormulario: this._todosOsSboItensDeFormulario,
                        todosOsParametros: this._todosOsParametros,
                        listaDeSelecaoParaContratoDePagamento: this._listaDeSelecaoParaContratoDePagamento,
                        permissao: this._permissao,
                        todosOsBancos: this._todosOsBancos,
                        todasAsFormasDePagamento: this._todasAsFormasDePagamento,
                        todasAsFormasDePagamentoDoContratoDePagamento: this._todasAsFormasDePagamentoDoContratoDePagamento,
                        todosOsCodigosDeMovimentoDeRemessa: this._todosOsCodigosDeMovimentoDeRemessa,
                        todosOsTipoDeEndereco: this._todosOsTipoDeEndereco,
                        empresaLogada: this._empresaLogada,
                        servicoApiDePagamentoOnline: this._servicoApiDePagamentoOnline,
                        servicoPagamentoOnline: this._servicoPagamentoOnline,
                        todasAsFilialDoContratoDePagamento: this._todasAsFilialDoContratoDePagamento,
                        servicoDePagamento: this._servicoDePagamento,
                        servicoCertificado: this._servicoCertificado,
                        servicoDeTransferenciaParaCliente: this._servicoDeTransferenciaParaCliente,
                        servicoApiDeDdaOnline: this._servicoApiDeDdaOnline,
                        servicoDeDda: this._servicoDeDda,
                        servicoLogCadastro: this._servicoLogCadastro,
                        listaDeSelecaoFilial: this._listaDeSelecaoFilial,
                        listaDeSelecaoSboContaContabil: this._listaDeSelecaoSboContaContabil,
                        todosOsContratoBancarioDePagamentoParametroApi: this._todosOsContratoBancarioDePagamentoParametroApi,
                        servicoWebHook: this._servicoWebHook,
                        servicoVanOnlineApi: this._servicoVanOnlineApi,
                        listaDeSelecaoSboProjeto: this._listaDeSelecaSboProjeto,
                        todasListaSelecaoContasBancariasEmpresa: this._todasListaSelecaoContasBancariasEmpresa,
                        todasListaDeSelecaoParceiro: this._todasListaDeSelecaoParceiro,
                        filtroParceiroPorLimitarLinha: this._filtroParceiroPorLimitarLinha);

                // ShowDialog blocks until the dialog closes. Nothing after this line runs while it
                // is open.
                var form = formNovaTransferencia.ShowDialog(this);

                if (form != DialogResult.OK)
                    return;

                // The wait cursor is set only after the dialog closes, for the search that
                // follows. The finally block restores it on every path, including the early
                // return.
                Cursor.Current = Cursors.WaitCursor;

                this.ShowSucessfullMessage("Operação realizada com sucesso.");

                this.AplicarFiltroParaBuscaDeTransferencias();
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }

            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Deletes the selected transfers between accounts after the user confirms, then searches
        /// again.
        /// </summary>
        private void cmdRemoverTransf_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection is read before the confirmation question. With no rows selected,
                // the exception ends the handler and its message goes to the status bar, so the
                // question never appears.
                var transferencias = this.ObterTransferenciaEntreContaSelecionadas();

                if (!this.ConfirmQuertion("Deseja remover as Transferencias entre contas selecionadas?"))
                    return;

                Cursor.Current = Cursors.WaitCursor;

                _servicoDeTransferenciaEntreConta.Remover(transferencias);

                this.AplicarFiltroParaBuscaDeTransferencias();

                this.ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Collects the grid's selected rows as TransferenciaEntreConta objects, keeping the
        /// selection order. The result can still be empty if every selected row is skipped below.
        /// </summary>
        private List<TransferenciaEntreConta> ObterTransferenciaEntreContaSelecionadas()
        {
            var linhasSelecionadas = this.gridViewTransferencia.GetSelectedRows();
            // An empty selection is treated as an error. Every action handler that calls this
            // method stops here and reports the message.
            if (!linhasSelecionadas.Any())
                throw new Exception("Não ha trasnferencias selecionadas!");

            var transferenciaEntreContas = new List<TransferenciaEntreConta>();
            foreach (var linhaSelecionada in linhasSelecionadas)
            {
                var linhaDaGrid = this.gridViewTransferencia.GetRow(linhaSelecionada) as TransferenciaEntreConta;
                // A row handle whose row is not a TransferenciaEntreConta is skipped rather than
                // failing the whole action.
                if (linhaDaGrid == null)
                    continue;

                transferenciaEntreContas.Add(linhaDaGrid);

            }
            return transferenciaEntreContas;
        }

        /// <summary>
        /// Asks for confirmation, then marks the selected transfers between accounts as settled by
        /// hand and searches again.
        /// </summary>
        private void cmdBaixarTransf_Click(object sender, EventArgs e)
        {
            try
            {
                var transferencias = this.ObterTransferenciaEntreContaSelecionadas();
                if (!this.ConfirmQuertion("Deseja Baixar Manualmente as Transferencias entre contas selecionadas?"))
                    return;

                Cursor.Current = Cursors.WaitCursor;

                // The selected transfers and the flag true are passed to the service's Baixar.
                _servicoDeTransferenciaEntreConta.Baixar(transferencias, true);

                this.AplicarFiltroParaBuscaDeTransferencias();

                this.ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reverses the settlement of the selected transfers in a BackgroundWorker while a progress
        /// form is shown modally. Afterwards it reports any failure and lists the transfers the
        /// service returned as having errors.
        /// </summary>
        private void cmdEstornarBaixaTranf_Click(object sender, EventArgs e)
        {
            try
            {
                var listaDeTransferencias = this.ObterTransferenciaEntreContaSelecionadas();
                if (!this.ConfirmQuertion("Deseja estornar as baixas das Transferencias entre contas selecionadas?"))
                    return;

                Cursor.Current = Cursors.WaitCursor;

                // The total is the number of selected transfers. The same count is given to the
                // progress form and to the first StepProgress call.
                var totalProgresso = listaDeTransferencias.Count;
                var worker = new BackgroundWorker();
                var barraDeProgresso = new FormBarraDeProgresso(worker, totalProgresso);

                // This must be set before RunWorkerAsync, or reporting progress from the worker
                // would be refused.
                worker.WorkerReportsProgress = true;

                var transferenciasComErros = new List<TransferenciaEntreConta>();

                // Exceptions inside DoWork cannot reach the catch of this handler directly. They
                // are stored here and rethrown on the UI thread after the progress dialog returns.
                Exception? excessao = null;
                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        var mensagem = "[TortaRia] Realizando estorno das transferencias selecionados...";
                        worker.StepProgress(0, totalProgresso, mensagem);

                        // The service receives a callback that forwards each progress step to the
                        // worker. It returns the transfers that could not be reversed, which
                        // replace the empty list declared above.
                        transferenciasComErros = this._servicoDeTransferenciaEntreConta.Estornar(listaDeTransferencias,
                            (progresso, total, msg) => worker.StepProgress(progresso, total, msg));
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };

                // The worker is started before the modal dialog is shown. The result and the
                // stored exception are read only after ShowDialog returns.
                worker.RunWorkerAsync();
                barraDeProgresso.ShowDialog(this);

                // Rethrowing here sends a background failure to the status-bar catch below. The
                // refresh and the success message are then skipped.
                if (excessao != null)
                    throw excessao;

                // Transfers with errors are listed in their own dialog. The grid is still
                // refreshed and the success message still shown afterwards.
                if (transferenciasComErros.Any())
                    new ListaTranserenciaEntreContasComErro(transferenciasComErros).ShowDialog(this);

                this.AplicarFiltroParaBuscaDeTransferencias();

                this.ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }

            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks for confirmation, then cancels the selected transfers between accounts through the
        /// service and searches again.
        /// </summary>
        private void cmdCancelarTransf_Click(object sender, EventArgs e)
        {
            try
            {
                var transferencias = this.ObterTransferenciaEntreContaSelecionadas();
                if (!this.ConfirmQuertion("Deseja cancelar as Transferencias entre contas selecionadas?"))
                    return;

                Cursor.Current = Cursors.WaitCursor;

                this._servicoDeTransferenciaEntreConta.Cancelar(transferencias);

                this.AplicarFiltroParaBuscaDeTransferencias();

                this.ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Changes the situation of the selected transfers between accounts, using the motive the
        /// user gives. Errors here are shown in a message box, not on the status bar.
        /// </summary>
        private void cmdAlterarSituacaoTransf_Click(object sender, EventArgs e)
        {
            try
            {
                this._permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoTransferenciaAltSituacao, TipoDePermissaoEnum.Completa, true);

                // Only the ids of the selected transfers are sent to the service, not the row
                // objects.
                var idsTransferencias = this.ObterTransferenciaEntreContaSelecionadas().Select(t => t.Id).ToList();
                var motivo = this.SolicitarMotivoDaAlteracaoDeSituacaoDeTransferencia();
                // An empty motive means the user declined the warning or closed the motive dialog.
                // The handler then stops quietly, without changing anything.
                if (string.IsNullOrWhiteSpace(motivo))
                    return;

                Cursor.Current = Cursors.WaitCursor;

                // The service returns the transfers whose situation was not changed. The grid is
                // refreshed before that result is shown.
                var naoAlteradas = this._servicoDeAlteracaoDeSituacaoDeTransferencia.AlterarSituacaoDeTransferenciasEntreContas(idsTransferencias, motivo);

                this.AplicarFiltroParaBuscaDeTransferencias();

                this.ExibirResultadoDaAlteracaoDeSituacaoDeTransferencia(naoAlteradas);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Does the same as cmdAlterarSituacaoTransf_Click, but for transfers to clients. It uses
        /// the client selection, the client service method and the client search.
        /// </summary>
        private void btAlterarSituacaoTransfCliente_Click(object sender, EventArgs e)
        {
            try
            {
                this._permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoTransferenciaAltSituacao, TipoDePermissaoEnum.Completa, true);

                var idsTransferencias = this.ObterTrasnferenciaParaClienteSelecionadas().Select(t => t.Id).ToList();
                var motivo = this.SolicitarMotivoDaAlteracaoDeSituacaoDeTransferencia();
                if (string.IsNullOrWhiteSpace(motivo))
                    return;

                Cursor.Current = Cursors.WaitCursor;

                var naoAlteradas = this._servicoDeAlteracaoDeSituacaoDeTransferencia.AlterarSituacaoDeTransferenciasParaCliente(idsTransferencias, motivo);

                this.AplicarFiltroParaBuscaDeTransferenciaParaCliente();

                this.ExibirResultadoDaAlteracaoDeSituacaoDeTransferencia(naoAlteradas);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// An empty list shows the success message. Otherwise each returned message is placed on
        /// its own line under a warning heading. For example, two entries "A" and "B" give the
        /// heading, a blank line, then "A" and "B" on separate lines.
        /// </summary>
        private void ExibirResultadoDaAlteracaoDeSituacaoDeTransferencia(List<TransferenciaComSituacaoNaoAlterada> naoAlteradas)
        {
            if (!naoAlteradas.Any())
            {
                this.ShowSucessfullMessage("Operação realizada com sucesso.");
                return;
            }

            var mensagens = string.Join("\n", naoAlteradas.Select(n => n.Mensagem));
            this.MessageBox("As transferências abaixo não tiveram a situação alterada:\n\n" + mensagens, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns the motive typed by the user, or an empty string when the user declines the
        /// warning or closes the motive dialog without OK. Callers treat the empty string as "stop
        /// without acting".
        /// </summary>
        private string SolicitarMotivoDaAlteracaoDeSituacaoDeTransferencia()
        {
            var confirmado = this.ConfirmQuertion("As transferências selecionadas voltarão para Status/Situação Gerado/Gerado e serão desvinculadas da Ordem de Pagamento." +
                                                  "\nEsta ação só é permitida para transferências com Situação Vinculado OP sem protocolo do banco." +
                                                  "\n\nDeseja continuar?");

            if (!confirmado)
                return string.Empty;

            // The motive dialog is reused from the renegotiation module, with only its title
            // changed.
            var motivoForm = new CobrancaEletronica.Renegociacoes.FormMotivoCancelamento { Text = "Motivo da Alteração de Situação" };
            var result = motivoForm.ShowDialog(this);

            if (result != DialogResult.OK)
                return string.Empty;

            // Confirming with a blank motive throws instead of returning empty. The callers' catch
            // then shows the error, so this case is reported rather than skipped.
            if (string.IsNullOrWhiteSpace(motivoForm.Motivo))
                throw new Exception("Informe o motivo da alteração de situação!");

            return motivoForm.Motivo;
        }

        /// <summary>
        /// In view mode the form closes through ConfirmAndClose. In any other mode it calls Close
        /// directly.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.FormMode == Nampula.UI.BoFormMode.fm_VIEW_MODE)
                {
                    this.ConfirmAndClose();
                }
                else
                {
                    this.Close();
                }
            }

            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }

        }

        /// <summary>
        /// Returns the branch code chosen in the branch combo, or 0 when no branch should filter
        /// the contracts. For example, code 5 with the parameter flag on gives 5. The "all
        /// branches" code, or the flag off, gives 0.
        /// </summary>
        public int ObterFilialSelecionadaNoFiltro()
        {
            var parametro = this._todosOsParametros.Obter();
            // With no parameters available, the result is 0 and the combo is not read.
            if (parametro is null)
                return Convert.ToInt32(0);

            var codigo = this.filialCombo.ObterCodigo<int>();
            // The code standing for all branches is turned into 0, the value meaning no branch.
            codigo = codigo != this._codigoParaTodasAsFiliais ? codigo : Convert.ToInt32(0);
            return parametro.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento ? codigo : Convert.ToInt32(0);
        }

        private void cmdEmitirComprovante_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Asks for confirmation only when the form is in view mode. Declining sets e.Cancel, which
        /// keeps the form open. In other modes the form closes without asking.
        /// </summary>
        private void AdministracaoPagamentoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (this.FormMode != Nampula.UI.BoFormMode.fm_VIEW_MODE)
                    return;

                if (!this.ConfirmQuertion("Deseja cancelar a edição do meio de pagamento?"))
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Closes the form from the client tab, with the same mode rule as button7_Click.
        /// </summary>
        private void btTransferenciaClienteFechar_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.FormMode == Nampula.UI.BoFormMode.fm_VIEW_MODE)
                {
                    this.ConfirmAndClose();
                }
                else
                {
                    this.Close();
                }
            }

            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Resets every filter editor on the transfers-to-client tab, including the
        /// business-partner fields. It also empties the transfer, occurrence and installment grids.
        /// </summary>
        private void btLimparTransfCliente_Click(object sender, EventArgs e)
        {
            try
            {
                this.dataLancamentoTransfClienteDeEdit.EditValue = null;
                this.dataLancamentoTransfClienteAteEdit.EditValue = null;
                this.dataVencimentoTrasnfClienteDeEdit.EditValue = null;
                this.dataVencimentoTrasnfClienteAteEdit.EditValue = null;
                this.codigoDoContratoTransfClienteEdit.EditValue = null;
                this.nomeDoContratoTransfClienteEdit.EditValue = null;

                this.checkedComboBoxEditSituacaoTransfCliente.EditValue = null;
                // As on the other tab, RefreshEditValue follows the null assignment so the checked
                // items are cleared.
                this.checkedComboBoxEditSituacaoTransfCliente.RefreshEditValue();
                this.checkedComboBoxEditStatusTransfCliente.EditValue = null;
                this.checkedComboBoxEditStatusTransfCliente.RefreshEditValue();

                this.viewTransferenciaCliente.GridControl.DataSource = null;
                this.viewTransfClienteOcorrencia.GridControl.DataSource = null;
                this.codigoParceiroDeNegocioTransfClienteEdit.EditValue = null;
                this.nomeDoParceiroDeNegocioTransfClienteEdit.EditValue = null;
                this.gridTransferenciaClienteParcelas.DataSource = null;

            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Runs the search for transfers to clients under a wait cursor. Any failure is shown on
        /// the status bar.
        /// </summary>
        private void btListarTranfCliente_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.AplicarFiltroParaBuscaDeTransferenciaParaCliente();
            }
            catch (Exception ex)
            {
                this.SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Medium, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the filter first, so if that step throws, the three grids keep their current
        /// contents.
        /// </summary>
        private void AplicarFiltroParaBuscaDeTransferenciaParaCliente()
        {
            var filtro = this.ObterListaDeFiltrosParaTransferenciaParaClientes();

            // All three grids are unbound before the new search. Occurrences and installments of
            // rows from the previous search do not remain on screen.
            this.gridTransferenciaCliente.DataSource = null;
            this.gridTransfClienteOcorrencia.DataSource = null;
            this.gridTransferenciaClienteParcelas.DataSource = null;

            // Only the main grid is reloaded here. The occurrence and installment grids stay empty
            // after this method.
            this.gridTransferenciaCliente.DataSource = this._servicoDeTransferenciaParaCliente.ObterPor(filtro);

            // Column widths are fitted on all three views, including the two that are now empty.
            this.viewTransfClienteOcorrencia.BestFitColumns();
            this.viewTransferenciaCliente.BestFitColumns();
            this.viewTransferenciaClienteParcelas.BestFitColumns();
        }

    }
}
