/*
 * Sets up the local company settings form by filling the combo boxes and formatting the grid, then
 * pairing each EmpresaLocal property with the editor that displays it. The pairs cover the company
 * name, SMTP and OAuth fields, document directories, file-name patterns, printing options and
 * WhatsApp API settings. The finished map is stored in _formularioEmpresaLocal and handed,
 * together with the AposAlteracaoDosControles callback, to AdicionarControleDeAlteracao.
 * Checkboxes, test buttons, the field-list and JSON buttons, and the email sending type combo are
 * then wired to their handlers. Finally the email controls are shown or hidden to match the
 * sending type of the current _empresaLocal.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using DevExpress.XtraEditors;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using static MeldeVel.UI.Pagamentos.Extensoes.ExtensoesDoFormulario;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    public partial class FormEmpresaLocal : Form
    {
        #region Private Methods

        /// <summary>
        /// Must run after _empresaLocal has been assigned, because its last step reads
        /// EmailTipoEnvioEnum from that object.
        /// </summary>
        private void FormatarControles()
        {
            // Combos are filled before the mapping below, which includes several combo editors:
            // cboPrinter, cboPaymentMean, cbSoftwareTerceiroNfe, cboTipoAmbineteApiWhatsApp and
            // cboTipoEnvioEmail.
            PreencherCombos();
            FormatarGridView();

            // Each Para call links one property, given as a lambda, to one editor and returns the
            // builder so the calls can chain. Custom texts come in pairs: a checkbox property that
            // turns customisation on, such as EmailCustomizaAssunto on chksubjectEmailCustom, and
            // a text property, such as EmailAssuntoCustomizado on txtsubjectCustom. The same
            // pairing repeats for the nota, Pix, link and outros recebiveis subjects and messages.
            // Showing a new EmpresaLocal setting on this form means adding its own Para line here.
            _formularioEmpresaLocal = this.DefinirControlesPara<EmpresaLocal>()
            .Para(p => p.NomeDaEmpresa, txtCompany)
            .Para(p => p.EnviarEmail, chkSendEmailAutomatic)
            .Para(p => p.EnviarEmailContato, chkSendEmailToContact)
            .Para(p => p.EnviarEmailParceiro, chkSendEmailToPartner)
            .Para(p => p.EmailSmtp, txtSMTPServer)
            .Para(p => p.EmailPorta, txtSMTPPort)
            .Para(p => p.Email, txtEmailAddress)
            .Para(p => p.EmailHabilitaTls, chkEnableTLS)
            .Para(p => p.EmailUsuario, txtUser)
            .Para(p => p.EmailSenha, txtUserPass)
            .Para(p => p.EmailCc, txtCco)
            .Para(p => p.EmailTeste, txtEmailTest)
            .Para(p => p.EmailMensagemCustomizada, txtMassageCustom)
            .Para(p => p.EmailCustomizaMensagem, chkMassageEmailCustom)
            .Para(p => p.EmailAssuntoCustomizado, txtsubjectCustom)
            .Para(p => p.EmailCustomizaAssunto, chksubjectEmailCustom)
            .Para(p => p.EnviarBoleto, chkSendBoe)
            .Para(p => p.EnviarWhatsAppServico, chkEnviarWatsAppServico)
            .Para(p => p.EnviarXml, chkSendXmlEmail)
            .Para(p => p.EnviarDanfe, chkSendDanfeEmail)
            .Para(p => p.ServicoHabilitado, chkCanRunServiceIntegration)
            .Para(p => p.DiretorioXml, txtPathXm)
            .Para(p => p.DiretorioDanfe, txtPathDanfe)
            .Para(p => p.Impressora, cboPrinter)
            .Para(p => p.ImpressaoBoleto, chkPrintBoe)
            .Para(p => p.ImpressaoDeDanfe, chkPrintDanfe)
            .Para(p => p.SalvarBoleto, chkSaveInDirectory)
            .Para(p => p.DiretorioParaBoleto, txtPathToSaveBoe)
            .Para(p => p.UsaTaxNfe, chkUseTaxNfe)
            .Para(p => p.UsaTaxNfse, chkUseTaxNfse)
            .Para(p => p.GerarBoletoAposAutorizacaoNf, chkGenerateBoeForAutorizedNote)
            .Para(p => p.FormaDePagamento, cboPaymentMean)
            .Para(p => p.TentativaGeracaoBoleto, AttemptToGenerateBoeText)
            .Para(p => p.DiretorioXmlNfse, txtPathXmlNfSe)
            .Para(p => p.DiretorioDanfeNfse, txtPathNfSe)
            .Para(p => p.DiretorioNfModel21, txtPathNfModel21)
            .Para(p => p.DiretorioNfModel22, txtPathNfModel22)
            .Para(p => p.EmailNaoEnviarDocumentoEmAnexo, chkDoNotSendAttachment)
            .Para(p => p.EnviarEmailProjeto, chkEmailToProject)
            .Para(p => p.NomeDoPdfDoBoleto, boeFileNameEd)
            .Para(p => p.UsarPadraoDeNome, chkUsarPadraoDeNome)
            .Para(p => p.PadraoDeNomeXmlNfe, txtPadraoDeNomeXmlNfe)
            .Para(p => p.PadraoDeNomeDanfeNfe, txtPadraoDeNomeDanfeNfe)
            .Para(p => p.PadraoDeNomeXmlNfse, txtPadraoDeNomeXmlNfse)
            .Para(p => p.PadraoDeNomeDanfeNfse, txtPadraoDeNomeDanfeNfse)
            .Para(p => p.OrganizarDiretorioPorData, organaziDirectoriesByDateChk)
            .Para(p => p.OrganizarDiretorioPorContrato, checkBoxOrganizeDirectoryByContract)
            .Para(p => p.EmailCustomizarQuery, chkEmailCustomize)
            .Para(p => p.EnviaEmailCopiaClienteSemEmail, chkEnviaEmailCopiaClienteSemEmail)
            .Para(p => p.UsarNfeTerceiro, chkUsarNfeTerceiro)
            .Para(p => p.SoftwareTerceiroNfe, cbSoftwareTerceiroNfe)
            .Para(p => p.EnvioPdfProtegidoPorSenha, chkEnvioPdfProtegidoPorSenha)
            .Para(p => p.AssuntoEmailNotaCustom, chkAssuntoEmailNotaCustom)
            .Para(p => p.EmailAssuntoNotaCustom, txtAssuntoNotaCustom)
            .Para(p => p.MensagemEmailNotaCustom, chkMensagemEmailNotaCustom)
            .Para(p => p.EmailMensagemNotaCustom, txtMensagemNotaCustom)
            .Para(p => p.AssuntoEmailPixCustom, chkAssuntoEmailPixCustom)
            .Para(p => p.EmailAssuntoPixCustom, txtAssuntoPixCustom)
            .Para(p => p.MensagemEmailPixCustom, chkMensagemEmailPixCustom)
            .Para(p => p.EmailMensagemPixCustom, txtMensagemPixCustom)
            .Para(p => p.DiaBuscaDocumento, diaBuscaDocumentoText)
            .Para(p => p.NaoImprimirBoletosRenegociacao, chkNaoImprimirBoletosRenegociacao)
            .Para(p => p.ImprimirBoletoEmCarne, chkImprimirBoletoEmCarne)
            .Para(p => p.AssuntoEmailLinkCustom, chkAssuntoEmailLinkCustom)
            .Para(p => p.EmailAssuntoLinkCustom, txtAssuntoLinkCustom)
            .Para(p => p.MensagemEmailLinkCustom, chkMensagemEmailLinkCustom)
            .Para(p => p.EmailMensagemLinkCustom, txtMensagemLinkCustom)
            .Para(p => p.AssuntoEmailOutrosRecebiveisCustom, chkAssuntoEmailOutrosRecebiveisCustom)
            .Para(p => p.EmailAssuntoOutrosRecebiveisCustom, txtAssuntoOutrosRecebiveisCustom)
            .Para(p => p.MensagemEmailOutrosRecebiveisCustom, chkMensagemEmailOutrosRecebiveisCustom)
            .Para(p => p.EmailMensagemOutrosRecebiveisCustom, txtMensagemOutrosRecebiveisCustom)
            .Para(p => p.DanfeNFSeViaLink, chkDanfeNFSeLink)
            .Para(p => p.NaoEnviaCopiaOculta, chkNaoEnviaComoCopiaOculta)
            .Para(p => p.EnviarMensagemCelularPrincipal, chkEnviarMensagemCelularPrincipal)
            .Para(p => p.EnviarMensagemContatosCliente, chkEnviarMensagemContatosCliente)
            .Para(p => p.EnviarListaCustomizadaTelefone, chkEnviarListaCustomisadaTelefone)
            .Para(p => p.TokenApiWhatsApp, txtTokenApiWhatsApp)
            .Para(p => p.ChaveSecretaApiWhatsApp, txtChaveSecretaApiWhatsApp)
            .Para(p => p.NumeroApiWhatsApp, txtTelefoneApiWhatsApp)
            .Para(p => p.TemplateMensagemBoletoWhatsApp, txtMensagemWhatsAppBoleto)
            .Para(p => p.TipoAmbienteApiWhatsApp, cboTipoAmbineteApiWhatsApp)
            .Para(p => p.EnviarMensagemWatsApp, chkEnviarMensagemWhatsApp)
            .Para(p => p.TelefoneTesteWhatsApp, txtTelefoneTesteWhatsApp)
            .Para(p => p.ExportarXml, chkExportarXml)
            .Para(p => p.XmlEDanfeComSenha, chkXmlEDanfe)
            .Para(p => p.EmailTipoEnvio, cboTipoEnvioEmail)
            .Para(p => p.EmailAuth2Comunicacao1, Comunicacao1Ed)
            .Para(p => p.EmailAuth2Comunicacao2, Comunicacao2Ed)
            .Para(p => p.EmailAuth2Comunicacao3, Comunicacao3Ed)
            .Para(p => p.EmailAuth2JsonTxt, comunicacaoJsonMm);

                // Runs only after the chain has ended, so the map it receives already holds every
                // pair listed above.
                ExtensoesDoFormulario.AdicionarControleDeAlteracao(_formularioEmpresaLocal, AposAlteracaoDosControles);

            // Handlers are attached with +=, so a second call to this method would subscribe each
            // one again, and every handler would then run twice per event. chkEmailToProject and
            // chkEmailCustomize listen to CheckStateChanged, while the customisation checkboxes
            // below use CheckedChanged.
            chkEmailToProject.CheckStateChanged += ChkEmailToProject_CheckStateChanged;
            cmdContactProject.Click += CmdContactProject_Click;
            chkEmailCustomize.CheckStateChanged += ChkEmailCustomize_CheckStateChanged;
            // Each custom-subject or custom-message checkbox gets its own handler, one pair each
            // for the general, nota, Pix, link and outros recebiveis texts.
            chksubjectEmailCustom.CheckedChanged += chksubjectEmailCustom_CheckedChanged;
            chkMassageEmailCustom.CheckedChanged += chkMassageEmailCustom_CheckedChanged;
            chkAssuntoEmailNotaCustom.CheckedChanged += ChkAssuntoEmailNotaCustom_CheckedChanged;
            chkMensagemEmailNotaCustom.CheckedChanged += ChkMensagemEmailNotaCustom_CheckedChanged;
            chkAssuntoEmailPixCustom.CheckedChanged += ChkAssuntoEmailPixCustom_CheckedChanged;
            chkMensagemEmailPixCustom.CheckedChanged += ChkMensagemEmailPixCustom_CheckedChanged;
            chkAssuntoEmailLinkCustom.CheckedChanged += ChkAssuntoEmailLinkCustom_CheckedChanged;
            chkMensagemEmailLinkCustom.CheckedChanged += ChkMensagemEmailLinkCustom_CheckedChanged;
            chkAssuntoEmailOutrosRecebiveisCustom.CheckedChanged += ChkAssuntoEmailOutrosRecebiveisCustom_CheckedChanged;
            chkMensagemEmailOutrosRecebiveisCustom.CheckedChanged += ChkMensagemEmailOutrosRecebiveisCustom_CheckedChanged;
            // There is one test button for each subject group: general, nota, Pix, link and outros
            // recebiveis.
            cmdsubjectEmailTest.Click += cmdsubjectEmailTest_Click;
            cmdAssuntoEmailNotaTeste.Click += CmdAssuntoEmailNotaTeste_Click;
            cmdAssuntoEmailPixTeste.Click += CmdAssuntoEmailPixTeste_Click;
            // The field-list button is wired in the same block as the test buttons.
            btListaDeCampos.Click += BtListaDeCampos_Click;
            cmdAssuntoEmailLinkTeste.Click += CmdAssuntoEmailLinkTeste_Click;
            cmdAssuntoEmailOutrosRecebiveisTeste.Click += CmdAssuntoEmailOutrosRecebiveisTeste_Click;
            // Only later changes to the sending type reach this handler, so the value already
            // loaded is applied separately at the end of the method.
            cboTipoEnvioEmail.SelectedValueChanged += CboTipoEnvioEmail_SelectedValueChanged;
            // The JSON button sits next to comunicacaoJsonMm in the mapping, which is bound to
            // EmailAuth2JsonTxt.
            cmdJson.Click += CmdJson_Click;

            // Applies the stored sending type once during setup, so the visible email controls
            // match _empresaLocal before the user touches the combo. It comes after all handlers
            // are attached, and it is the only step here that reads the current entity directly.
            MostrarEnconderControlesEnvioEmail(_empresaLocal.EmailTipoEnvioEnum);
        }
        #endregion Private Methods
    }
}
