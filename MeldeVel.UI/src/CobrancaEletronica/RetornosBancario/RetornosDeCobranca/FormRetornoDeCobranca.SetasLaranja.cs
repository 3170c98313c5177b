/*
 * Drives the grid side of the collection-return form. It refreshes the Open, Validated and
 * Processed grids after a processing run, colors rows that failed processing, reacts to a contract
 * choice, and handles the orange arrow buttons that open linked records. Choosing a contract in
 * cboContrato clears every grid, loads the contract into _contratoSelecionado and rebuilds the
 * modality combo; column formatting and the accounting-entry arrow later read that field. Each
 * arrow handler goes from the clicked button editor to its grid's first view and takes the focused
 * row. It then checks that the row's company shares the logged company's database and passes a
 * LinkedButtonEventArgs to the application to open the record. Errors are shown in a dialog or on
 * the status bar instead of escaping the event.
 */
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using Nampula.DI;
using Nampula.Framework;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    public partial class FormRetornoDeCobranca : Nampula.UI.Form
    {
        /// <summary>
        /// Re-enables the action buttons and rebuilds the grids after a run. The status decides how
        /// many grids are refilled: Open refills only the Open grid, Processed refills Open,
        /// Validated and Processed, and any other value refills Open and Validated. Both exit paths
        /// force a garbage collection and wait for finalizers before the optional success message.
        /// </summary>
        private void FinalizarProcessamentosDeRetorno(RetornoCobrancaStatusEnum status, bool exibirMensagemDeSucesso = true)
        {
            Cursor.Current = Cursors.Default;

            cmdValidade.Enabled = true;
            cmdRemove.Enabled = true;
            cmdAdd.Enabled = true;
            cmdProcess.Enabled = true;
            cmdCancelValidate.Enabled = true;

            // Only the two occurrence grids are emptied here; the main grids are refilled below,
            // and only when a contract is selected.
            grdOccOpen2.DataSource = null;
            grdOccValidated.DataSource = null;

            // Without a contract there is nothing to format or load, so only the cleanup and the
            // message run.
            if (_contratoSelecionado == null)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                ExibirMensagemDeSucessoSeNecessario(exibirMensagemDeSucesso);
                return;
            }

            // Columns of all three views are formatted for the selected contract before any data
            // is loaded.
            FormatarColunasCentroDeCusto(ViewOpen, RetornoCobrancaStatusEnum.Open, _contratoSelecionado);
            FormatarColunasCentroDeCusto(ViewValidated, RetornoCobrancaStatusEnum.Validated, _contratoSelecionado);
            FormatarColunasCentroDeCusto(ViewProcessed, RetornoCobrancaStatusEnum.Processed, _contratoSelecionado);

            PreencherRetorno(RetornoCobrancaStatusEnum.Open, ViewOpen);

            if (status != RetornoCobrancaStatusEnum.Open)
                PreencherRetorno(RetornoCobrancaStatusEnum.Validated, ViewValidated);
            
            if (status == RetornoCobrancaStatusEnum.Processed)
                PreencherRetorno(RetornoCobrancaStatusEnum.Processed, ViewProcessed);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            ExibirMensagemDeSucessoSeNecessario(exibirMensagemDeSucesso);
        }

        /// <summary>
        /// Paints every cell of a row orange-red when the row has ErroProcessamento set, and white
        /// otherwise. Nothing changes while the grid is hidden, for an invalid handle, or when the
        /// row isn't a RetornoCobranca; a null row also fails the type test. Any exception is sent
        /// to the status bar so it does not propagate out of the drawing event.
        /// </summary>
        private void ViewValidated_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                if (!grdValidated.Visible)
                    return;

                if (!ViewValidated.IsValidRowHandle(e.RowHandle))
                    return;

                if (!(ViewValidated.GetRow(e.RowHandle) is RetornoCobranca retornoCobranca))
                    return;

                if (retornoCobranca.ErroProcessamento)
                {
                    e.Appearance.BackColor = Color.OrangeRed;
                    return;
                }

                e.Appearance.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                ShowMessageErrorInStatusBar(ex);
            }
        }
        /// <summary>
        /// Same coloring rule as the validated view, applied to the Open grid's rows.
        /// </summary>
        private void ViewOpen_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                if (!grdOpen.Visible)
                    return;

                if (!ViewOpen.IsValidRowHandle(e.RowHandle))
                    return;

                if (!(ViewOpen.GetRow(e.RowHandle) is RetornoCobranca retornoCobranca))
                    return;

                if (retornoCobranca.ErroProcessamento)
                {
                    e.Appearance.BackColor = Color.OrangeRed;
                    return;
                }

                e.Appearance.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                ShowMessageErrorInStatusBar(ex);
            }
        }
        /// <summary>
        /// Same coloring rule, applied to the Processed grid's rows.
        /// </summary>
        private void ViewProcessed_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                if (!grdProcessed.Visible)
                    return;

                if (!ViewProcessed.IsValidRowHandle(e.RowHandle))
                    return;

                if (!(ViewProcessed.GetRow(e.RowHandle) is RetornoCobranca retornoCobranca))
                    return;

                if (retornoCobranca.ErroProcessamento)
                {
                    e.Appearance.BackColor = Color.OrangeRed;
                    return;
                }

                e.Appearance.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                ShowMessageErrorInStatusBar(ex);
            }
        }

        /// <summary>
        /// Sets the return-date filter to a two-day span, from yesterday through today.
        /// </summary>
        private void InicializarFiltros()
        {
            txtReturnDateStart.DateTime = DateTime.Today.AddDays(-1);
            txtReturnDateEnd.DateTime = DateTime.Today;
        }

        /// <summary>
        /// Builds the accounting-entry grid columns from RetornoCobrancaLancamento through the
        /// fluent column helper. Only the entry number column is editable, and it carries the
        /// orange arrow button wired to CriarSetaLaranjaParaLancamentoContabil.
        /// </summary>
        private void FormatarGridLancamentoContabil()
        {
            ViewAccounting.DefinirColunasCom<RetornoCobrancaLancamento>()
                .IncluirCampo(r => r.Codigo, "Código")
                    .NaoPermitirEdicao()
                .IncluirCampo(r => r.RetornoId, "Retorno Nº")
                    .NaoPermitirEdicao()
                .IncluirCampo(r => r.DataLancamento, "Data do Lançamento")
                    .NaoPermitirEdicao()
                .IncluirCampo(r => r.LancamentoContabilId, "Nº Lançamento")
                    .PermitirEdicao()
                    .ComSetaLaranja(CriarSetaLaranjaParaLancamentoContabil)
                .IncluirCampo(r => r.TotalDebito, "Débito")
                    .NaoPermitirEdicao()
                    .ComoDecimal(2)
                .IncluirCampo(r => r.TotalCredito, "Crédito")
                    .NaoPermitirEdicao()
                    .ComoDecimal(2);

            // The indexer finds these columns by the names Codigo and RetornoId; they are defined
            // above but kept hidden.
            ViewAccounting.Columns["Codigo"].Visible = false;
            ViewAccounting.Columns["RetornoId"].Visible = false;

            ViewAccounting.CreateMenuExport();
            ViewAccounting.SetColors();
        }

        /// <summary>
        /// Opens the journal posting whose number is in the focused row of the accounting grid,
        /// reaching the grid as the parent of the button editor and using its first view. The
        /// company comes from the selected contract rather than from the row. A null
        /// _contratoSelecionado therefore throws here, and that error reaches the status bar like
        /// the others.
        /// </summary>
        private void CriarSetaLaranjaParaLancamentoContabil(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs buttonPressedEventArgs)
        {
            try
            {
                var grid = (sender as DevExpress.XtraEditors.ButtonEdit)?.Parent as DevExpress.XtraGrid.GridControl;
                var view = grid?.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;

                if (view == null)
                    return;

                if (!view.IsValidRowHandle(view.FocusedRowHandle))
                    return;

                var row = view.GetRow(view.FocusedRowHandle) as RetornoCobrancaLancamento;
                if (row == null)
                    return;

                var empresaLocal = _servicoDeEmpresaLocal.ObterPor(_contratoSelecionado.EmpresaId);

                // Opening is refused unless the contract's company uses the same database as the
                // logged company; the catch below shows this message.
                if (empresaLocal.BancoDeDados != _empresaLocalLogada.BancoDeDados)
                    throw new Exception("A empresa do Lançamento contábil não é a empresa corrente.");

                var args = new LinkedButtonEventArgs { LinkedObjectType = BoLinkedObject.lf_JournalPosting, Values = new List<object> { row.LancamentoContabilId } };

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, args);
            }
            catch (Exception exception)
            {
                ApplicationSAP.GetInstance()
                    .StatusBar(exception.Message, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
            }
        }
        

        /// <summary>
        /// The grids are cleared before the early return, so clearing the selection empties them
        /// while _contratoSelecionado keeps the previous contract.
        /// </summary>
        private void cboContrato_SelectedValueChanged(object sender, EventArgs e)
        {
            var combo = sender as Nampula.UI.ComboBox;
            var validValue = combo?.Selected;

            LimparGrids();

            if (validValue is null)
                return;

            // A null selected value becomes 0 before conversion, so the lookup is then made for
            // contract 0.
            var contratoBancarioId = (validValue.Value ?? decimal.Zero).To<int>();

            // The modality combo is rebuilt from the newly loaded contract right after.
            _contratoSelecionado = _servicoDeContratoBancario.ObterPor(contratoBancarioId, comLinhas: true);
            FormatarComboModalidade();
        }
        
        /// <summary>
        /// Empties all seven grids, including the accounting grid grdLanctos, unlike the partial
        /// reset in FinalizarProcessamentosDeRetorno.
        /// </summary>
        private void LimparGrids()
        {
            grdOpen.DataSource = null;
            grdOccOpen2.DataSource = null;
            grdValidated.DataSource = null;
            grdOccValidated.DataSource = null;
            grdProcessed.DataSource = null;
            grdOccProcessed.DataSource = null;
            grdLanctos.DataSource = null;
        }

        /// <summary>
        /// Fills cboModePortfolio with the boleto modalities the contract holds licences for, then
        /// selects the first one. Licences are keyed by ModalidadeId as int, so ToDictionary throws
        /// if two licences share a modality, and nothing here catches it. When the general
        /// configuration does not allow choosing the modality on return, only licences matching the
        /// contract's own ModalidadeId are kept, so the combo offers at most that one entry.
        /// </summary>
        private void FormatarComboModalidade()
        {
            var contractLicence = _contratoSelecionado.Licencas
                .ToDictionary(c => c.ModalidadeId.To<int>(), c => c.ModalidadeId.ToString());

            if (!_configuracaoGeral.PermiteSelecionarModalidadeDaCarteiraNoRetorno)
            {
                contractLicence = _contratoSelecionado.Licencas.Where(c =>
                    c.ModalidadeId == _contratoSelecionado.ModalidadeId)
                    .ToList().ToDictionary(c => c.ModalidadeId.To<int>(), c => c.ModalidadeId.ToString());
            }

            // An enumerator entry is kept only when its ID is among the licence keys, so the combo
            // follows the enumerator's order, not the licences' order.
            var modalidadesEnumerador = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>()
                .Where(c => contractLicence.ContainsKey(c.ID.To<int>()))
                .ToList();

            cboModePortfolio.ValidValues.Clear();

            foreach (var modalidade in modalidadesEnumerador)
            {
                cboModePortfolio.ValidValues.Add(modalidade.ID.To<int>(), modalidade.Description);
            }

            cboModePortfolio.SelectedIndex = 0;
        }

        /// <summary>
        /// Outside a hosted environment the error appears in a message dialog; in a hosted one it
        /// goes to the SAP status bar as a short error.
        /// </summary>
        private void ShowMensagemOuStatusBarMensagem(Exception exception)
        {
            if (!Connection.Instance.ConnectionParameter.IsHostedEnvironment)
            {
                ShowMessageError(exception, true);
            }
            else
            {
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(exception.Message, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Reports on the status bar only; the cell-drawing handlers use it.
        /// </summary>
        private void ShowMessageErrorInStatusBar(Exception exception)
        {
            SetTextOnStatusBar(exception.Message, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Error);
        }

        /// <summary>
        /// Saves the row through the service as soon as the grid commits an edit; a sender that
        /// isn't a GridView, or a row that isn't a RetornoCobranca, is ignored.
        /// </summary>
        private void pGridView_RowUpdated(object sender, RowObjectEventArgs e)
        {
            try
            {
                if (!((sender as GridView)
                    ?.GetRow(e.RowHandle) is RetornoCobranca retornoCobranca))
                    return;

                _servicoDeRetornoDeCobranca.Atualizar(retornoCobranca);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        /// <summary>
        /// Opens the business partner of the focused occurrence row in the same way as the other
        /// arrow handlers.
        /// </summary>
        private void CriarSetaLaranjaParaParceiro(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                var grid = (sender as DevExpress.XtraEditors.ButtonEdit)?.Parent as DevExpress.XtraGrid.GridControl;
                var view = grid?.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;

                if (view == null)
                    return;

                if (!view.IsValidRowHandle(view.FocusedRowHandle))
                    return;

                var row = view.GetRow(view.FocusedRowHandle) as RetornoCobrancaOcorrencia;

                if (row == null)
                    return;

                var empresaId = row.EmpresaId;
                var cardCode = row.ParceiroCodigo;

                // The flag is true when the partner code is null, the company id is 0, or the code
                // converts to an empty string; in each case there is nothing to open and the
                // handler returns.
                var permiteExibirParceiroNegocio = !(cardCode != null && empresaId != 0) || string.IsNullOrEmpty(cardCode.To<string>());

                if (permiteExibirParceiroNegocio)
                    return;

                // The row's company is looked up in the cached list _empresasLocals, not through
                // the service.
                var empresaLocal = _empresasLocals.FirstOrDefault(x => x.Codigo == empresaId);

                // The flag is true only when the row's company uses the same database as the
                // logged company. A company missing from the list yields null here, which fails
                // the check unless the logged database is also null.
                bool empresaDiferenteDaBaseLogada = empresaLocal?.BancoDeDados == _empresaLocalLogada.BancoDeDados;

                if (!empresaDiferenteDaBaseLogada) throw new Exception("Parceiro de negocio de base diferente da base logada!");

                // The partner code is passed to the linked button as a string.
                var args = new LinkedButtonEventArgs { LinkedObjectType = BoLinkedObject.lf_BusinessPartner, Values = new List<object> { cardCode.To<string>() } };

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, args);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        /// <summary>
        /// Opens the customer advance receipt linked to the focused occurrence row, with the same
        /// row lookup and database check as the partner arrow.
        /// </summary>
        private void CriarSetaLaranjaParaOAdiantamento(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs buttonPressedEventArgs)
        {
            try
            {
                var grid = (sender as DevExpress.XtraEditors.ButtonEdit)?.Parent as DevExpress.XtraGrid.GridControl;
                var view = grid?.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;

                if (view == null)
                    return;

                if (!view.IsValidRowHandle(view.FocusedRowHandle))
                    return;

                var row = view.GetRow(view.FocusedRowHandle) as RetornoCobrancaOcorrencia;

                if (row == null)
                    return;

                var empresaId = row.EmpresaId;
                var codigoAdiantamento = row.CodigoAdiantamento;

                // A zero company or a zero advance code means no receipt is linked, so nothing
                // opens.
                if (empresaId == 0 || codigoAdiantamento == 0) return;

                var empresaLocal = _empresasLocals.FirstOrDefault(x => x.Codigo == empresaId);

                bool empresaDiferenteDaBaseLogada = empresaLocal?.BancoDeDados == _empresaLocalLogada.BancoDeDados;

                if (!empresaDiferenteDaBaseLogada) throw new Exception("Lançamento de adiantamento de cliente é de base diferente da base logada!");

                var args = new LinkedButtonEventArgs { LinkedObjectType = BoLinkedObject.lf_Receipt, Values = new List<object>{ codigoAdiantamento }};

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, args);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }

        /// <summary>
        /// Opens the journal posting numbered by CodigoLcmDespesasCartorio on the focused
        /// occurrence row, with the same checks as the advance arrow.
        /// </summary>
        private void CriarSetaLaranjaParaLcmDespesasCartorio(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs buttonPressedEventArgs)
        {
            try
            {
                var grid = (sender as DevExpress.XtraEditors.ButtonEdit)?.Parent as DevExpress.XtraGrid.GridControl;
                var view = grid?.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;

                if (view == null)
                    return;

                if (!view.IsValidRowHandle(view.FocusedRowHandle))
                    return;

                var row = view.GetRow(view.FocusedRowHandle) as RetornoCobrancaOcorrencia;

                if (row == null)
                    return;

                var empresaId = row.EmpresaId;
                var lcmDespesasCartorio = row.CodigoLcmDespesasCartorio;

                // A zero company or a zero entry number means there is nothing to open.
                if (empresaId == 0 || lcmDespesasCartorio == 0) return;

                var empresaLocal = _empresasLocals.FirstOrDefault(x => x.Codigo == empresaId);

                bool empresaDiferenteDaBaseLogada = empresaLocal?.BancoDeDados == _empresaLocalLogada.BancoDeDados;

                if (!empresaDiferenteDaBaseLogada) throw new Exception("Lançamento contábil manual é de base diferente da base logada!");

                var args = new LinkedButtonEventArgs { LinkedObjectType = BoLinkedObject.lf_JournalPosting, Values = new List<object> { lcmDespesasCartorio } };

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, args);
            }
            catch (Exception exception)
            {
                ShowMensagemOuStatusBarMensagem(exception);
            }
        }
    }
}
