/*
 * Handles the e-mail, template and third-party NF-e part of the local company form, moving data
 * between the `_empresaLocal` entity and the screen controls. `PreencherControles` fills the
 * combos and grid, pushes `_empresaLocal` onto the screen, and sets which controls are visible or
 * enabled. `PreencherClasse` runs `_formularioEmpresaLocal.PreencherPropriedades` on the same
 * entity, and every preview handler calls it before using the e-mail services. The selected send
 * type asks `ServicoPropriedadeEmail` which transport controls to show and how to label them. Each
 * custom-text checkbox turns its text box, and where one exists its test button, on or off.
 */
using DevExpress.XtraEditors;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.WhatsApp;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;
using Form = Nampula.UI.Form;
using TextEdit = DevExpress.XtraEditors.TextEdit;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    public partial class FormEmpresaLocal:Form
    {  
        /// <summary>
        /// Rebuilds the send-type combo from every `TipoEnvioEmailEnum` value and then selects the
        /// type stored on the company.
        /// </summary>
        private void PreencherCombos()
        {
            var tipoEnvioEmailEnum = _todosOsEnumeradores.ObterTodos<TipoEnvioEmailEnum>();
            // Both the Nampula value list and the underlying editor's item list are cleared, so
            // calling this again does not leave duplicate or stale entries.
            cboTipoEnvioEmail.ValidValues.Clear();
            cboTipoEnvioEmail.Properties.Items.Clear();
            foreach (var enumerado in tipoEnvioEmailEnum)
            {
                // The combo key is the enumerator ID converted to int, and the description is the
                // visible text. The selection handler later turns this key back into the enum.
                cboTipoEnvioEmail.ValidValues.Add(enumerado.ID.To<int>(), enumerado.Description);
            }

            // The selection is made only after the list is rebuilt, so the stored `EmailTipoEnvio`
            // can match one of the new keys.
            cboTipoEnvioEmail.Select(_empresaLocal.EmailTipoEnvio);
        }

        private void CmdJson_Click(object sender, EventArgs e)
        {
            try
            {
                // If the file dialog is cancelled, the method returns and nothing on the entity
                // changes.
                if (dlgFileJson.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The file is read once as raw bytes. The same bytes are kept on the entity twice,
                // as UTF-8 text in `EmailAuth2JsonTxt` and as the original array in
                // `EmailAuth2Json`.
                byte[] json = File.ReadAllBytes(dlgFileJson.FileName);

                _empresaLocal.EmailAuth2JsonTxt = Encoding.UTF8.GetString(json);
                comunicacaoJsonMm.Text = _empresaLocal.EmailAuth2JsonTxt;
                _empresaLocal.EmailAuth2Json = json;
                // The memo is filled from code rather than typed into, so the form has to be put
                // into update mode here by hand.
                AposAlteracaoDosControles(sender, e);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void CboTipoEnvioEmail_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns quietly when the sender is not a Nampula `ComboBox`, so the cast below
                // can't fail.
                if (sender is not ComboBox controle)
                {
                    return;
                }

                // With no selection, the value falls back to `decimal.Zero` and becomes enum value
                // 0. Controls are then laid out for whatever properties that value yields.
                var tipoEnvioEmailEnum =
                    (TipoEnvioEmailEnum) (controle.Selected?.Value ?? decimal.Zero).To<int>();
                MostrarEnconderControlesEnvioEmail(tipoEnvioEmailEnum);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Shows, hides, labels and masks the transport controls using the property set for the
        /// chosen send type. The Microsoft authentication button is the one exception and depends
        /// on the enum itself.
        /// </summary>
        private void MostrarEnconderControlesEnvioEmail(TipoEnvioEmailEnum tipoEnvioEmailEnum)
        {
            PropriedadaEmailOAuth2 propriedades = new ServicoPropriedadeEmail().Obter(tipoEnvioEmailEnum);
            gbSmtpNativo.Visible = propriedades.HabilitaSmtpNativo;
            // A visible group is moved to x=6 and a hidden one to x=434. For example,
            // `HabilitaSmtpNativo` = true puts `gbSmtpNativo` at 6, and false moves it to 434.
            gbSmtpNativo.Left = propriedades.HabilitaSmtpNativo ? 6 : 434;
            gbEmailAuth2.Visible = propriedades.HabilitaOAuth2;
            gbEmailAuth2.Left = propriedades.HabilitaOAuth2 ? 6 : 434;
            lblComunicacao1.Visible = propriedades.HabilidadeComunicacao1;
            lblComunicacao1.Text = propriedades.LabelComunicacao1;
            Comunicacao1Ed.Visible = propriedades.HabilidadeComunicacao1;
            // Each of the three generic fields can be masked as a password on its own, according
            // to its `ComunicacaoNEhSenha` flag.
            Comunicacao1Ed.Properties.UseSystemPasswordChar = propriedades.Comunicacao1EhSenha;
            lblComunicacao2.Visible = propriedades.HabilidadeComunicacao2;
            lblComunicacao2.Text = propriedades.LabelComunicacao2;
            Comunicacao2Ed.Visible = propriedades.HabilidadeComunicacao2;
            Comunicacao2Ed.Properties.UseSystemPasswordChar = propriedades.Comunicacao2EhSenha;
            lblComunicacao3.Visible = propriedades.HabilidadeComunicacao3;
            lblComunicacao3.Text = propriedades.LabelComunicacao3;
            Comunicacao3Ed.Visible = propriedades.HabilidadeComunicacao3;
            Comunicacao3Ed.Properties.UseSystemPasswordChar = propriedades.Comunicacao3EhSenha;
            // The JSON memo and its label are shown when either a JSON credential or a refresh
            // token applies. When both apply, the label uses `LabelJsonCredencial`.
            lblComunicacaoJson.Visible = propriedades.HabilitaJsonCredencial || propriedades.HabilitaRefreshToken;
            lblComunicacaoJson.Text = propriedades.HabilitaJsonCredencial
                ? propriedades.LabelJsonCredencial
                : propriedades.LabelRefreshToken;
            comunicacaoJsonMm.Visible = propriedades.HabilitaJsonCredencial || propriedades.HabilitaRefreshToken;
            // The memo can be edited only when a refresh token applies. In JSON-only mode its text
            // can change only through `cmdJson`, which loads a file.
            comunicacaoJsonMm.ReadOnly = !propriedades.HabilitaRefreshToken;
            cmdJson.Visible = propriedades.HabilitaJsonCredencial;
            // This button depends only on `MicrosoftOAuth2` being selected, not on anything
            // returned by `ServicoPropriedadeEmail`.
            cmdAutenticarMicrosoft.Visible = tipoEnvioEmailEnum == TipoEnvioEmailEnum.MicrosoftOAuth2;
        }

        /// <summary>
        /// Previews the Pix e-mail subject. The screen values are put on the entity first, then a
        /// test boleto from the service is forced to Pix, and the subject built by `ObterAssunto`
        /// (third argument true) is shown in a message box.
        /// </summary>
        private void CmdAssuntoEmailPixTeste_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                BoletoDeCobranca boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                boleto.TipoCobrancaEnum = TipoCobrancaEnum.Pix;
                var assunto = _servicoDeEnvioDeEmail.ObterAssunto(_empresaLocal, boleto, true);
                MessageBox(assunto, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        
        /// <summary>
        /// Same steps as the Pix preview, except the test boleto is forced to
        /// `TipoCobrancaEnum.Link`.
        /// </summary>
        private void CmdAssuntoEmailLinkTeste_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                BoletoDeCobranca boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                boleto.TipoCobrancaEnum = TipoCobrancaEnum.Link;
                var assunto = _servicoDeEnvioDeEmail.ObterAssunto(_empresaLocal, boleto, true);
                MessageBox(assunto, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        
        /// <summary>
        /// Same steps as the Pix preview, except the test boleto is forced to
        /// `TipoCobrancaEnum.OutrosRecebiveis`.
        /// </summary>
        private void CmdAssuntoEmailOutrosRecebiveisTeste_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                BoletoDeCobranca boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                boleto.TipoCobrancaEnum = TipoCobrancaEnum.OutrosRecebiveis;
                var assunto = _servicoDeEnvioDeEmail.ObterAssunto(_empresaLocal, boleto, true);
                MessageBox(assunto, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        /// <summary>
        /// Custom message boxes follow only their checkbox. The message checkboxes have no test
        /// button to toggle.
        /// </summary>
        private void ChkMensagemEmailPixCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtMensagemPixCustom.Enabled = chkMensagemEmailPixCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ChkAssuntoEmailPixCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The chained assignment makes both the subject text box and its test button
                // follow the checkbox, so a subject preview is available only while a custom
                // subject is enabled.
                txtAssuntoPixCustom.Enabled = cmdAssuntoEmailPixTeste.Enabled= chkAssuntoEmailPixCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        private void ChkMensagemEmailLinkCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtMensagemLinkCustom.Enabled = chkMensagemEmailLinkCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ChkMensagemEmailOutrosRecebiveisCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtMensagemOutrosRecebiveisCustom.Enabled = chkMensagemEmailOutrosRecebiveisCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        private void ChkAssuntoEmailLinkCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pairing for Link: the text box and the test button are both enabled by the
                // checkbox.
                txtAssuntoLinkCustom.Enabled = cmdAssuntoEmailLinkTeste.Enabled = chkAssuntoEmailLinkCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ChkAssuntoEmailOutrosRecebiveisCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pairing for other receivables: the text box and the test button are both
                // enabled by the checkbox.
                txtAssuntoOutrosRecebiveisCustom.Enabled = cmdAssuntoEmailOutrosRecebiveisTeste.Enabled = chkAssuntoEmailOutrosRecebiveisCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Builds the list of placeholder fields available for note e-mails. A test document is
        /// turned into a dictionary of field names and values, the template service turns that
        /// dictionary into template strings, and the strings are shown in a modal dialog.
        /// </summary>
        private void BtListaDeCampos_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                DocumentoOuParcela documentoFake =
                    _servicoDeBoletoDeCobranca.ObterDocumentoOuParcelaParaTeste(_empresaLocal);
                Dictionary<string, object> dicionario =
                    _servicoDeBoletoDeCobranca.ObterCamposDoDocumentoOuParcelaEValor(documentoFake,_empresaLocal,false);
                List<string> templates = _todasAsTemplateDeString.ObterTemplateDoCampos(dicionario);
                
                FormListaCamposDisponivelEmailNota formLista =
                    new(templates,"Lista de campos disponíveis para envio de nota por E-mail");
                formLista.ShowDialog(this);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        
        private void CmdAssuntoEmailNotaTeste_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                DocumentoOuParcela documentoFake = _servicoDeBoletoDeCobranca.ObterDocumentoOuParcelaParaTeste(_empresaLocal);
                // Unlike the boleto subject previews, the note subject has accents removed before
                // it is shown.
                var assunto = _servicoDeEnvioDeEmail.ObterAssunto(_empresaLocal, documentoFake,true).RemoverAcentos();
                MessageBox(assunto, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ChkMensagemEmailNotaCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtMensagemNotaCustom.Enabled = chkMensagemEmailNotaCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        private void ChkAssuntoEmailNotaCustom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // For notes, the custom-subject checkbox also controls the field-list button, not
                // just the text box and the test button.
                txtAssuntoNotaCustom.Enabled = chkAssuntoEmailNotaCustom.Checked;
                cmdAssuntoEmailNotaTeste.Enabled = chkAssuntoEmailNotaCustom.Checked;
                btListaDeCampos.Enabled = chkAssuntoEmailNotaCustom.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        
        /// <summary>
        /// Grid formatting currently covers only the e-mail template grid.
        /// </summary>
        private void FormatarGridView()
        {
            FormatarGridTemplateEmail();
        }

        private void FormatarGridTemplateEmail()
        {

            // Defines the template grid columns from `TemplateEmail` properties. Each
            // `ComoData`/`ComoBooleano`/`ComoNumerico` call applies to the `IncluirCampo` just
            // before it, so a new column must be placed directly ahead of its type call.
            viewtemplateEmail
                .DefinirColunasCom<TemplateEmail>()
                .IncluirCampo(c => c.Codigo, "Código Template")
                .IncluirCampo(c => c.Descricao, "Descrição Template")
                .IncluirCampo(c => c.DataCadastro, "Data Cadastro")
                .ComoData()
                .IncluirCampo(c => c.EmailNaoEnviarDocumentoEmAnexo, "Não Enviar Documento em Anexo")
                .ComoBooleano()
                .IncluirCampo(c => c.DiasParaEnvioAutomatico, "Dias para Envio Automático")
                .ComoBooleano()
                .IncluirCampo(c => c.NumeroDiasParaEnvio, "Número de Dias para envio Automático")
                .ComoNumerico()
                .IncluirCampo(c => c.Inativo, "Inativo")
                .ComoBooleano()
                .IncluirCampo(c => c.EnviarEmAnexoDanfeXml, "Enviar em anexo DANFE")
                .ComoBooleano()
                .IncluirCampo(c => c.EnviarEmAnexoXml, "Enviar em anexo XML")
                .ComoBooleano()
                ;

        }

        /// <summary>
        /// The `as` cast returns null when the grid has no data source or holds a different list
        /// type, so callers must handle null.
        /// </summary>
        private List<TemplateEmail> ObterTodosOsTemplateEmail()
        {
            return grdtemplateEmail.DataSource as List<TemplateEmail>;
        }

        /// <summary>
        /// Shared change handler: the first edit switches the form to update mode through `cmdOk`,
        /// and later edits skip the call because the mode is already set.
        /// </summary>
        private void AposAlteracaoDosControles(object sender, EventArgs e)
        {
            try
            {
                if (FormMode != BoFormMode.fm_UPDATE_MODE)
                    UpdateFormMode(cmdOk, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// The sender check keeps this handler working for any Nampula `CheckBox` it is attached
        /// to, and anything else is ignored.
        /// </summary>
        private void ChkEmailCustomize_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not CheckBox controlCheckBox)
                    return;

                SetVisibleCmdEmailCustomize(controlCheckBox.Checked);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// The entity's default PDF name is used only when the field is empty. The template file
        /// name is then updated from whatever text the field ends up holding.
        /// </summary>
        private void SetBoePdfFileNameIfNeed()
        {
            if(string.IsNullOrEmpty(boeFileNameEd.Text))
                boeFileNameEd.EditValue = _empresaLocal.NomeDoPdfDoBoleto;

            UpdateTemplateBoeFileName(boeFileNameEd.Text);
        }

        private void CmdContactProject_Click(object sender, EventArgs e)
        {
            try
            {
                // The key is the company's database and the value is the company name. This pair
                // identifies the company to the per-project e-mail dialog.
                KeyValuePair<string,string> bancoEmpresa = new KeyValuePair<string, string>( _empresaLocal.BancoDeDados, _empresaLocal.NomeDaEmpresa);
                FormEmpresaLocalEmailPorProjeto form = new(_servicoEmpresaEmailPorProjeto,_todosOsSboProjeto, bancoEmpresa);
                form.ShowDialog(this);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ChkEmailToProject_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not CheckBox controlCheckBox)
                    return;

                SetVisibleCmdContactProject(controlCheckBox.Checked);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Runs `_formularioEmpresaLocal.PreencherPropriedades` on `_empresaLocal`. Every preview
        /// handler calls this first so the services receive the entity in its current state.
        /// </summary>
        public void PreencherClasse() => _formularioEmpresaLocal
            .PreencherPropriedades<EmpresaLocal>(_empresaLocal);
        /// <summary>
        /// The combo lists are filled before `PreencherTela` runs on `_empresaLocal`, and
        /// visibility rules that depend on entity flags are applied after it.
        /// </summary>
        private void PreencherControles()
        {
            PreencherFormaDePagamento();
            PreencherSoftwareTerceiroNfe();
            PreencherTipoAmbineteApiWhatsApp();
            _formularioEmpresaLocal.PreencherTela(_empresaLocal);
            
            // The attachment checkbox is shown only when messages are customized. It is ticked
            // only when both `EmailNaoEnviarDocumentoEmAnexo` and `EmailCustomizaMensagem` are
            // true, so a leftover true value is not shown while customization is off.
            chkDoNotSendAttachment.Visible = _empresaLocal.EmailCustomizaMensagem;
            chkDoNotSendAttachment.Checked = _empresaLocal.EmailNaoEnviarDocumentoEmAnexo && _empresaLocal.EmailCustomizaMensagem;

            SetVisibleCmdContactProject(_empresaLocal.EnviarEmailProjeto);
            SetVisibleCmdEmailCustomize(_empresaLocal.EmailCustomizarQuery);
            SetBoePdfFileNameIfNeed();
            ExibirEsconderControlesNfeTerceiro(_empresaLocal.UsarNfeTerceiro);
            
            PreencherGridTemplateEmail();
            // The handler is attached after the combo has been filled and selected, so loading
            // does not run it. The DANFE/XML enabled state at load comes from
            // `ExibirEsconderControlesNfeTerceiro` instead.
            cbSoftwareTerceiroNfe.SelectedValueChanged += CbSoftwareTerceiroNfeOnSelectedValueChanged;
        }

        /// <summary>
        /// Fills the WhatsApp API environment combo from its enumerator and selects the company's
        /// stored environment.
        /// </summary>
        private void PreencherTipoAmbineteApiWhatsApp()
        {
            cboTipoAmbineteApiWhatsApp.ValidValues.Clear();
            List<BaseParaEnumerador<WhatsAppTipoDeAmbienteApiEnum>> todosOsEnumeradores = _todosOsEnumeradores.ObterTodos<WhatsAppTipoDeAmbienteApiEnum>();
            todosOsEnumeradores.ForEach(t => cboTipoAmbineteApiWhatsApp.ValidValues.Add(t.ID.To<int>(), t.Description));
            cboTipoAmbineteApiWhatsApp.Select(_empresaLocal.TipoAmbienteApiWhatsApp);
        }

        private void CbSoftwareTerceiroNfeOnSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not ComboBox combo)
                    return;

                // Only TechMaster, TOTVS_RM and GAssets enable the DANFE and XML checkboxes. Any
                // other ID, including 0 when nothing is selected, disables them.
                List<int> idsComfiguracaoEmDanfeEXml = new List<int>{(int)TipoSoftwareTerceiroNfeEnum.TechMaster,
                    (int)TipoSoftwareTerceiroNfeEnum.TOTVS_RM, (int)TipoSoftwareTerceiroNfeEnum.GAssets};
                
                int idSoftwareSelecionado =
                    (combo.Selected?.Value ?? decimal.Zero).To<int>();
                bool habilitarControles = idsComfiguracaoEmDanfeEXml.Contains(idSoftwareSelecionado);

                chkSendDanfeEmail.Enabled = habilitarControles;
                chkPrintDanfe.Enabled = habilitarControles;
                chkSendXmlEmail.Enabled = habilitarControles;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }
        
        private void PreencherGridTemplateEmail()
        {
            // Templates are loaded by the company's `Codigo` and kept in `_templatesEmail`, and
            // the grid is bound to that same list.
            _templatesEmail = _servicoDeTemplateEmail.ObterTemplateEmailPor(_empresaLocal.Codigo);
            grdtemplateEmail.DataSource = _templatesEmail;
            viewtemplateEmail.RefreshData();
            // Column widths are fitted after the refresh so they match the newly bound rows.
            viewtemplateEmail.BestFitColumns();
        }
        
        private void PreencherSoftwareTerceiroNfe()
        {
            cbSoftwareTerceiroNfe.ValidValues.Clear();
            var todosTipos = _todosOsEnumeradores.ObterTodos<TipoSoftwareTerceiroNfeEnum>();
            cbSoftwareTerceiroNfe.ValidValues.Clear();
            
            foreach (var opcao in todosTipos)
                cbSoftwareTerceiroNfe.ValidValues.Add(opcao.ID.To<int>(), opcao.Description);
            
            // Selects the company's stored software only after the list has been rebuilt.
            cbSoftwareTerceiroNfe.Select(_empresaLocal.SoftwareTerceiroNfe);
        }

        /// <summary>
        /// Applies the third-party NF-e flag. The software combo follows `exibir`, and the
        /// DANFE/XML checkboxes depend on both `exibir` and the selected software.
        /// </summary>
        private void ExibirEsconderControlesNfeTerceiro(bool exibir)
        {
            cbSoftwareTerceiroNfe.Visible = exibir;
            
            // No selection is read as 0, which is not in the enabling set.
            int softwareSelecionado = (cbSoftwareTerceiroNfe.Selected?.Value ?? decimal.Zero).To<int>();
            
            List<int> idsComfiguracaoEmDanfeEXml = new List<int>{(int)TipoSoftwareTerceiroNfeEnum.TechMaster,
                (int)TipoSoftwareTerceiroNfeEnum.TOTVS_RM, (int)TipoSoftwareTerceiroNfeEnum.GAssets};

            bool opcoesComRazao = idsComfiguracaoEmDanfeEXml.Contains(softwareSelecionado);
            
            // Example: `exibir` true with software outside the set clears all three checkboxes
            // and, below, disables them. With `exibir` false, their values stay as they are and
            // they are enabled.
            if (exibir && !opcoesComRazao)
            {
                chkPrintDanfe.Checked = false;
                chkSendDanfeEmail.Checked = false;
                chkSendXmlEmail.Checked = false;
            }

            // Generating a boleto for an authorized note is available only while third-party NF-e
            // is on.
            chkGenerateBoeForAutorizedNote.Enabled = exibir;
            
            if (opcoesComRazao)
            {
                // Example: TechMaster selected enables all three checkboxes whatever `exibir` is,
                // and their checked state is kept.
                chkPrintDanfe.Enabled = true;
                chkSendDanfeEmail.Enabled = true;
                chkSendXmlEmail.Enabled = true;
            }
            else
            {
                chkPrintDanfe.Enabled = !exibir;
                chkSendDanfeEmail.Enabled = !exibir;
                chkSendXmlEmail.Enabled = !exibir;
            }
        }
    }
}
