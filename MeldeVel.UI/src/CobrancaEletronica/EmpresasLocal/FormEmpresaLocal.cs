/*
 * Edits the settings of one local company (EmpresaLocal) across tabbed pages for e-mail, WhatsApp,
 * boletos, fiscal directories and printing. The constructor stores the injected services and the
 * entity, then PrepararTela fills the controls from the entity and subscribes the change handlers
 * only after the controls hold their initial values. Two previews are computed live: the boleto
 * file name, built by generating a test boleto and applying the typed template to its field
 * values, and four fiscal file-name patterns, resolved by the fiscal file location service against
 * the entity. Each event handler catches its own exceptions and shows them with ShowMessageError,
 * so a failing preview or service call never closes the form.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Button = Nampula.UI.Button;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;
using DataGrid = Nampula.UI.DataGrid;
using Form = Nampula.UI.Form;
using GroupBox = Nampula.UI.GroupBox;
using TabControl = Nampula.UI.TabControl;


namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
	public partial class FormEmpresaLocal : Form
	{
		/// <summary>
		/// The company record the form was opened for; previews, the variable list and the
		/// payment-method query all read it directly.
		/// </summary>
		private readonly EmpresaLocal _empresaLocal;
		private IFormulario<EmpresaLocal> _formularioEmpresaLocal;
		private List<TemplateEmail> _templatesEmail;

		private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
		private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
		private readonly IServicoDeEnvioDeEmail _servicoDeEnvioDeEmail;
		private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
		private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
		private readonly IServicoWhatsAppMensagem _servicoWhatsAppMensagem;
		private readonly ITodosOsEnumeradores _todosOsEnumeradores;
		private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
		private readonly IServicoEmpresaEmailPorProjeto _servicoEmpresaEmailPorProjeto;
		private readonly ITodosOsSboProjeto _todosOsSboProjeto;
        private readonly IServicoDeLocalizacaoDeArquivoFiscal _servicoDeLocalizacaoDeArquivoFiscal;
        /// <summary>
        /// Title passed to FormListaCamposDisponivelEmailNota when listing the fiscal file-name
        /// variables.
        /// </summary>
        private const string TituloDaListaDeVariaveis = "Lista de variáveis disponíveis para o padrão de nome de arquivo";
        /// <summary>
        /// Shown instead of the variable list when the service returns no variables for the
        /// company.
        /// </summary>
        private const string MensagemSemOrigemFiscalConfigurada = "Nenhuma origem fiscal configurada. Marque Usa TaxPlus NF-e / NFS-e ou selecione um software de terceiro para ver as variaveis disponiveis.";
        private CheckBox chkDanfeNFSeLink;
        private CheckBox chkSendEmailAutomatic;
        private StaticText staticText1;
        private EditText txtCompany;
        private Button cmdOk;
        private Button cmdCancel;
        private TabControl tabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraPageEmail;
        private DevExpress.XtraTab.XtraTabPage xtraPageService;
        private CheckBox chkSendEmailToPartner;
        private CheckBox chkSendEmailToContact;
        private StaticText staticCco;
        private EditText txtCco;
        private Button cmdSendEmailTest;
        private StaticText staticEmailTest;
        private EditText txtEmailTest;
        private StaticText staticEmailAddress;
        private EditText txtEmailAddress;
        private TabControl tabControEmail;
        private DevExpress.XtraTab.XtraTabPage xtraPageCustomMessage;
        private DevExpress.XtraTab.XtraTabPage xtraPageCredential;
        private TabControl tabControl2;
        private DevExpress.XtraTab.XtraTabPage xtraGeneral;
        private CheckBox chkSendXmlEmail;
        private CheckBox chkSendBoe;
        private CheckBox chkSendDanfeEmail;
        private StaticText staticTextDocStardIn;
        private DevExpress.XtraTab.XtraTabPage xtraTabDirectories;
        private DevExpress.XtraTab.XtraTabPage xtraTabPadraoDeNome;
        private CheckBox chkUsarPadraoDeNome;
        private Button cmdListaDeVariaveisDeArquivoFiscal;
        private StaticText staticTextPadraoXmlNfe;
        private EditText txtPadraoDeNomeXmlNfe;
        private StaticText lblPreviaXmlNfe;
        private StaticText staticTextPadraoDanfeNfe;
        private EditText txtPadraoDeNomeDanfeNfe;
        private StaticText lblPreviaDanfeNfe;
        private StaticText staticTextPadraoXmlNfse;
        private EditText txtPadraoDeNomeXmlNfse;
        private StaticText lblPreviaXmlNfse;
        private StaticText staticTextPadraoDanfeNfse;
        private EditText txtPadraoDeNomeDanfeNfse;
        private StaticText lblPreviaDanfeNfse;
        private StaticText staticTextNFSe;
        private StaticText staticTextNF;
        private EditTextButton txtPathXm;
        private EditTextButton txtPathDanfe;
        private StaticText staticTextPrinterAddres;
        private ComboBox cboPrinter;
        private CheckBox chkCanRunServiceIntegration;
        private CheckBox chkPrintDanfe;
        private CheckBox chkPrintBoe;
        private EditTextButton txtPathToSaveBoe;
        private CheckBox chkSaveInDirectory;
        private CheckBox chkGenerateBoeForAutorizedNote;
        private CheckBox chkUseTaxNfse;
        private CheckBox chkUseTaxNfe;
        private ComboBox cboPaymentMean;
        private StaticText staticText2;
        private EditText AttemptToGenerateBoeText;
        private EditTextButton txtPathXmlNfSe;
        private EditTextButton txtPathNfSe;
        private StaticText staticText4;
        private StaticText staticText3;
        private EditTextButton txtPathNfModel22;
        private EditTextButton txtPathNfModel21;
        private StaticText staticText6;
        private StaticText staticText5;
        private Button cmdContactProject;
        private CheckBox chkEmailToProject;
        private CheckBox organaziDirectoriesByDateChk;
        private StaticText boeFileNameLb;
        private StaticText staticText7;
        private EditText boeFileNameEd;
        private CheckBox checkBoxOrganizeDirectoryByContract;
        private Button cmdEmailCustomizeQuery;
        private CheckBox chkEmailCustomize;
        private CheckBox chkEnviaEmailCopiaClienteSemEmail;
        private CheckBox chkUsarNfeTerceiro;
        private ComboBox cbSoftwareTerceiroNfe;
        private DevExpress.XtraTab.XtraTabPage pgTemplateEmail;
        private DataGrid grdtemplateEmail;
        private DevExpress.XtraGrid.Views.Grid.GridView viewtemplateEmail;
        private Button btRemoverTemplate;
        private Button btAdicionarTemplate;
        private CheckBox chkEnvioPdfProtegidoPorSenha;
        private DevExpress.XtraTab.XtraTabPage pgBoletos;
        private EditMemo txtMassageCustom;
        private CheckBox chkMassageEmailCustom;
        private Button cmdsubjectEmailTest;
        private CheckBox chksubjectEmailCustom;
        private EditMemo txtsubjectCustom;
        private DevExpress.XtraTab.XtraTabPage pgNotas;
        private EditMemo txtMensagemNotaCustom;
        private CheckBox chkMensagemEmailNotaCustom;
        private Button cmdAssuntoEmailNotaTeste;
        private CheckBox chkAssuntoEmailNotaCustom;
        private EditMemo txtAssuntoNotaCustom;
        private Button btListaDeCampos;
        private CheckBox chkDoNotSendAttachment;
        private StaticText lblPaymentMeans;
        private DevExpress.XtraTab.XtraTabPage pgPix;
        private TabControl tabMensagem;
        private EditMemo txtAssuntoPixCustom;
        private EditMemo txtMensagemPixCustom;
        private CheckBox chkAssuntoEmailPixCustom;
        private CheckBox chkMensagemEmailPixCustom;
        private Button cmdAssuntoEmailPixTeste;
        private StaticText staticText8;
        private EditText diaBuscaDocumentoText;
        private CheckBox chkNaoImprimirBoletosRenegociacao;
        private CheckBox chkImprimirBoletoEmCarne;
        private DevExpress.XtraTab.XtraTabPage pgLink;
        private EditMemo txtMensagemLinkCustom;
        private CheckBox chkMensagemEmailLinkCustom;
        private CheckBox chkAssuntoEmailLinkCustom;
        private EditMemo txtAssuntoLinkCustom;
        private Button cmdAssuntoEmailLinkTeste;
        private DevExpress.XtraTab.XtraTabPage pgOutrosRecebiveis;
        private EditMemo txtMensagemOutrosRecebiveisCustom;
        private CheckBox chkMensagemEmailOutrosRecebiveisCustom;
        private CheckBox chkAssuntoEmailOutrosRecebiveisCustom;
        private EditMemo txtAssuntoOutrosRecebiveisCustom;
        private Button cmdAssuntoEmailOutrosRecebiveisTeste;
        private CheckBox chkNaoEnviaComoCopiaOculta;
        private DevExpress.XtraTab.XtraTabPage xtraPageWhatsApp;
        private TabControl tabControl3;
        private DevExpress.XtraTab.XtraTabPage xtrPageaWhatsAppCredenciais;
        private EditText txtTelefoneTesteWhatsApp;
        private EditText txtTelefoneApiWhatsApp;
        private CheckBox chkEnviarMensagemWhatsApp;
        private Button cmdMensagemTeste;
        private CheckBox chkEnviarMensagemCelularPrincipal;
        private StaticText lbTipoAmbiente;
        private ComboBox cboTipoAmbineteApiWhatsApp;
        private Button cmdListaCustomizadaTelefone;
        private CheckBox chkEnviarListaCustomisadaTelefone;
        private CheckBox chkEnviarMensagemContatosCliente;
        private StaticText lbTelefoneTeste;
        private StaticText lbTelefoneHost;
        private StaticText lbChaveSecreta;
        private EditText txtChaveSecretaApiWhatsApp;
        private StaticText lbToken;
        private EditText txtTokenApiWhatsApp;
        private DevExpress.XtraTab.XtraTabPage xtraPageWhatsAppMensagemCustomizada;
        private TabControl tabControl4;
        private DevExpress.XtraTab.XtraTabPage xtraPageWhatsAppBoleto;
        private Button cmdListaCamposBoletoWhatsApp;
        private StaticText staticText13;
        private Button cmdPreviaMensagemWhatsApp;
        private EditMemo txtMensagemWhatsAppBoleto;
        private StaticText staticText9;
        private CheckBox chkExportarXml;
        private CheckBox chkXmlEDanfe;
        private GroupBox gbSmtpNativo;
        private StaticText staticUserPass;
        private EditText txtUserPass;
        private EditText txtSMTPPort;
        private StaticText staticSMTPServer;
        private EditText txtSMTPServer;
        private StaticText staticUser;
        private EditText txtUser;
        private CheckBox chkEnableTLS;
        private StaticText staticSMPTPort;
        private Button cmdListarArquivoButton;
        private Button limparConciliacaoButton;
        private GroupBox gbEmailAuth2;
        private StaticText lblComunicacaoJson;
        private StaticText lblComunicacao3;
        private EditText Comunicacao3Ed;
        private StaticText lblComunicacao1;
        private EditText Comunicacao1Ed;
        private StaticText lblComunicacao2;
        private EditText Comunicacao2Ed;
        private Button button1;
        private Button button2;
        private ComboBox cboTipoEnvioEmail;
        private Button cmdJson;
        private StaticText staticText14;
        private EditMemo comunicacaoJsonMm;
        private XtraOpenFileDialog dlgFileJson;
        private CheckBox chkEnviarWatsAppServico;
        private Button cmdAutenticarMicrosoft;
        /// <summary>
        /// Assigned only at the end of the constructor, after PrepararTela and UpdateFormMode, so
        /// it is still unset while those run.
        /// </summary>
        private readonly IMicrosoftOAuth2Servico _microsoftOAuth2Servico;
        private IContainer components = null;

		public FormEmpresaLocal(
			IServicoDeEmpresaLocal servicoDeEmpresaLocal,
			IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
			IServicoDeEnvioDeEmail servicoDeEnvioDeEmail,
			ITodasAsTemplateDeString todasAsTemplateDeString,
			IServicoDeTemplateEmail servicoDeTemplateEmail,
			IServicoWhatsAppMensagem servicoWhatsAppMensagem,
			ITodosOsEnumeradores todosOsEnumeradores,
			ITodasAsFormasDePagamento todasAsFormasDePagamento,
			IServicoEmpresaEmailPorProjeto servicoEmpresaEmailPorProjeto,
			ITodosOsSboProjeto todosOsSboProjeto,
			EmpresaLocal empresaLocal,
			IMicrosoftOAuth2Servico microsoftOAuth2Servico,
            IServicoDeLocalizacaoDeArquivoFiscal servicoDeLocalizacaoDeArquivoFiscal)
		{
			// Must come first: PrepararTela and every field below reads or subscribes to controls
			// that only exist after this call.
			InitializeComponent();

			_empresaLocal = empresaLocal;
            _servicoDeLocalizacaoDeArquivoFiscal = servicoDeLocalizacaoDeArquivoFiscal;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
			_servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
			_servicoDeEnvioDeEmail = servicoDeEnvioDeEmail;
			_todasAsTemplateDeString = todasAsTemplateDeString;
			_servicoDeTemplateEmail = servicoDeTemplateEmail;
			_servicoWhatsAppMensagem = servicoWhatsAppMensagem;
			_todosOsEnumeradores = todosOsEnumeradores;
			_todasAsFormasDePagamento = todasAsFormasDePagamento;
			_servicoEmpresaEmailPorProjeto = servicoEmpresaEmailPorProjeto;
			_todosOsSboProjeto = todosOsSboProjeto;

			// Runs after all services except the OAuth2 one are assigned, because the previews and
			// the payment-method query call them during preparation.
			PrepararTela();

			// Puts the form in OK mode through cmdOk once the controls are filled.
			UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
			_microsoftOAuth2Servico = microsoftOAuth2Servico;
		}

        /// <summary>
        /// Order matters: directory buttons and printers are set up and the controls are filled
        /// before enable states are applied from the entity, and the Validated and CheckedChanged
        /// handlers are attached last so loading values into the controls does not trigger previews
        /// or enable toggles.
        /// </summary>
        private void PrepararTela()
        {
            FormatarControles();
            FormatarDiretorios();
            FormatarImpressoras();
            PreencherControles();
            // The boleto path, file name and date-organization controls follow the entity's
            // SalvarBoleto flag at load time.
            SetFieldPathBoeEnable(_empresaLocal.SalvarBoleto);
            EnableChkGernereteBoeForAutorizedNote();
            boeFileNameEd.Validated += BoeFileNameEd_Validated;

            // Runs after the controls are filled, so the initial previews use whatever text the
            // pattern boxes hold by then.
            FormatarPadraoDeNomeDeArquivoFiscal();
            chkUsarPadraoDeNome.CheckedChanged += ChkUsarPadraoDeNome_CheckedChanged;
            txtPadraoDeNomeXmlNfe.Validated += PadraoDeNomeDeArquivoFiscal_Validated;
            txtPadraoDeNomeDanfeNfe.Validated += PadraoDeNomeDeArquivoFiscal_Validated;
            txtPadraoDeNomeXmlNfse.Validated += PadraoDeNomeDeArquivoFiscal_Validated;
            txtPadraoDeNomeDanfeNfse.Validated += PadraoDeNomeDeArquivoFiscal_Validated;
            // These fiscal-origin check boxes are wired here, after the initial state is set, so
            // their handlers only react to user changes.
            chkUseTaxNfe.CheckedChanged += ckbUseTaxNfe_CheckedChanged;
            chkUseTaxNfse.CheckedChanged += ckbUseTaxNfse_CheckedChanged;
            chkUsarNfeTerceiro.CheckedChanged += chkUsarSoftwareTerceiroNfe_CheckedChanged;
        }

        /// <summary>
        /// A sender that is not an EditText is ignored silently; the preview is only refreshed when
        /// the edit loses focus and passes validation.
        /// </summary>
        private void BoeFileNameEd_Validated(object sender, EventArgs e)
        {
            try
            {
                var field = sender as EditText;
                if (field == null) return;

                UpdateTemplateBoeFileName(field.Text);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Builds the file-name preview in four steps: obtain a sample boleto for the company, turn
        /// it into a field-to-value dictionary, rewrite any old-style field markers in the template
        /// into the current syntax, then substitute the values. The result goes to boeFileNameLb
        /// only; the entity is not changed here.
        /// </summary>
        private void UpdateTemplateBoeFileName(string templateText)
        {
            var boeGerado = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
            var dicionarioCampos = _servicoDeBoletoDeCobranca.ObterCamposDoBoletoEValor(boeGerado, _empresaLocal, false);
            // Conversion must happen before substitution, otherwise templates written with the old
            // field markers would keep their markers unresolved.
            templateText = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(templateText);

            var templateConvertido = _todasAsTemplateDeString.ObterTemplateDaString(dicionarioCampos, templateText);
            boeFileNameLb.Text = templateConvertido;
        }

        private void FormatarPadraoDeNomeDeArquivoFiscal()
        {
            // Enable state comes from the stored UsarPadraoDeNome flag, not from the check box,
            // because this runs during preparation before any user change.
            SetFieldPadraoDeNomeEnable(_empresaLocal.UsarPadraoDeNome);
            AtualizarPreviasDoPadraoDeNome();
        }

        /// <summary>
        /// Locks or unlocks the four pattern boxes and the variable-list button together; the
        /// UsarPadraoDeNome check box itself stays usable so the user can switch back. Previews are
        /// not recalculated here.
        /// </summary>
        private void SetFieldPadraoDeNomeEnable(bool habilitado)
        {
            SetCampoDePadraoEnable(txtPadraoDeNomeXmlNfe, habilitado);
            SetCampoDePadraoEnable(txtPadraoDeNomeDanfeNfe, habilitado);
            SetCampoDePadraoEnable(txtPadraoDeNomeXmlNfse, habilitado);
            SetCampoDePadraoEnable(txtPadraoDeNomeDanfeNfse, habilitado);
            cmdListaDeVariaveisDeArquivoFiscal.Enabled = habilitado;
        }

        /// <summary>
        /// Enabled and ReadOnly are always set as a pair, so a disabled box is also read-only.
        /// </summary>
        private static void SetCampoDePadraoEnable(EditText campo, bool habilitado)
        {
            campo.Enabled = habilitado;
            campo.Properties.ReadOnly = !habilitado;
        }

        /// <summary>
        /// Recomputes all four previews every time; XML and DANFE patterns share one fiscal model,
        /// so the two NF-e boxes use Nfe and the two NFS-e boxes use Nfse.
        /// </summary>
        private void AtualizarPreviasDoPadraoDeNome()
        {
            lblPreviaXmlNfe.Text = ObterPrevia(txtPadraoDeNomeXmlNfe.Text, ModeloFiscalDeArquivoEnum.Nfe);
            lblPreviaDanfeNfe.Text = ObterPrevia(txtPadraoDeNomeDanfeNfe.Text, ModeloFiscalDeArquivoEnum.Nfe);
            lblPreviaXmlNfse.Text = ObterPrevia(txtPadraoDeNomeXmlNfse.Text, ModeloFiscalDeArquivoEnum.Nfse);
            lblPreviaDanfeNfse.Text = ObterPrevia(txtPadraoDeNomeDanfeNfse.Text, ModeloFiscalDeArquivoEnum.Nfse);
        }

        /// <summary>
        /// Resolves a pattern against _empresaLocal as it currently stands; unlike the
        /// variable-list button, no PreencherClasse call precedes it.
        /// </summary>
        private string ObterPrevia(string padrao, ModeloFiscalDeArquivoEnum modeloFiscal)
        {
            return _servicoDeLocalizacaoDeArquivoFiscal.ObterPreviaDoPadrao(padrao, _empresaLocal, modeloFiscal);
        }

        /// <summary>
        /// Only toggles whether the pattern boxes can be edited; the typed patterns and their
        /// previews are kept as they are.
        /// </summary>
        private void ChkUsarPadraoDeNome_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetFieldPadraoDeNomeEnable(chkUsarPadraoDeNome.Checked);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Shared by all four pattern boxes; the sender is ignored and every preview is refreshed,
        /// not just the edited one.
        /// </summary>
        private void PadraoDeNomeDeArquivoFiscal_Validated(object sender, EventArgs e)
        {
            try
            {
                AtualizarPreviasDoPadraoDeNome();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdListaDeVariaveisDeArquivoFiscal_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs before the service call, which reads _empresaLocal to decide which
                // variables are available.
                PreencherClasse();
                Cursor.Current = Cursors.WaitCursor;
                var variaveis = _servicoDeLocalizacaoDeArquivoFiscal.ObterVariaveisDisponiveis(_empresaLocal);
                // An empty list means no fiscal origin applies, so an informational message
                // replaces the dialog and nothing else happens.
                if (!variaveis.Any())
                {
                    MessageBox(MensagemSemOrigemFiscalConfigurada, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The dialog is modal and owned by this form, receiving the pre-formatted lines
                // and the fixed title.
                new FormListaCamposDisponivelEmailNota(ObterLinhasDasVariaveis(variaveis), TituloDaListaDeVariaveis).ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Groups the variables by Origem, keeping origins in order of first appearance and
        /// variables in their original order within each group, then flattens each group into
        /// display lines. Example: A from X, B from Y, C from X gives "--- X ---", "A (tipo)", "C
        /// (tipo)", "", "--- Y ---", "B (tipo)", "".
        /// </summary>
        private static List<string> ObterLinhasDasVariaveis(List<VariavelDeArquivoFiscal> variaveis)
        {
            return variaveis
                .GroupBy(variavel => variavel.Origem)
                .SelectMany(ObterLinhasDaOrigem)
                .ToList();
        }

        /// <summary>
        /// Emits a header line with the origin name, one "Variavel (Tipo)" line per variable, and a
        /// blank line, so consecutive groups are visually separated and the last group also ends
        /// with a blank line. A null origin yields the header "---  ---".
        /// </summary>
        private static IEnumerable<string> ObterLinhasDaOrigem(IGrouping<string, VariavelDeArquivoFiscal> grupo)
        {
            yield return "--- " + grupo.Key + " ---";
            foreach (var variavel in grupo)
                yield return variavel.Variavel + " (" + variavel.Tipo + ")";
            yield return string.Empty;
        }

        /// <summary>
        /// Shows or hides the button for the custom e-mail query.
        /// </summary>
        private void SetVisibleCmdEmailCustomize(bool visible)
        {
            cmdEmailCustomizeQuery.Visible = visible;
        }

        /// <summary>
        /// Shows or hides the button for per-project e-mail contacts.
        /// </summary>
        private void SetVisibleCmdContactProject(bool visible)
        {
            cmdContactProject.Visible = visible;
        }

        /// <summary>
        /// The path and file-name editors become both disabled and read-only when saving is off;
        /// the date-organization check box only has its Enabled state changed.
        /// </summary>
        private void SetFieldPathBoeEnable(bool enable)
        {
            txtPathToSaveBoe.Enabled = enable;
            txtPathToSaveBoe.Properties.ReadOnly = !enable;

            boeFileNameEd.Enabled = enable;
            boeFileNameEd.Properties.ReadOnly = !enable;
            organaziDirectoriesByDateChk.Enabled = enable;
        }

        private void FormatarImpressoras()
        {
            try
            {
                // Fills the combo with printer names before the stored printer is matched against
                // its items.
                cboPrinter.SetPrinterNames();
                //Se a impressora está configurada no Empresa BoE, seleciona ela como padrão
                if (!string.IsNullOrEmpty(_empresaLocal.Impressora))
                {
                    // A stored printer that is not among the listed names is replaced by an empty
                    // selection instead of being selected.
                    string defaultValidPrinter = cboPrinter.Properties.Items.Contains(_empresaLocal.Impressora)
                        ? _empresaLocal.Impressora
                        : string.Empty;
                    cboPrinter.Select(defaultValidPrinter);
                }
            }
            catch (Exception exception)
            {
                // Printer failures are shown but swallowed, so preparation continues and the form
                // still opens.
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// All seven path editors share the ShowBrowserDialog handler for their button click.
        /// </summary>
        private void FormatarDiretorios()
        {
            txtPathXm.ButtonClick += ShowBrowserDialog;
            txtPathDanfe.ButtonClick += ShowBrowserDialog;
            txtPathToSaveBoe.ButtonClick += ShowBrowserDialog;
            txtPathXmlNfSe.ButtonClick += ShowBrowserDialog;
            txtPathNfSe.ButtonClick += ShowBrowserDialog;
            txtPathNfModel21.ButtonClick += ShowBrowserDialog;
            txtPathNfModel22.ButtonClick += ShowBrowserDialog;
        }


        /// <summary>
        /// Rebuilds the payment-method combo from receiving boleto methods of the company's
        /// database, with an empty-coded "Nenhum" entry first.
        /// </summary>
        private void PreencherFormaDePagamento()
        {
            cboPaymentMean.ValidValues.Clear();

            // Filtered by receipt type, boleto means and the entity's BancoDeDados, so only
            // boleto-receipt methods of that database can be chosen.
            var formasDePagamento = _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento, MeiosDaFormaDePagamento.Boleto, _empresaLocal.BancoDeDados);

            cboPaymentMean.ValidValues.Clear();

            cboPaymentMean.ValidValues.Add("", "Nenhum");
            foreach (var forma in formasDePagamento)
            {
                cboPaymentMean.ValidValues.Add(forma.Codigo, forma.Descricao);
            }

            // Defaults to the "Nenhum" entry, which stays selected when the stored method is empty
            // or no longer among the returned methods.
            cboPaymentMean.Select(string.Empty);

            // Example: stored code BOL01 with returned codes BOL01 and BOL02 selects BOL01; a
            // stored code not in the returned list keeps "Nenhum" instead of selecting a value the
            // combo does not contain.
            if (!string.IsNullOrEmpty(_empresaLocal.FormaDePagamento)
                && formasDePagamento.Any(x => x.Codigo == _empresaLocal.FormaDePagamento))
            {
                cboPaymentMean.Select(_empresaLocal.FormaDePagamento);
            }
        }
    }
}
