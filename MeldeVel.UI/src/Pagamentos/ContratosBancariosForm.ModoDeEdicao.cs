/*
 * Drives the edit and view modes of the bank payment contract form: it turns controls on or off,
 * reacts to grid selection and to the edit, cancel, remove and duplicate buttons, keeps the
 * contract's payment-method list, and loads DDA online API parameters. All of it works on
 * _contratoBancarioDePagamento, the current contract, which is replaced when a grid row gains
 * focus, when a contract is duplicated and when cancel reloads it from the service. Payment
 * methods are tracked by StateRecord: entries marked eAdd are dropped from the list outright,
 * others are marked eRemove and hidden by UpdateViewFormaDePagamento. Event handlers catch
 * exceptions and show them through ShowMessageError.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
using MeldeVel.UI.Pagamentos.Extensoes;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Linq;
using System.Windows.Forms;
using static MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca;
using BoFormMode = Nampula.UI.BoFormMode;
using BoSearchKey = Nampula.UI.BoSearchKey;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;
using Form = Nampula.UI.Form;

namespace MeldeVel.UI.Pagamentos
{
    public partial class ContratosBancariosForm : Form
    {
        /// <summary>
        /// Copies the three DDA API combo selections into the current contract. With nothing
        /// selected, the version becomes an empty string and the environment and certificate become
        /// 0. A selected value must be convertible by Convert.ToInt32, or that call throws.
        /// </summary>
        private void PreencherPropriedadesDdaApi()
        {

            string versao = cbDdaVersaoApi?.Selected?.Value?.ToString() ?? "";

            int tipoAmbiente = cbDdaTipoAmbienteApi.Selected?.Value == null ? 0 : Convert.ToInt32(cbDdaTipoAmbienteApi.Selected?.Value);

            int certificado = cbDdaCertificadoApi.Selected?.Value == null ? 0 : Convert.ToInt32(cbDdaCertificadoApi.Selected?.Value);

            _contratoBancarioDePagamento.DdaVersaoApi = versao;
            _contratoBancarioDePagamento.DdaTipoAmbienteApi = tipoAmbiente;
            _contratoBancarioDePagamento.DdaCertificadoApi = certificado;

        }


        /// <summary>
        /// Shows the contract, sets the form to OK mode, and only then clears and disables the
        /// controls, in that order.
        /// </summary>
        private void ExibirContratoModoExibicao(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            ExibirEdicao(contratoBancarioDePagamento);
            AlterarModoPara(BoFormMode.fm_OK_MODE);
            LimparControles();
            DesativarControles();
        }

        /// <summary>
        /// Locks every input that AtivarControles opens, and also makes the payment-method grid
        /// read-only through AtivarFormaDePagamento(false).
        /// </summary>
        private void DesativarControles()
        {
            _formularioContrato.DesativarControles();
            selecionarDiretorioEdit.Enabled = false;
            selecionarDiretorioRetornoButton.Enabled = false;

            cbVersaoApi.Enabled = false;
            cbVersaoWebHook.Enabled = false;
            cbTipoAmbienteApi.Enabled = false;
            cbCertificadoApi.Enabled = false;

            chkIntegracaoVanApi.Enabled = false;
            chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Enabled = false;

            chkBuscarArquivoRetornoDdaPorNomeConfigurado.Enabled = false;
            lblSugestaoNomeRemessa.Enabled = false;
            lblTemplateNomeArquivoRetornoDdaVan.Enabled = false;

            cbVanApiCodigo.Enabled = false;
            chkVanApiNaoSalvarArquivoRemessaDiretorio.Enabled = false;

            cmdDefinirFiliais.Enabled = false;
            cmdParametroApi.Enabled = false;
            journalEntryHistButton.Enabled = false;

            AtivarFormaDePagamento(false);

            // The chained assignment sets all seven DDA controls to false, including the DDA
            // online checkbox.
            cbDdaVersaoApi.Enabled =
            cbDdaTipoAmbienteApi.Enabled =
            cbDdaCertificadoApi.Enabled =
            edDdaChaveAutenticacao1Api.Enabled =
            edDdaChaveAutenticacao2Api.Enabled =
            edDdaChaveAutenticacao3Api.Enabled = chkDdaOnlineApi.Enabled = false;

        }

        /// <summary>
        /// With ativar true, the grid becomes editable and shows a new-item row at the top for
        /// adding payment methods. With false, that row is hidden and the remove button is
        /// disabled, so the list cannot change.
        /// </summary>
        private void AtivarFormaDePagamento(bool ativar)
        {
            viewFormaDePagamento.SetAllEditable(ativar);
            viewFormaDePagamento.OptionsView.NewItemRowPosition = ativar ? NewItemRowPosition.Top : NewItemRowPosition.None;
            RemoverFormabutton.Enabled = ativar;
        }

        /// <summary>
        /// Opens the form for editing, but the code, online payment sequence and creation date
        /// fields stay disabled.
        /// </summary>
        private void AtivarControles()
        {
            _formularioContrato.AtivarControles();

            codigoEdit.Enabled = txtSequencialPagamentoOnline.Enabled = dataCriacaoEdit.Enabled = false;
            selecionarDiretorioEdit.Enabled = true;
            selecionarDiretorioRetornoButton.Enabled = true;

            cbVersaoApi.Enabled = true;
            cbVersaoWebHook.Enabled = true;
            cbTipoAmbienteApi.Enabled = true;
            cbCertificadoApi.Enabled = true;

            cmdTesteComunicacaoAPI.Enabled = true;

            chkIntegracaoVanApi.Enabled = true;
            chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Enabled = true;

            chkBuscarArquivoRetornoDdaPorNomeConfigurado.Enabled = true;
            lblSugestaoNomeRemessa.Enabled = true;
            lblTemplateNomeArquivoRetornoDdaVan.Enabled = true;

            cbVanApiCodigo.Enabled = true;
            chkVanApiNaoSalvarArquivoRemessaDiretorio.Enabled = true;

            cmdDefinirFiliais.Enabled = true;
            cmdParametroApi.Enabled = true;
            journalEntryHistButton.Enabled = true;

            AtivarFormaDePagamento(true);

            // The form item combo is enabled only when a parameter is selected and that
            // parameter's DefinirItemDeFormulario flag is set. Otherwise it stays disabled.
            itemDeFormularioCombo.Enabled = _parametroSelecionado != null && _parametroSelecionado.DefinirItemDeFormulario;
            itemDeAprovacaoPagamentoCombo.Enabled = true;


            cbDdaVersaoApi.Enabled =
            cbDdaTipoAmbienteApi.Enabled =
            cbDdaCertificadoApi.Enabled =
            cmdTesteComunicacaoDdaAPI.Enabled =
            cmdParametroApi.Enabled =
            edDdaChaveAutenticacao1Api.Enabled =
            edDdaChaveAutenticacao2Api.Enabled =
            edDdaChaveAutenticacao3Api.Enabled = true;

            // These helpers read the current contract's bank code and flags to show or hide the
            // matching sections, so _contratoBancarioDePagamento must be set before this method
            // runs.
            ExibirEsconderCreditoEmContaRealTime(_contratoBancarioDePagamento.CodigoDoBanco);
            ExibirEsconderValidarInscricaoDoTitularDaContaNoCadastroDoBanco(_contratoBancarioDePagamento.CodigoDoBanco);
            MostrarEsconderIntegracaoVanApi(_contratoBancarioDePagamento.IntegracaoVanApi);
            MostrarEsconderContaContabilRiscoSacado(_contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
            MostrarEsconderParceiroRiscoSacado(_contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
        }

        /// <summary>
        /// Opens the folder picker at the path already typed. If the user cancels, the remittance
        /// directory is left unchanged.
        /// </summary>
        private void selecionarDiretorioEdit_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new FolderBrowserDialog() { SelectedPath = diretorioRemessaEdit.Text })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    diretorioRemessaEdit.Text = dialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Same pattern as the remittance folder, but for the return-file directory.
        /// </summary>
        private void selecionarDiretorioRetornoButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new FolderBrowserDialog() { SelectedPath = diretorioRetornoEdit.Text })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    diretorioRetornoEdit.Text = dialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void editarButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission check runs before the form enters update mode. Any exception it
                // raises goes to the catch, and the form stays as it was.
                _permissao.TemPermisssao(PagamentoContratoUpdate, TipoDePermissaoEnum.Completa, true);
                ExibirContrato(_contratoBancarioDePagamento, BoFormMode.fm_UPDATE_MODE);
                descricaoEdit.Focus();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Rebuilds the whole display when a different contract row gains focus.
        /// </summary>
        private void viewContratos_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                // Clearing first means an invalid handle or a row that is not a contract leaves an
                // empty form instead of the previous contract's data.
                LimparControles();

                if (!viewContratos.IsValidRowHandle(e.FocusedRowHandle)) return;

                var contratoBancarioDePagamento = viewContratos.GetRow(e.FocusedRowHandle) as ContratoBancarioDePagamento;

                if (contratoBancarioDePagamento == null) return;

                _contratoBancarioDePagamento = contratoBancarioDePagamento;

                // From here on, every step reads the contract that was just made current.
                ExibirContratoModoExibicao(contratoBancarioDePagamento);
                CarregaFormasDePagamentoDoContrato();
                AtivarFormaDePagamento(false);
                ExibirEsconderProjeto(contratoBancarioDePagamento.RestringirProjeto);
                MostrarEsconderContaContabilRiscoSacado(contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
                MostrarEsconderParceiroRiscoSacado(contratoBancarioDePagamento.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
                PreencherComboVersaoApiSeNecessario();
                PreencherComboVersaoApiDdaSeNecessario();
                PreencherComboCertificadoDaEmpresa();
                PreencherComboCertificadoDdaDaEmpresa();
                MostrarEsconderIntegracaoVanApi(contratoBancarioDePagamento != null && contratoBancarioDePagamento.IntegracaoVanApi);


                // A null contract or a missing VAN code selects value 0.
                cbVanApiCodigo.Select(contratoBancarioDePagamento?.VanApiCodigo ?? 0, BoSearchKey.psk_ByValue);

                // Runs last so that no control enabled by the helpers above stays active in view
                // mode.
                DesativarControles();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Replaces the in-memory payment-method list with the stored one for the contract's code,
        /// which discards any pending eAdd or eRemove changes, and then refreshes the grid.
        /// </summary>
        private void CarregaFormasDePagamentoDoContrato()
        {
            var formasDePagamento = _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(_contratoBancarioDePagamento.Codigo).ToList();
            _contratoBancarioDePagamento.FormasDePagamento = formasDePagamento;
            UpdateViewFormaDePagamento();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // In add or update mode, the user is asked before edits are discarded. In any
                // other mode, the contract is reloaded from the service by its code.
                if (FormMode == BoFormMode.fm_ADD_MODE || FormMode == BoFormMode.fm_UPDATE_MODE)
                {
                    // True means the user did not answer Yes, so editing continues untouched. For
                    // example, clicking No returns here with the form unchanged.
                    if (ConfirmeCloseFormCustomizado()) return;

                    LimparControles();
                    DesativarControles();
                    // After clearing, the contract on the focused row is shown again. If there is
                    // none, the form stays empty and disabled.
                    if (!viewContratos.IsValidRowHandle(viewContratos.FocusedRowHandle)) return;
                    var contratoBancarioDePagamento = viewContratos.GetRow(viewContratos.FocusedRowHandle) as ContratoBancarioDePagamento;
                    if (contratoBancarioDePagamento == null) return;
                    ExibirContratoModoExibicao(contratoBancarioDePagamento);
                }
                else
                {
                    _contratoBancarioDePagamento = _servicoDoContrato.ObterPorCodigo(_contratoBancarioDePagamento.Codigo, false);
                    ExibirContrato(_contratoBancarioDePagamento, BoFormMode.fm_OK_MODE);
                }
                // Both paths end by reloading payment methods from storage, so unsaved additions
                // and removals are lost.
                CarregaFormasDePagamentoDoContrato();
                AtivarFormaDePagamento(false);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Order: permission check, switch to the first tab, reject an unselected contract,
                // ask for confirmation, remove through the service, then clear the form and refill
                // the contract list.
                _permissao.TemPermisssao(PagamentoContratoDelete, TipoDePermissaoEnum.Completa, true);
                tabContrato.SelectedTabPageIndex = 0;
                VerificarContratoValidado();
                // Answering anything but yes leaves the contract in place.
                if (!this.ConfirmQuertion("Deseja remover o contrato corrente`?")) return;
                _servicoDoContrato.Remover(_contratoBancarioDePagamento.Codigo);
                LimparControles();
                PreencheContratoBancario();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, true);
            }
        }

        /// <summary>
        /// A contract whose Codigo is 0 counts as not selected, and this throws before remove or
        /// duplicate touches the service.
        /// </summary>
        private void VerificarContratoValidado()
        {
            if (_contratoBancarioDePagamento.Codigo == 0)
            {
                throw new Exception("O contrato corrente selecionado é inválido");
            }
        }

        /// <summary>
        /// Builds the copy from a fresh service read of the current contract, not from the form's
        /// unsaved values, together with its payment methods and branches.
        /// </summary>
        private void duplicarButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(PagamentoContratoAdd, TipoDePermissaoEnum.Completa, true);

                VerificarContratoValidado();

                var contrato = _servicoDoContrato.ObterPorCodigo(_contratoBancarioDePagamento.Codigo, false);

                contrato.FormasDePagamento = _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(_contratoBancarioDePagamento.Codigo).ToList();

                contrato.Filiais = _todasAsFilialDoContratoDePagamento.ObterPor(_contratoBancarioDePagamento.Codigo);

                // Marking every payment method eAdd makes them count as new entries of the copy.
                // It also means RemoverFormabutton_Click drops them from the list instead of
                // marking them eRemove.
                contrato.FormasDePagamento.ForEach(x => x.StateRecord = Dominio.Comum.EnumStateRecord.eAdd);

                _contratoBancarioDePagamento = contrato;

                // The copy becomes the current contract and opens in add mode.
                ExibirContrato(contrato, BoFormMode.fm_ADD_MODE);

                tabContrato.SelectedTabPageIndex = 0;

                UpdateViewFormaDePagamento();

                descricaoEdit.Focus();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void nomeDoArquivoEdit_Validated(object sender, EventArgs e)
        {
            try
            {
                MostreONomeDoProximoArquivo();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Builds a preview of the next remittance file name from the template text, using file
        /// sequence 1 and an inclusion-type remittance.
        /// </summary>
        private void MostreONomeDoProximoArquivo()
        {
            var nomeDoArquivoDeRemessa = new NomeDeArquivoDeRemessa()
            {
                SequenciaDaRemessa = Convert.ToInt32(sequencialDaRemessaEdit.EditValue ?? 1),
                SequenciaDoArquivo = 1,
                TeamplateDoArquivo = nomeDoArquivoEdit.Text,
                TipoDaRemessa = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento
            };

            nomeDoProximoArquivoEdit.Text = nomeDoArquivoDeRemessa.ObternhaUmNomeValido();
        }

        private void ContratosBancariosForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled only when the confirmation helper reports that the user wants
            // to keep unsaved edits.
            e.Cancel = ConfirmeCloseFormCustomizado();
        }

        private bool ConfirmeCloseFormCustomizado()
        {
            // Returns true, meaning stay, only in add or update mode and only when the answer is
            // not Yes. In any other mode it returns false without showing a prompt.
            return (FormMode == BoFormMode.fm_ADD_MODE || FormMode == BoFormMode.fm_UPDATE_MODE) && MessageBox("Dados não gravados serão perdidos, deseja continuar?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
        }

        private void RemoverFormabutton_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no row is focused or the row is not a payment method.
                var formaSelecionada = viewFormaDePagamento.GetFocusedRow() as FormaDePagamentoDoContratoDePagamento;
                if (formaSelecionada == null) return;

                switch (formaSelecionada.StateRecord)
                {
                    // An entry added during this edit is simply dropped from the list.
                    case Dominio.Comum.EnumStateRecord.eAdd:
                        _contratoBancarioDePagamento.FormasDePagamento.Remove(formaSelecionada);
                        break;
                    default:
                        // Existing entries stay in the list but every one with the same Codigo is
                        // marked eRemove, which hides it from the grid.
                        _contratoBancarioDePagamento.FormasDePagamento.Where(x => x.Codigo == formaSelecionada.Codigo).ToList().ForEach(c => c.StateRecord = Dominio.Comum.EnumStateRecord.eRemove);
                        break;
                }

                UpdateViewFormaDePagamento();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void UpdateViewFormaDePagamento()
        {
            grdFormaDePagamento.DataSource = null;
            // The grid is rebound to a new list that leaves out eRemove entries, ordered by Codigo
            // descending. For example, codes 3, 7 and 5 show as 7, 5, 3.
            grdFormaDePagamento.DataSource = _contratoBancarioDePagamento.FormasDePagamento.Where(x => !(x.StateRecord == Dominio.Comum.EnumStateRecord.eRemove)).OrderByDescending(z => z.Codigo).ToList();
            viewFormaDePagamento.RefreshData();
        }

        private void chkRestringirProjeto_CheckedChanged(object sender, EventArgs e)
        {
            // Only a CheckBox sender toggles the project fields.
            var check = sender as CheckBox;
            if (check == null) return;

            ExibirEsconderProjeto(check.Checked);
        }

        private void ExibirEsconderProjeto(bool exibirEsconder)
        {
            // The project code and name fields are shown together or hidden together.
            projetoEdit.Visible = projetoNomeEdit.Visible = exibirEsconder;
        }


        private void CbDdaVersaoApi_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not Nampula.UI.ComboBox cb) return;
                // No selection becomes "0", which CarregarApiDdaSelecionada treats as clearing the
                // DDA parameters.
                string codigo = cb.Selected?.Value?.ToString() ?? "0";
                CarregarApiDdaSelecionada(codigo);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void CbDdaTipoAmbienteApi_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not ComboBox) return;
                // A change of environment reloads the API for the version currently selected. A
                // missing version gives null, which also clears the parameters.
                string codigo = this.cbDdaVersaoApi.Selected?.Value?.ToString();
                CarregarApiDdaSelecionada(codigo);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void CarregarApiDdaSelecionada(string codigo)
        {
            IDdaOnlineApi api;

            // A null or "0" code blanks both DDA URL fields and passes null to hide the API
            // parameters, with no lookup.
            if (codigo is null or "0")
            {
                edDdaUrlTokenApi.EditValue = string.Empty;
                edDdaUrlProcessoApi.EditValue = string.Empty;

                ExibirEsconderParametrosDdaApi(null);
                return;
            }

            // Any other code is looked up through the DDA online API service, and the result
            // decides which parameters are shown.
            api = _servicoApiDeDdaOnline.ObterPor(codigo);
            ExibirEsconderParametrosDdaApi(api);
        }
    }
}
