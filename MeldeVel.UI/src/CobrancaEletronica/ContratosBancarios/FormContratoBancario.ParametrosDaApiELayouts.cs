/*
 * Drives the parts of the bank-contract form that depend on the chosen online registration API,
 * the remittance and return layouts and several check boxes, toggling visibility and enablement
 * and writing a few choices back into _contratoBancario. An API code flows through
 * CarregarApiSelecionada into ExibirEsconderParametrosApi, which reads the API descriptor's flags
 * and may refill the certificate combo. The return-accounting boxes share the flag
 * _restricaoDeContabilizacaoDoVendorAplicada: the vendor lock sets it, and the restore step runs
 * only while it is set and then clears it. The invoice-model and boleto-layout dialogs either
 * reload data or roll it back, depending on the dialog result.
 */
using DevExpress.XtraEditors;
using MeldeVel.Dominio;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Nampula.DI;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Form = Nampula.UI.Form;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    public partial class FormContratoBancario : Form
    {
        private void CarregarApiSelecionada(string codigo)
        {

            // Both null and the string "0" mean that no API is chosen. The URL fields are emptied,
            // and passing null hides the API controls without asking the service for anything.
            if (codigo == null || codigo == 0.ToString())
            {
                edUrlTokenApi.EditValue = string.Empty;
                edUrlRegistroBoletoApi.EditValue = string.Empty;
                ExibirEsconderParametrosApi(null);
                return;
            }
            // The service resolves the code, and whatever it returns, null included, decides which
            // parameter controls are shown.
            var apiSelecionada = _servicoApiDeRegistroDeBoletoOnline.ObterPor(codigo);
            ExibirEsconderParametrosApi(apiSelecionada);
        }

        private void ExibirEsconderParametrosApi(IRegistroOnlineCobrancaApi apiSelecionada)
        {
            if (apiSelecionada == null)
            {
                lbChaveAutenticacao1Api.Visible = edChaveAutenticacao1Api.Visible = lbChaveAutenticacao2Api.Visible = edChaveAutenticacao2Api.Visible = lbUrlToken.Visible = edUrlTokenApi.Visible = lbUrlRegistroBoleto.Visible = edUrlRegistroBoletoApi.Visible = lbToken.Visible = edTokenApi.Visible =  lbValidadeToken.Visible = edValidadeTokenApi.Visible = lbCertificado.Visible = cbCertificadoApi.Visible = cmdParametrosApi.Visible = cmdConfiguracaoBandeiraCartao.Visible = cmdTesteBoletoApi.Visible = chkHabilitarWebHook.Visible  = lbVersaoWebHook.Visible = cbVersaoWebHook.Visible = cmdCredenciar.Visible = false;
            }
            else
            {
                // With no environment selected, the type falls back to the enum's 0 value. The
                // test URIs are used only when the type resolves to Teste, otherwise the
                // production URIs are used.
                var tipoAmbiente = cbTipoAmbienteApi.Selected?.Value.To<EnumTipoAmbienteProcessoApi>() ?? 0;
                var ambienteTeste = tipoAmbiente == EnumTipoAmbienteProcessoApi.Teste;

                lbChaveAutenticacao1Api.Text = apiSelecionada.LabelChaveAutenticacao1;
                // One flag sets the label's visibility and the editor's visibility and Enabled
                // state together. The EhSenha flag masks the typed value as a password.
                lbChaveAutenticacao1Api.Visible = edChaveAutenticacao1Api.Visible = edChaveAutenticacao1Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao1;
                edChaveAutenticacao1Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao1EhSenha;

                lbChaveAutenticacao2Api.Text = apiSelecionada.LabelChaveAutenticacao2;
                lbChaveAutenticacao2Api.Visible = edChaveAutenticacao2Api.Visible = edChaveAutenticacao2Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao2;
                edChaveAutenticacao2Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao2EhSenha;

                lbChaveAutenticacao3Api.Text = apiSelecionada.LabelChaveAutenticacao3;
                lbChaveAutenticacao3Api.Visible = edChaveAutenticacao3Api.Visible = edChaveAutenticacao3Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao3;
                edChaveAutenticacao3Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao3EhSenha;

                // The URL value is assigned even when the field is hidden, and it reflects the
                // environment chosen at the time of this call.
                lbUrlRegistroBoleto.Visible = edUrlRegistroBoletoApi.Visible = apiSelecionada.ExibirUriRegistro;
                edUrlRegistroBoletoApi.EditValue = ambienteTeste ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro;

                lbUrlToken.Visible = edUrlTokenApi.Visible = apiSelecionada.ExibirUriToken;
                edUrlTokenApi.EditValue = ambienteTeste ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken;

                lbToken.Text = apiSelecionada.LabelToken;
                lbToken.Visible = edTokenApi.Visible = apiSelecionada.ExibirToken;
                lbValidadeToken.Visible = edValidadeTokenApi.Visible = apiSelecionada.ExibirGravarValidadeToken;
                cmdParametrosApi.Visible = apiSelecionada.HabilitaParametros;
                // The card-brand button needs both the parameters flag and one specific boleto
                // modality. With no contract loaded, the null-conditional makes the comparison
                // false and the button is hidden.
                cmdConfiguracaoBandeiraCartao.Visible = apiSelecionada.HabilitaParametros && _contratoBancario?.ModalidadeEnum == ModalidadeDeBoletoEnum.CobrancaCielo;
                cmdCredenciar.Visible = apiSelecionada.HabilitaCredenciamento;

                // Selecting an API also changes the model: its credentialing type is stored on the
                // contract.
                if (_contratoBancario != null)
                    _contratoBancario.TipoCredenciamentoApi = apiSelecionada.TipoCredenciamento;

                // The certificate combo is refilled only when the API uses certificates. Otherwise
                // its old items remain, and the next lines hide it.
                if (apiSelecionada.HabilitaCertificado)
                {
                    PreencherComboCertificadoDaEmpresa();
                }
                
                lbCertificado.Text = apiSelecionada.LabelCertificado;
                lbCertificado.Visible = cbCertificadoApi.Visible = apiSelecionada.HabilitaCertificado;

                // For any chosen API the webhook box is shown, and its current checked state
                // decides whether the version controls appear.
                chkHabilitarWebHook.Visible = true;
                MostrarEsconderVersaoWebHook(chkHabilitarWebHook.Checked);
            }
        }

        private void ExibirEsconderGrupoDeParametroApi(bool exibir)
        {
            gbParamApi.Visible = exibir;
        }

        /// <summary>
        /// The certificates of the contract's company, after a "not informed" entry (0); the
        /// contract's certificate is selected again.
        /// </summary>
        private void PreencherComboCertificadoDaEmpresa()
        {
            // Clearing first keeps repeated calls from adding duplicate entries after the "not
            // informed" item.
            cbCertificadoApi.ValidValues.Clear();
            cbCertificadoApi.ValidValues.Add(0, "Não Informado");
            if (_contratoBancario?.EmpresaLocal != null)
                _servicoDeEmpresaLocal.ObterCertificadosPor(_contratoBancario.EmpresaLocal)
                    .ForEach(c => cbCertificadoApi.ValidValues.Add(c.Codigo, c.Descricao));
            cbCertificadoApi.Select(_contratoBancario?.CertificadoApi ?? 0);
        }

        private void ChkGerarArquivoCsvEmailClienteRemessa_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Senders that are not check boxes are ignored, and any failure is shown as an
                // error message instead of escaping the event.
                if (!(sender is CheckBox checkBox))
                    return;

                MostrarEsconderGerarArquivoCsvEmailClienteRemessa(checkBox.Checked);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void MostrarEsconderGerarArquivoCsvEmailClienteRemessa(bool exibir)
        {
            // The directory label, the directory editor and the generate button share a single
            // visibility.
            diretorioParaArquivoCsvEmailClienteRemessaStatic.Visible = cmdGerarArquivoCsvEmailClienteRemessa.Visible = diretorioParaArquivoCsvEmailClienteRemessaEdit.Visible = exibir;
        }

        private void ChkImprimirModeloFaturaComBoleto_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is CheckBox checkBox))
                    return;

                MostrarEsconderBotaoModeloFatura(checkBox.Checked);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void MostrarEsconderBotaoModeloFatura(bool exibir)
        {
            cmdModeloFatura.Visible = exibir;
        }

        private void CmdModeloFatura_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog receives the live contract, so a copy is taken first. On any result
                // other than OK, only the three invoice-model fields are restored from the copy.
                ContratoBancario bkpContratoBancario = _contratoBancario.Copy2();

                FormContratoBancarioRelatorioQuery form = new(_contratoBancario, BoFormMode.fm_EDIT_MODE);

                var resultado = form.ShowDialog(this);
                if (resultado == DialogResult.OK)
                {
                    // An accepted dialog hands over to AtualizaFormularioParaModoUpdate, and the
                    // edited fields are kept.
                    AtualizaFormularioParaModoUpdate();
                }
                else
                {
                    _contratoBancario.RelatorioModeloFatura = bkpContratoBancario.RelatorioModeloFatura;
                    _contratoBancario.QueryRelatorioModeloFatura = bkpContratoBancario.QueryRelatorioModeloFatura;
                    _contratoBancario.NomeDoPdfRelatorioModeloFatura = bkpContratoBancario.NomeDoPdfRelatorioModeloFatura;
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void MudarFormularioParaInclusao()
        {
            // The button is relabelled before the form switches to add mode.
            cmdOK.Text = "Inserir";
            UpdateFormMode(cmdOK, BoFormMode.fm_ADD_MODE);
        }

        private void AtualizarFormModeParaOk()
        {
            UpdateFormMode(cmdOK, BoFormMode.fm_OK_MODE);
        }

        private void CboLayoutRemittance_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A sender that is empty or not a ComboBox stops here, so the layout checks below
                // never receive a null value.
                if (string.IsNullOrEmpty((sender as ComboBox)?.EditValue?.ToString())) return;

                EnableCustomerIdBank((sender as ComboBox).EditValue.ToString());
                EnableCustomerIdBank((sender as ComboBox).EditValue.ToString());
                // After the debit controls are toggled, the vendor accounting lock is applied or
                // lifted to match the newly selected remittance layout.
                AplicarRestricoesDeContabilizacaoDoVendor();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The layout is trimmed and upper-cased before the Contains check, so a value like " abc"
        /// is tested as "ABC". The check matches anywhere in the text, not only at the start.
        /// </summary>
        private void EnableCustomerIdBank(string layoutRemittance)
        {
            //Quando habilitado é porque a seleção feita pelo usuário é um Layout de Débito
            cmdCustomerIdBank.Visible =
                gbDebitoAutomatico.Visible =
                    chkBuscarIdentificacaoClienteNoBancoNoDocumento.Enabled =
                        layoutRemittance != null && layoutRemittance.Trim().ToUpper().Contains(PrefixoLayoutDebito);
        }

        private void ChkValueInPercent_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                ValidaCheckBoxShowPercentageInBillOfExchange(chkValueInPercent.Checked);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        
        private void ValidaCheckBoxShowPercentageInBillOfExchange(bool isValueInPercentChecked)
        {
            // Unchecking the percentage option hides this box and also clears it. Checking the
            // option only shows the box again and keeps its previous state.
            chkShowPercentageInBillOfExchange.Visible = isValueInPercentChecked;
            chkShowPercentageInBillOfExchange.Checked = isValueInPercentChecked && chkShowPercentageInBillOfExchange.Checked;
        }

        private void CboLayoutReturn_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty((sender as ComboBox)?.EditValue?.ToString()))
                {
                    // PreencherClasse is skipped while _atualizandoLicenca is set. The bank-rate
                    // check below still runs in that case.
                    if(!_atualizandoLicenca)
                        PreencherClasse();

                    // The bank-rate option is shown only when the contract service approves the
                    // contract, its company and the selected return layout together.
                    chkAddBankRateToTheAmountOfCredit.Visible = _servicoDeContratoBancario.ChecarSomaDeTaxaAoValorDoCredito(_contratoBancario, _contratoBancario.EmpresaLocal, cboLayoutReturn?.EditValue?.ToString());
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            
        }

        private void ChkUseProcessAutomaticReturn_CheckStateChanged(object sender, EventArgs e)
        {
            if (!(sender is CheckBox checkBox))
                return;

            // The default filter goes into the editor only when the box is being checked and the
            // contract's saved filter is null, empty or only blanks. An existing filter is kept.
            if (checkBox.Checked && string.IsNullOrEmpty(_contratoBancario.FiltroIdentificarArquivoRetorno?.Trim()))
                filterToIdentifyReturnFilesEdit.EditValue = _defaultFilterByIdentifyReturnFiles;
        }

        private void CampaignImagePathText_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                if (!(sender is EditTextButton txtImagemDaCampanha))
                    return;

                // The dialog opens at the current path, and the text changes only on OK. Errors go
                // to the status bar rather than to a message box.
                using (OpenFileDialog choofdlog = new())
                {
                    choofdlog.FileName = txtImagemDaCampanha.Text;
                    if (choofdlog.ShowDialog(this) == DialogResult.OK)
                    {
                        txtImagemDaCampanha.Text = choofdlog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Error);
            }
        }

        private void PathForImageLogoText_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                if (!(sender is EditTextButton textLogoImagePath))
                    return;
                    
                // Same flow as the campaign image: the current path is preselected, and the text
                // is replaced only when the user confirms.
                using (OpenFileDialog choofdlog = new())
                {
                    choofdlog.FileName = textLogoImagePath.Text;
                    if (choofdlog.ShowDialog(this) == DialogResult.OK)
                    {
                        textLogoImagePath.Text = choofdlog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Error);
            }
        }

        private void ChkReturnNotAccounting_Click(object sender, EventArgs e)
        {
            var chk = (CheckBox)sender;
            // While chkNaoConsiderarConfiguracaoMoedas is checked, the click is undone and the box
            // forced off. Otherwise the box keeps the state the click gave it.
            chkReturnNotAccounting.Checked = !chkNaoConsiderarConfiguracaoMoedas.Checked && chkReturnNotAccounting.Checked;

            ValidaCheckBoxPostReturnAccount(chk);
        }

        private void ValidaCheckBoxPostReturnAccount(CheckBox checkBox)
        {
            // An explicit null is rejected here before any check box is read.
            if (checkBox == null) throw new ArgumentNullException(nameof(checkBox));

            // Posting the return to the account is blocked either when the return is not to be
            // accounted or when the contract is a BeldeLor vendor layout; in both cases the
            // box is cleared and locked.
            bool restricaoDeContabilizacao = checkBox.Checked || EhContratoVendorBeldeLor();
            if (restricaoDeContabilizacao)
            {
                chkPostReturnAccount.Checked = false;
            }

            // Enabled is reassigned on every call, so an earlier lock is lifted once neither
            // condition holds. The box is not re-ticked, though.
            chkPostReturnAccount.Enabled = !restricaoDeContabilizacao;
        }

        /// <summary>
        /// Vendor contracts on BeldeLor lock all three return-accounting options off; other
        /// contracts get them back only if this method locked them earlier.
        /// </summary>
        private void AplicarRestricoesDeContabilizacaoDoVendor()
        {
            // For non-vendor contracts, the restore runs first and then the not-accounting rule is
            // reapplied, because the restore does not touch chkPostReturnAccount.
            if (!EhContratoVendorBeldeLor())
            {
                RestaurarParametrosDeContabilizacaoDoRetornoSeNecessario();

                ValidaCheckBoxPostReturnAccount(chkReturnNotAccounting);
                return;
            }

            chkBaixarCrNaContaDoRetorno.Checked = chkPostReturnAccount.Checked = chkReturnNotAccounting.Checked = false;
            chkBaixarCrNaContaDoRetorno.Enabled = chkReturnNotAccounting.Enabled = chkPostReturnAccount.Enabled = false;
            // Recording the lock tells the restore step that these boxes were disabled here rather
            // than by other rules.
            _restricaoDeContabilizacaoDoVendorAplicada = true;
        }

        private void ManterRestricoesDeContabilizacaoDoVendor()
        {
            // This method only re-locks vendor contracts. Unlike the apply method, it never
            // restores anything for other contracts.
            if (!EhContratoVendorBeldeLor()) return;

            AplicarRestricoesDeContabilizacaoDoVendor();
        }

        private void RestaurarParametrosDeContabilizacaoDoRetornoSeNecessario()
        {
            // Returns without changes unless the vendor lock was applied, so Enabled states set by
            // other logic are left alone.
            if (!_restricaoDeContabilizacaoDoVendorAplicada) return;

            // Both boxes are re-enabled only when the currency override is off and the contract
            // service allows return accounting. The not-accounting box also stays disabled while
            // the write-off box is checked. Checked states are not restored, so they stay false.
            var habilitarContabilizacao = !chkNaoConsiderarConfiguracaoMoedas.Checked && _servicoDeContratoBancario.HabilitaParametrosContasAReceberEContabilizacaoRetorno(_contratoBancario);
            chkBaixarCrNaContaDoRetorno.Enabled = habilitarContabilizacao;
            chkReturnNotAccounting.Enabled = habilitarContabilizacao && !chkBaixarCrNaContaDoRetorno.Checked;

            _restricaoDeContabilizacaoDoVendorAplicada = false;
        }

        private bool EhContratoVendorBeldeLor()
        {
            var layoutDeRemessa = cboLayoutRemittance?.EditValue?.ToString();
            // The layout shown on screen takes precedence. When the combo is empty or blank, the
            // contract's saved remittance layout is used instead.
            var layoutParaAvaliar = string.IsNullOrWhiteSpace(layoutDeRemessa) ? _contratoBancario?.LayoutDeRemessa : layoutDeRemessa;

            // The contract service makes the decision from the bank number and the layout. With no
            // contract, both values may be null.
            return _servicoDeContratoBancario.EhBeldeLorComLayoutVendor(_contratoBancario?.BancoNumero, layoutParaAvaliar);
        }

        private void CmdEditarLayout_Click(object sender, EventArgs e)
        {
            try
            {
                // The contract must already be saved with a positive code. Then PreencherClasse
                // runs before the boleto-layout check.
                if (_contratoBancario.Codigo <= 0) { throw new Exception("É necessário inserir o contrato antes de editar o layout do boleto"); }

                PreencherClasse();

                if (string.IsNullOrEmpty(_contratoBancario.LayoutDoBoleto)) { throw new Exception("É necessário selecionar o Layout de Boleto antes de edita-lo"); }

                FormContratoBancarioLayoutBoleto form = new(_contratoBancario, BoFormMode.fm_EDIT_MODE);
                if(form.ShowDialog(this) == DialogResult.OK)
                {
                    // After an accepted edit, the license's boleto layouts are fetched again and
                    // the combo is reloaded before the form returns to OK mode.
                    ContratoBancarioPropriedadeDaLicenca layoutsBoletos = _servicoDeContaCorrente.ObterPropriedadeDaLicenca(_contratoBancario);

                    List<string> licencaLayoutBoleto = layoutsBoletos.LayoutsDeBoleto;

                    CarregarLayoutsDeBoletos(licencaLayoutBoleto, _contratoBancario);

                    AtualizarFormModeParaOk();

                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void CboLayoutBillOfExchange_SelectedValueChanged(object sender, EventArgs e)
        {
            // The edit button shows only when the contract's license comes from a licence file.
            if (_contratoBancario.OrigemDaLicencaEnum != OrigemDaLicencaDoContratoEnum.OrigemArquivo) return;

            // Nothing here hides the button, so for other license origins it keeps its current
            // visibility.
            MostraBotaoEditarlayout(true);
        }

        /// <summary>
        /// Called with no argument, this hides the button, because the parameter defaults to false.
        /// </summary>
        private void MostraBotaoEditarlayout(bool simNao = false)
        {
            cmdEditarLayout.Visible = simNao;
        }

        private void CrieMascarasCpfCnpjSacadorAvalia()
        {
            // Any other enum value leaves both radio buttons and the mask unchanged.
            switch (_contratoBancario.SacadorAvalistaTipoCnpjCpfEnum)
            {
                case TipoDeCpfCnpjEnum.Cpf:
                    rdbdrawerGuarantorCpf.Checked = true;
                    SetConfigCpf();
                    break;
                case TipoDeCpfCnpjEnum.Cnpj:
                    rdbdrawerGuarantorCnpj.Checked = true;
                    SetConfigCnpj();
                    break;
            };

            // From here on, the mask follows the radio button the user picks, because each radio
            // button reapplies its own mask when its state changes.
            rdbdrawerGuarantorCnpj.CheckedChanged += (s, e) => SetConfigCnpj();
            rdbdrawerGuarantorCpf.CheckedChanged += (s, e) => SetConfigCpf();
        }

        private void SetConfigCpf()
        {
            drawerGuarantorCnpjCpfEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;

            // A regex mask for the 11-digit individual form 000.000.000-00, which is also used as
            // the display format.
            drawerGuarantorCnpjCpfEdit.Properties.Mask.EditMask = @"\d{3}\.\d{3}\.\d{3}-\d{2}";
            drawerGuarantorCnpjCpfEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
        }

        private void SetConfigCnpj()
        {
            drawerGuarantorCnpjCpfEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;

            // A regex mask for the 14-digit company form 00.000.000/0000-00, with the slash
            // escaped.
            drawerGuarantorCnpjCpfEdit.Properties.Mask.EditMask = @"\d{2}\.\d{3}\.\d{3}\/\d{4}-\d{2}";
            drawerGuarantorCnpjCpfEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
        }

        private void LoadCustomImages()
        {
            OpenFileDialog file = new OpenFileDialog();
            if (file.ShowDialog(this) != DialogResult.OK) return;

            // Only the chosen path is stored on the contract. A cancelled dialog returns earlier
            // and leaves the previous name untouched.
            _contratoBancario.NomeDoArquivoParaNovaImagemCustomizada = file.FileName;

        }
    }
}
