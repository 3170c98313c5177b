/*
 * Event handlers for the local-company settings form. They show or hide the e-mail and WhatsApp
 * groups, keep the invoice-source checkboxes consistent, and run test sends and previews against
 * the company record. They also manage the company's linked e-mail templates and fetch a Microsoft
 * refresh token. Most actions call PreencherClasse first, so that _empresaLocal holds the current,
 * unsaved form values before a service uses it. Most handlers catch every exception and pass it to
 * ShowMessageError, so a failure shows a dialog and the form stays open.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Templates;
using MeldeVel.UI.CobrancaEletronica.Emails;
using Microsoft.VisualBasic;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Button = Nampula.UI.Button;
using CheckBox = Nampula.UI.CheckBox;
using EditText = Nampula.UI.EditText;
using StaticText = Nampula.UI.StaticText;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    public partial class FormEmpresaLocal : Nampula.UI.Form
    {
        private void chkSendEmailAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The payment-mean combo and the custom note-message box follow the automatic-send
                // checkbox, like the larger group below.
                cboPaymentMean.Visible = chkMensagemEmailNotaCustom.Visible = chkSendEmailAutomatic.Checked;

                bool controlsVisible = chkSendEmailAutomatic.Checked;

                // One chained assignment gives every e-mail setting control the same visibility.
                // Unchecking automatic send hides the SMTP, credential, test-address and
                // attachment options, but it does not clear their values.
                chkSendXmlEmail.Visible =
                chkSendBoe.Visible =
                chkSendDanfeEmail.Visible =
                chkMassageEmailCustom.Visible =
                cmdSendEmailTest.Visible =
                txtEmailTest.Visible =
                staticEmailTest.Visible =
                txtCco.Visible =
                staticCco.Visible =
                txtUserPass.Visible =
                staticUserPass.Visible =
                txtUser.Visible =
                staticUser.Visible =
                txtEmailAddress.Visible =
                staticEmailAddress.Visible =
                txtSMTPPort.Visible =
                staticSMPTPort.Visible =
                staticSMTPServer.Visible =
                txtSMTPServer.Visible =
                chkEnableTLS.Visible =
                chkSendEmailToContact.Visible =
                chkSendEmailToPartner.Visible = controlsVisible;

            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdSendEmailTest_Click(object sender, EventArgs e)
        {
            try
            {
                // The form is copied into _empresaLocal first, so the test e-mail uses the SMTP
                // settings as typed, even if they have not been saved.
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                _servicoDeBoletoDeCobranca.EnviarBoletoTestePorEmail(_empresaLocal);
                ShowSucessfullMessage();
            }
            catch (System.Exception ex)
            {

                ShowMessageError(ex);
            }
            finally
            {
                // Runs in finally, so the wait cursor is reset even when the test send throws.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs an interactive OAuth2 sign-in with Microsoft: it builds the authorization URL from
        /// the company's stored parameters, opens it in the browser, and asks the user to paste
        /// back the redirected URL.
        /// </summary>
        private void PreencherRefreshTokenMicrosoft()
        {
            var parametro = ObterParametroAuth2();

            var url = _microsoftOAuth2Servico.GerarUrlAutorizacao(parametro);
            AbrirBrowser(url);

            // The pasted text is passed as-is to ObterToken as the authorization code. Turning the
            // pasted URL into a token is left to that service.
            string codigo = Microsoft.VisualBasic.Interaction.InputBox(
                "Após fazer login na Microsoft, copie a url e cole aqui:",
                "Autenticação Microsoft"
            );

            // Se o usuário cancelar
            if (string.IsNullOrWhiteSpace(codigo))
                return;

            var token = _microsoftOAuth2Servico.ObterToken(parametro, codigo);
            // The refresh token is only written into the comunicacaoJsonMm text box; _empresaLocal
            // is not changed here. A null token or a null refresh_token clears the box to an empty
            // string.
            comunicacaoJsonMm.Text = token?.refresh_token ?? string.Empty;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only two modes are handled. In OK mode the click closes the dialog with
                // DialogResult.OK. In update mode it saves, then switches to OK mode, so the next
                // click closes. Any other mode makes the click do nothing.
                switch (FormMode)
                {
                    case BoFormMode.fm_OK_MODE:

                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();

                        break;

                    case BoFormMode.fm_UPDATE_MODE:

                        // If saving throws, the catch shows the error and the form stays in update
                        // mode, so the user can correct the values and retry.
                        AtualizarEmpresaLocal();

                        ShowSucessfullMessage();
                        UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);

                        break;
                }
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Copies the controls into _empresaLocal and saves it. The copy must come first, or Salvar
        /// would persist stale values.
        /// </summary>
        private void AtualizarEmpresaLocal()
        {
            PreencherClasse();
            _servicoDeEmpresaLocal.Salvar(_empresaLocal);
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chkMassageEmailCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The custom message text and the "do not send attachment" option apply only when
                // a custom message is used.
                txtMassageCustom.Enabled = chkMassageEmailCustom.Checked;
                chkDoNotSendAttachment.Visible = chkMassageEmailCustom.Checked;
                // Unchecking the custom message also clears "do not send attachment". Re-checking
                // it leaves that option unchecked; it does not restore the earlier state.
                chkDoNotSendAttachment.Checked = chkDoNotSendAttachment.Checked && chkMassageEmailCustom.Checked;

            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chksubjectEmailCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The subject preview button is usable only while a custom subject is enabled.
                txtsubjectCustom.Enabled = chksubjectEmailCustom.Checked;
                cmdsubjectEmailTest.Enabled = chksubjectEmailCustom.Checked;
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdsubjectEmailTest_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                // A sample boleto is built from the current company data, so the preview subject
                // shows real field substitution.
                var boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                var titulo = _servicoDeEnvioDeEmail.ObterAssunto(_empresaLocal, boleto, true);
                MessageBox(titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chkSaveInDirectory_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The pattern match both casts the sender and skips the handler when the sender is
                // not the expected CheckBox type.
                if (!(sender is CheckBox chkSaveInDirectory)) return;

                SetFieldPathBoeEnable(chkSaveInDirectory.Checked);
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ckbUseTaxNfe_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Recomputed before anything else, so the "generate for authorized note" box
                // reflects the new state even if the install check below fails.
                EnableChkGernereteBoeForAutorizedNote();

                if (!(sender is CheckBox ckb)) return;

                // The native NF-e option and the third-party invoice software are mutually
                // exclusive. Checking this box unchecks the third-party one.
                if (ckb.Checked)
                {
                    chkUsarNfeTerceiro.Checked = !ckb.Checked;
                }


                if (!ckb.Checked) return;

                if (!_servicoDeEmpresaLocal.AhNFeEstaInstalada()) {
                    // Thrown on purpose, so the catch below unchecks the box and the option cannot
                    // stay enabled without the software installed.
                    throw new Exception("O TaxOne NFE não está instalado!");
                }

            }
            catch (System.Exception ex)
            {
                // Reverts the sender to unchecked after any failure. The third-party box cleared
                // above stays cleared.
                if(sender is CheckBox chk) chk.Checked = false;
                ShowMessageError(ex);
            }
        }

        private void ckbUseTaxNfse_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same flow as the NF-e handler, but it checks for the NFS-e installation.
                EnableChkGernereteBoeForAutorizedNote();
                if (!(sender is CheckBox ckb)) return;

                if (ckb.Checked)
                {
                    chkUsarNfeTerceiro.Checked = !ckb.Checked;
                }

                if (!ckb.Checked) return;

                if (!_servicoDeEmpresaLocal.AhNFSeEstaInstalada())
                {
                    throw new Exception("O TaxOne NFS-E não está instalado!");
                }

            }
            catch (System.Exception ex)
            {
                if (sender is CheckBox chk) chk.Checked = false;
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The "generate boleto for authorized note" option needs at least one invoice source:
        /// native NF-e, native NFS-e, or third-party. Example: with all three unchecked, the box is
        /// disabled, and if it was checked it becomes unchecked. With any one of them checked it is
        /// enabled and keeps its state.
        /// </summary>
        private void EnableChkGernereteBoeForAutorizedNote()
        {
            chkGenerateBoeForAutorizedNote.Enabled = (chkUseTaxNfe.Checked || chkUseTaxNfse.Checked) || chkUsarNfeTerceiro.Checked;
            if (chkGenerateBoeForAutorizedNote.Checked)
            {
                // Runs only when the box is checked, so it can clear the box but never checks it.
                chkGenerateBoeForAutorizedNote.Checked = (chkUseTaxNfe.Checked || chkUseTaxNfse.Checked) || chkUsarNfeTerceiro.Checked;
            }
        }

        private void cmdEmailCustomizeQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Filled first so the query dialog receives _empresaLocal with the form's current
                // values. The dialog result is ignored.
                PreencherClasse();

                var formEmpresaEmailQuery = new FormEmpresaLocalEmailQuery(_servicoDeBoletoDeCobranca, _servicoDeEmpresaLocal, _todasAsTemplateDeString, _empresaLocal, BoFormMode.fm_ADD_MODE);
                if (formEmpresaEmailQuery.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) { }
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chkUsarSoftwareTerceiroNfe_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EnableChkGernereteBoeForAutorizedNote();

                if (!(sender is CheckBox control)) return;

                // The third-party-specific controls are shown or hidden before the early return,
                // so unchecking the box hides them.
                ExibirEsconderControlesNfeTerceiro(control.Checked);

                if (!control.Checked) return;

                // Checking the third-party option clears both native options. Unchecking it leaves
                // them as they are.
                chkUseTaxNfe.Checked = !control.Checked;
                chkUseTaxNfse.Checked = !control.Checked;

            }
            catch (System.Exception ex)
            {
                if (sender is CheckBox chk) chk.Checked = false;
                ShowMessageError(ex);
            }
        }

        private void btAdicionarTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                var frmSelecaoTemplate = new FormSelecaoTemplateEmail(_servicoDeTemplateEmail);
                var result = frmSelecaoTemplate.ShowDialog(this);
                if (result != System.Windows.Forms.DialogResult.OK) return;

                var templateSelecionadoParaAdicionar = frmSelecaoTemplate.TemplateSelecionado;

                // Duplicates are detected by Codigo against the templates already linked. Picking
                // an already linked template saves nothing and only refreshes the grid.
                var templates = ObterTodosOsTemplateEmail();

                var exists = templates.Any(c => c.Codigo== templateSelecionadoParaAdicionar.Codigo);
                
                if (!exists)
                {
                    // The link is saved through the service first and only then added to the local
                    // list, so a failed save leaves the grid unchanged.
                    _servicoDeTemplateEmail.SalvarTemplateEmailVinculoEmpresa(new TemplateEmailVinculoEmpresa()
                    {
                        TemplateId = templateSelecionadoParaAdicionar.Codigo,
                        EmpresaId = _empresaLocal.Codigo,
                        EmpresaNome = _empresaLocal.NomeDaEmpresa
                    });

                    _templatesEmail.Add(templateSelecionadoParaAdicionar);
                    // The grid is rebound to the same list and refreshed, so the added row
                    // appears.
                    grdtemplateEmail.DataSource = _templatesEmail;
                }

                grdtemplateEmail.Refresh();
                viewtemplateEmail.RefreshData();

            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Exceptions raised here, including the one for no selected row, are turned into a
        /// ShowMessageError dialog.
        /// </summary>
        private void btRemoverTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                var template = ObterTemplateSelecionado();

                // A null here means no row has focus.
                if (template == null)  throw new Exception("Nenhum Template Selecionado!");

                var mensagem = "Deseja Remover o Template Selecionado?";

                if ((MessageBox(mensagem, MessageBoxButtons.YesNo, MessageBoxIcon.Question)) != System.Windows.Forms.DialogResult.Yes) return;

                // The link is removed in storage before the local list, so the grid only drops the
                // row after the service call succeeds.
                _servicoDeTemplateEmail.RemoverTemplateVinculoEmprasaPor(template.Codigo, _empresaLocal.Codigo);
                _templatesEmail.Remove(template);

                viewtemplateEmail.RefreshData();

                ShowSucessfullMessage();
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private TemplateEmail ObterTemplateSelecionado()
        {
            // Returns null when no row has focus or when the focused row is not a TemplateEmail.
            return viewtemplateEmail.GetFocusedRow() as TemplateEmail;
        }

        private void cmdListaCustomizadaTelefone_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();

                // Same pattern as the e-mail query dialog: the current form values are passed in,
                // and the dialog result is not used.
                var formEmpresaTelefoneQuery = new FormEmpresaLocalTelefoneQuery(_servicoDeBoletoDeCobranca, _servicoDeEmpresaLocal, _todasAsTemplateDeString, _empresaLocal, BoFormMode.fm_ADD_MODE);
                if (formEmpresaTelefoneQuery.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) { }
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdPreviaMensagemWhatsApp_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                // Builds a sample boleto and renders the WhatsApp message for it. The text is
                // shown in a message box and is not sent.
                var boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                var titulo = _servicoWhatsAppMensagem.ObterMensagem(_empresaLocal, boleto, true);
                MessageBox(titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdMensagemTeste_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                // Sends a real test WhatsApp message using the current form values, which may not
                // have been saved yet.
                _servicoDeBoletoDeCobranca.EnviarBoletoTestePorWhatsApp(_empresaLocal);
                ShowSucessfullMessage();
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chkEnviarListaCustomisadaTelefone_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender is CheckBox chkEnviarListaCustomisadaTelefone)) return;

            // The custom phone list button is shown only while its checkbox is checked. The
            // WhatsApp handler below also hides it when WhatsApp sending is off.
            cmdListaCustomizadaTelefone.Visible = chkEnviarListaCustomisadaTelefone.Checked;
        }

        private void cmdListaCamposBoletoWhatsApp_Click(object sender, EventArgs e)
        {
            try
            {
                // PreencherClasse is not called here, so the sample boleto uses _empresaLocal as
                // it was last filled or loaded.
                var boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                var dic = _servicoDeBoletoDeCobranca.ObterCamposDoBoletoEValor(boleto);
                // The boleto's field/value dictionary is turned into the list of template fields
                // the user can insert in a message.
                var lista = _todasAsTemplateDeString.ObterTemplateDoCampos(dic);

                var formLista = new FormListaCamposDisponivelEmailNota(lista, "Lista de campos disponíveis para envio");
                // Opened non-modally, so the list can stay open while the user edits the message.
                formLista.Show(this);
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void chkEnviarMensagemWhatsApp_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender is CheckBox chkEnviarMensagemWhatsApp)) return;

            // Every WhatsApp control, including the custom-message tab page, takes the enabled
            // state of WhatsApp sending.
            chkEnviarMensagemCelularPrincipal.Visible = cmdMensagemTeste.Visible = chkEnviarMensagemWhatsApp.Checked;
            chkEnviarMensagemCelularPrincipal.Visible = chkEnviarMensagemContatosCliente.Visible = chkEnviarListaCustomisadaTelefone.Visible = lbToken.Visible =
            txtTokenApiWhatsApp.Visible = lbChaveSecreta.Visible = txtChaveSecretaApiWhatsApp.Visible = lbTelefoneHost.Visible = txtTelefoneApiWhatsApp.Visible =
            lbTelefoneTeste.Visible = txtTelefoneTesteWhatsApp.Visible = lbTipoAmbiente.Visible = cboTipoAmbineteApiWhatsApp.Visible = xtraPageWhatsAppMensagemCustomizada.PageVisible = chkEnviarMensagemWhatsApp.Checked;

            // Example: with WhatsApp on and the custom list checked, the list button is shown. If
            // either is off, it is hidden.
            if (chkEnviarMensagemWhatsApp.Checked && chkEnviarListaCustomisadaTelefone.Checked)
                cmdListaCustomizadaTelefone.Visible = true;
            else
                cmdListaCustomizadaTelefone.Visible = false;
        }

        /// <summary>
        /// UseShellExecute lets the operating system open the URL with the default browser instead
        /// of treating it as an executable path.
        /// </summary>
        private static void AbrirBrowser(string url)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Reads from _empresaLocal, not from the controls, so callers must run PreencherClasse
        /// first to use what was typed.
        /// </summary>
        private ParametroEmailOAuth2 ObterParametroAuth2()
        {
            var parametro = new ParametroEmailOAuth2
            {
                Comunicacao1 = _empresaLocal.EmailAuth2Comunicacao1,
                Comunicacao2 = _empresaLocal.EmailAuth2Comunicacao2,
                Comunicacao3 = _empresaLocal.EmailAuth2Comunicacao3,
                JsonCredenciais = _empresaLocal.EmailAuth2Json,

                RefreshToken = _empresaLocal.EmailAuth2JsonTxt ?? string.Empty,
                TokenAcesso = _empresaLocal.EmailAuth2AcessToken ?? string.Empty,
                ValidadeTokenAcesso = _empresaLocal.EmailAuth2ValidadeAcessToken ?? DateTime.MinValue,
                EmailLogin = _empresaLocal.Email
            };
            return parametro;
        }

        private void cmdAutenticarMicrosoft_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;

                PreencherRefreshTokenMicrosoft();

                // Also shown when the user cancels the input box, because cancelling returns
                // normally without an exception.
                ShowSucessfullMessage();
            }
            catch (System.Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The designer's component container is disposed only on an explicit dispose, not on
        /// finalization, and the base form cleanup always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
