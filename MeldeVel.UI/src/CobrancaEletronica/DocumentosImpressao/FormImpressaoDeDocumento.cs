/*
 * Builds the print centre form, which lists documents and journal entries so that boletos can be
 * created, printed, registered, exported and sent. The constructor first checks the print centre
 * permission. It then resolves its services and lookup lists into fields and runs a fixed sequence
 * of fill, format and menu-building steps. The send menus for both tabs have one item per template
 * send type, with the type ID in each item's Tag. Sending from the journal entry tab runs on a
 * BackgroundWorker behind a modal progress form, and the outcome is read only after that form
 * closes.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.CobrancaEletronica.BoletosBancarios;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Filiais;
using MeldeVel.UI.Filiais;
using DataTable = System.Data.DataTable;
using Ext = MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions;
using Form = Nampula.UI.Form;

namespace MeldeVel.UI.CobrancaEletronica.DocumentosImpressao
{
    public partial class FormImpressaoDeDocumento : Form
    {
        /// <summary>
        /// Loaded once by the constructor from the general configuration service; stays null if
        /// construction fails before that step.
        /// </summary>
        private ConfiguracaoGeral _configuracaoGeral;
        /// <summary>
        /// Company the operations act on; EnvioMenuLcm_Click refuses to send with "Selecione a
        /// empresa" while this is null.
        /// </summary>
        private EmpresaLocal _empresaLocalSelecionada;
        private ITodosOsParametroCobrancaBoleto _todosOsParametroCobrancaBoleto;
        private IEmpresaLocalLogada _empresaLocalLogada;
        private List<EmpresaLocal> _empresasLocals;
        private ITodasAsFormasDePagamento _todasAsFormasDepagamento;
        private ITodosOsParametroCobranca _todosOsParametrosDeCobranca;
        private IInformacoesAmbiente _informacoesAmbiente;
        /// <summary>
        /// Readonly and assigned only inside the constructor's try block, so a failure earlier in
        /// that block leaves it null for the form's lifetime; the same holds for the other readonly
        /// service and list fields set there.
        /// </summary>
        private readonly IUsuarioConectado _usuarioConectado;
        private ITodosOsParametroCobrancaObjeto _todosOsParametroCobrancaObjeto;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private ITodasAsFiliais _todasAsFiliais;
        private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;
        private IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private ITodosOsModeloDeDocumentoDoSap _todosOsModeloDeDocumentoDoSap;
        private readonly List<SboEstado> _listaEstadosSbo;
        private readonly List<SboMunicipio> _listaMunicipiosSbo;
        private readonly List<GrupoParceiro> _listaGrupoDeParceiros;
        /// <summary>
        /// True only when the general parameter flag is set, the company details exist and multiple
        /// branches are enabled; the constructor narrows it in two steps.
        /// </summary>
        private bool _exibirSomenteTituloFilialUsuario;
        private readonly DetalheDaEmpresa _detalhesDaEmpresa;
        private List<FilialUsuario> _filiaisUsuario;
        /// <summary>
        /// Send menu for the documents tab, built by CriarMenuParaEnvio.
        /// </summary>
        private ContextMenuStrip _optionMenu;
        /// <summary>
        /// Starts empty rather than null, because it is passed straight to FormSelecaoDocumento as
        /// the current selection and is replaced whenever that dialog returns OK.
        /// </summary>
        private List<NumeroDocumento> _numerosNotas = new();
        /// <summary>
        /// Send menu for the journal entry tab, built by CriarMenuParaEnvioLcm with the same items
        /// but a different click handler.
        /// </summary>
        private ContextMenuStrip _optionMenuLcm;
        private readonly IServicoDeRetornoDeCobranca _servicoDeRetornoDeCobranca;
        private readonly IPermissao _permissao;
        /// <summary>
        /// Template send types that both send menus are built from; each entry supplies an item's
        /// caption (Description) and Tag (ID).
        /// </summary>
        private readonly List<BaseParaEnumerador<TemplateTipoEnvioEnum>> _todosOsTipoDeEnvio;
        private readonly ITodosOsSboEstado _todosSboEstado;

        /// <summary>
        /// Designer controls, created by InitializeComponent; the constructor calls it before
        /// anything touches these fields.
        /// </summary>
        private Nampula.UI.StaticText staticText23;
        private Nampula.UI.EditDateTime txtDocDateStart;
        private Nampula.UI.EditDateTime txtDocDateEnd;
        private Nampula.UI.StaticText staticText24;
        private Nampula.UI.StaticText staticText22;
        private Nampula.UI.TabControl tabSetting;
        private DevExpress.XtraTab.XtraTabPage tabLancamento;
        private Nampula.UI.StaticText lblSumDocTotalLc;
        private Nampula.UI.CheckBox groupByDueDateCheckBoxLc;
        private Nampula.UI.CheckBox createGroupedBoeCheckBoxLc;
        private Nampula.UI.DataGrid lanGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView lanView;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private Nampula.UI.StaticText staticText5;
        private Nampula.UI.EditTextButton projectEditLc;
        private Nampula.UI.EditTextButton projectNameEditLc;
        private Nampula.UI.ComboBox cboBoeStatusLc;
        private Nampula.UI.EditTextButton txtCompanyNameLc;
        private Nampula.UI.StaticText staticText6;
        private Nampula.UI.EditTextButton txtCardNameLc;
        private Nampula.UI.ComboBox cboBplIdLc;
        private Nampula.UI.StaticText staticText8;
        private Nampula.UI.StaticText staticText10;
        private Nampula.UI.StaticText staticText11;
        private Nampula.UI.StaticText staticText12;
        private Nampula.UI.StaticText staticText13;
        private Nampula.UI.StaticText staticText9;
        private Nampula.UI.StaticText staticText14;
        private Nampula.UI.ComboBox cboFormaDePagamento;
        private Nampula.UI.StaticText staticText16;
        private Nampula.UI.EditDateTime txtTaxDateStartLc;
        private Nampula.UI.EditDateTime txtTaxDateEndLc;
        private Nampula.UI.EditText txtNumeroLc;
        private Nampula.UI.Button cmdClearFilterLc;
        private Nampula.UI.EditTextButton txtCardCodeLc;
        private Nampula.UI.EditText txtTransacaoId;
        private Nampula.UI.EditTextButton txtCodCompanyLc;
        private Nampula.UI.Button cmdListLc;
        private Nampula.UI.Button cmdClearListLc;
        private Nampula.UI.Button cmdCreateLc;
        private Nampula.UI.Button cmdPrintLc;
        private Nampula.UI.Button cmdViewLc;
        private Nampula.UI.Button cmdOkLc;
        private Nampula.UI.Button cmdEnviarLc;
        private Nampula.UI.Button cmdExportLc;
        private Nampula.UI.Button cmdRegistrarLc;
        private DevExpress.XtraTab.XtraTabPage tabDocumentos;
        private Nampula.UI.ComboBox cboMunicipio;
        private Nampula.UI.ComboBox cboUf;
        private Nampula.UI.ComboBox cboBoeStatus;
        private Nampula.UI.ComboBox cboPayCode;
        private Nampula.UI.ComboBox cboGrupoPn;
        private Nampula.UI.ComboBox cboModel;
        private Nampula.UI.ComboBox cboBplId;
        private Nampula.UI.EditDateTime txtTaxDateStart;
        private Nampula.UI.EditDateTime txtTaxDateEnd;
        private Nampula.UI.StaticText lblSumDocTotal;
        private Nampula.UI.StaticText staticText15;
        private Nampula.UI.StaticText staticText7;
        private Nampula.UI.EditTextButton projectEdit;
        private Nampula.UI.EditTextButton projectNameEdit;
        private Nampula.UI.CheckBox groupByDueDateCheckBox;
        private Nampula.UI.CheckBox showInstallmentChecked;
        private Nampula.UI.EditTextButton txtCompanyName;
        private Nampula.UI.StaticText lblCompany;
        private Nampula.UI.Button cmdExport;
        private Nampula.UI.Button cmdEnviar;
        private Nampula.UI.CheckBox createGroupedBoeCheckBox;
        private Nampula.UI.DataGrid docGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView docView;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private Nampula.UI.EditTextButton txtCardName;
        private Nampula.UI.EditText txtPayMethodName;
        private Nampula.UI.StaticText lblPaymentMethod;
        private Nampula.UI.StaticText lblPayCode;
        private Nampula.UI.Button cmdListParam;
        private Nampula.UI.StaticText staticText19;
        private Nampula.UI.StaticText staticText3;
        private Nampula.UI.Button cmdOk;
        private Nampula.UI.StaticText staticText18;
        private Nampula.UI.StaticText staticText4;
        private Nampula.UI.StaticText lblModel;
        private Nampula.UI.DataGrid grdObjType;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewObjType;
        private Nampula.UI.Button cmdParam;
        private Nampula.UI.Button cmdRegistrar;
        private Nampula.UI.Button cmdViewerBOE;
        private Nampula.UI.Button cmdClearFilter;
        private Nampula.UI.Button cmdClearList;
        private Nampula.UI.StaticText staticText20;
        private Nampula.UI.StaticText staticText2;
        private Nampula.UI.StaticText staticText17;
        private Nampula.UI.EditText txtNumeroDaRota;
        private Nampula.UI.StaticText lblDocEntry;
        private Nampula.UI.EditText txtDocEntry;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.StaticText lblDocDate;
        private Nampula.UI.EditTextButton txtCardCode;
        private Nampula.UI.StaticText lblBP;
        private Nampula.UI.Button cmdList;
        private Nampula.UI.Button cmdPrintBOE;
        private Nampula.UI.Button cmdCreateBOE;
        private System.Windows.Forms.Label lblPDocuments;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private Nampula.UI.StaticText staticText21;
        private Nampula.UI.ComboBox cboGrupoPnLcm;
        private DevExpress.XtraEditors.ButtonEdit txtSerial;
        private Nampula.UI.EditTextButton txtCodCompany;
        private Nampula.UI.EditDateTime txtDocDateStartLc;
        private Nampula.UI.EditDateTime txtDocDateEndLc;
        private Nampula.UI.StaticText staticText25;
        private Nampula.UI.StaticText staticText26;
        private Nampula.UI.CheckBox checkBoxVisualizarBoletos;
        private Nampula.UI.CheckBox checkBoxVisualizarBoletosLc;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Checks the print centre permission, then resolves every dependency and fills and formats
        /// the controls. A denied permission is thrown, so the menu shows it and the form does not
        /// open; any other failure is reported on the SAP status bar instead of being thrown, so
        /// the form can still open with some fields left unset.
        /// </summary>
        public FormImpressaoDeDocumento()
        {
            // Must run first, because every fill and format step below works on the controls it
            // creates.
            InitializeComponent();

            // The permission check sits outside the try block, so whatever it throws leaves the
            // constructor instead of reaching the status bar handler.
            _permissao = InjecaoDependenciaInfraUi.Resolve<IPermissao>(this);
            _permissao.TemPermisssao(Seguranca.CentroImpressao, TipoDePermissaoEnum.Completa);

            try
            {
                _empresaLocalLogada = InjecaoDependenciaInfraUi.Resolve<IEmpresaLocalLogada>(this);
                var servicoDeEmpresa = InjecaoDependenciaInfraUi.Resolve<IServicoDeEmpresaLocal>(this);
                _empresasLocals = servicoDeEmpresa.ObterTodas();
                _usuarioConectado = InjecaoDependenciaInfraUi.Resolve<IUsuarioConectado>(this);
                _servicoDeRetornoDeCobranca = InjecaoDependenciaInfraUi.Resolve<IServicoDeRetornoDeCobranca>(this);

                // An empty company list stops the remaining setup; the message reaches the user
                // through the catch below.
                if (!_empresasLocals.Any())
                    throw new Exception("Nenhuma empresa cadastrada no cadastro de empresas");

                var parametroGeral = InjecaoDependenciaInfraUi.Resolve<ITodosOsParametrosGerais>(this).Obter();
                // The property pattern also yields false when no general parameter record is
                // returned.
                _exibirSomenteTituloFilialUsuario = parametroGeral is { ExibirSomenteTituloFilialUsuario: true };

                _detalhesDaEmpresa = InjecaoDependenciaInfraUi.Resolve<IDetalhesDaEmpresa>(this).Obter();
                // Example: flag true, details present but MultiplasFiliaisAtivada false gives
                // false; flag true with details null also gives false, because the null check
                // short-circuits first.
                _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && _detalhesDaEmpresa != null &&
                                                    _detalhesDaEmpresa.MultiplasFiliaisAtivada;

                this._todosOsParametrosDeCobranca = InjecaoDependenciaInfraUi.Resolve<ITodosOsParametroCobranca>(this);
                _informacoesAmbiente = InjecaoDependenciaInfraUi.Resolve<IInformacoesAmbiente>(this);

                _todosOsParametroCobrancaBoleto =
                    InjecaoDependenciaInfraUi.Resolve<ITodosOsParametroCobrancaBoleto>(this);
                _todosOsParametroCobrancaObjeto =
                    InjecaoDependenciaInfraUi.Resolve<ITodosOsParametroCobrancaObjeto>(this);
                _todasAsFormasDepagamento = InjecaoDependenciaInfraUi.Resolve<ITodasAsFormasDePagamento>(this);
                var servicoDeConfiguracoesGerais =
                    InjecaoDependenciaInfraUi.Resolve<IServicoDeConfiguracoesGerais>(this);
                _todosOsEnumeradores = InjecaoDependenciaInfraUi.Resolve<ITodosOsEnumeradores>(this);
                _todasAsFiliais = InjecaoDependenciaInfraUi.Resolve<ITodasAsFiliais>(this);
                _servicoDeDocumentoImpressao = InjecaoDependenciaInfraUi.Resolve<IServicoDeDocumentoImpressao>(this);
                _servicoDeBoletoDeCobranca = InjecaoDependenciaInfraUi.Resolve<IServicoDeBoletoDeCobranca>(this);
                _todosOsModeloDeDocumentoDoSap =
                    InjecaoDependenciaInfraUi.Resolve<ITodosOsModeloDeDocumentoDoSap>(this);
                _todosSboEstado = InjecaoDependenciaInfraUi.Resolve<ITodosOsSboEstado>(this);
                var todoOsSboMunicipio = InjecaoDependenciaInfraUi.Resolve<ITodoOsSboMunicipio>(this);
                var todosOsGrupoParceiro = InjecaoDependenciaInfraUi.Resolve<ITodosOsGrupoParceiro>(this);

                // These lookup lists are loaded before the fill and menu steps below;
                // _todosOsTipoDeEnvio in particular must exist before CriarMenuParaEnvio and
                // CriarMenuParaEnvioLcm enumerate it.
                _listaEstadosSbo = _todosSboEstado.ObterTodosPor();
                _todosOsTipoDeEnvio = _todosOsEnumeradores.ObterTodos<TemplateTipoEnvioEnum>();
                _configuracaoGeral = servicoDeConfiguracoesGerais.Obter();
                _listaMunicipiosSbo = todoOsSboMunicipio.ObterTodosPor();
                _listaGrupoDeParceiros = todosOsGrupoParceiro.ObterTodos();

                // The steps run strictly in this order, and an exception in any of them skips
                // every later one, so the form may open without some grids formatted or some menus
                // built.
                AssinarEventos();
                PreencherFilialUsuario();
                PreencherEmpresaLocalLogada();
                PreencherControles();
                MostrarObjetos();
                CriaMenuImpressao();
                CriaMenuImpressaoLcm();
                CriaMenuExportacao();
                CriaMenuExportacaoLcm();
                PreencherFiltros();
                FormatarListaDeSelecaoDeEmpresa();
                FormatarListaDeSelecaoDeEmpresaLc();
                FormatarListaDeSelecaoParceiro();
                FormatarListaDeSelecaoParceiroLc();
                FormatarGridDocumento();
                FormatarGridLancamento();
                FormatarGridTipoDeObjeto();
                FormatarComboStatus();
                FormatarComboStatusLc();
                FormatarListaDeSelecaoProjeto();
                FormatarListaDeSelecaoProjetoLc();
                PreencherComboModelo();
                PreencherTipoDeObjeto();
                PreencherParametros();
                PreencherFormasDePagamento();
                PreencherComboUf();
                PreencherComboGrupoDeParceiros();
                // Starts both selection summaries at zero documents and a zero total before
                // anything is selected.
                AtualizarLabelDocumentosSelecionados(Ext.To<int>(decimal.Zero), decimal.Zero);
                AtualizarLabelDocumentosSelecionadosLc(Ext.To<int>(decimal.Zero), decimal.Zero);
                CriarMenuRegistrar();
                CriarMenuRegistrarLc();
                CriarMenuParaEnvio();
                CriarMenuParaEnvioLcm();
            }
            catch (Exception ex)
            {
                // Failures are only shown on the SAP status bar, so construction completes and the
                // form can still be displayed.
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message);
            }
        }

        /// <summary>
        /// Subscribes to company code changes on both the documents and journal entry company
        /// fields.
        /// </summary>
        private void AssinarEventos()
        {
            txtCodCompany.EditValueChanged += txtCodCompany_EditValueChanged;
            txtCodCompanyLc.EditValueChanged += txtCodCompanyLc_EditValueChanged;
        }

        /// <summary>
        /// Its only action is to hook the serial field's button to the note selection dialog.
        /// </summary>
        private void PreencherControles()
        {
            txtSerial.ButtonClick += NumeroNotaEditOnButtonClick;
        }

        /// <summary>
        /// Opens the note number picker, seeded with the current list; on OK the picker's list
        /// replaces _numerosNotas, and on cancel the previous selection is kept. Errors are shown
        /// with ShowMessageError instead of propagating out of the event.
        /// </summary>
        private void NumeroNotaEditOnButtonClick(object? sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                var formSelecaoDocumento = new FormSelecaoDocumento(_numerosNotas, "Seleção de Notas");
                if (formSelecaoDocumento.ShowDialog(this) == DialogResult.OK)
                {
                    _numerosNotas = formSelecaoDocumento.NumerosDeDocumento;
                }
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Adds one menu item per send type, in the order the enumerator list returns them; the Tag
        /// keeps the type ID that EnvioMenuLcm_Click reads back.
        /// </summary>
        private void CriarMenuParaEnvioLcm()
        {
            _optionMenuLcm = new ContextMenuStrip();
            foreach (var hm in _todosOsTipoDeEnvio)
            {
                var item = _optionMenuLcm.Items.Add(hm.Description);
                item.Click += EnvioMenuLcm_Click;
                item.Tag = hm.ID;
            }
        }

        /// <summary>
        /// Sends boletos for the journal entries selected in lanView. After the send permission and
        /// company checks, it picks WhatsApp or email from the clicked item's Tag and runs the send
        /// on a BackgroundWorker while a progress form is shown modally. It then reports an error,
        /// a list of per-title failures, or success, and on the success path reloads the entries
        /// while keeping the selection.
        /// </summary>
        private void EnvioMenuLcm_Click(object sender, EventArgs e)
        {
            try
            {
                // Separate send permission, checked before any work starts so a denied user never
                // reaches the worker.
                _permissao.TemPermisssao(Seguranca.CentroImpressaoEnviar, TipoDePermissaoEnum.Completa);

                Cursor = Cursors.WaitCursor;

                Cursor = Cursors.WaitCursor;

                // The result is compared only with 1 below; any other value, including a null when
                // the sender is not a ToolStripItem, selects email.
                var i = (sender as ToolStripItem)?.Tag.To<int?>().GetValueOrDefault();

                if (_empresaLocalSelecionada == null)
                    throw new Exception("Selecione a empresa");

                // Cleared before either send call so the boleto service runs with
                // ChamadoPeloServico set to false for this form's sends.
                _servicoDeBoletoDeCobranca.ChamadoPeloServico = false;

                // Example: an item whose Tag is 1 sends by WhatsApp, and an item whose Tag is 2
                // sends by email.
                var whatsAppEmail = i == 1;
                var worker = new BackgroundWorker();
                var frm = new MeldeVel.UI.Comum.BarrasDeProgesso.FormBarraDeProgresso(worker, 1);
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                // DoWork runs on a worker thread, so its exception cannot reach this handler's
                // catch directly; it is captured here and rethrown after the progress form closes.
                Exception excessao = null;
                var envioDeBoletosExcecao = new List<BoletoExcecao>();

                if (whatsAppEmail)
                {
                    worker.DoWork += (workSender, workEvent) =>
                    {
                        try
                        {
                            // The selection is read inside the worker, when the work starts, not
                            // when the menu item is clicked.
                            var documentoOuOuLancamentoContabil = ObterDocumentoOuLancamentoContabilSelecionados(lanView);

                            // Returns the titles that failed; the WhatsApp path passes the phone
                            // error callback, while the email path passes
                            // SeHouveParceirosComErros.
                            envioDeBoletosExcecao = _servicoDeBoletoDeCobranca.EnviarBoletoPorWhatsApp(
                                _empresaLocalSelecionada,
                                documentoOuOuLancamentoContabil,
                                ObterParametroCobranca(),
                                SeHouveParceirosComErrosTelefone,
                                false,
                                (progresso, mensagem) =>
                                {
                                    // Progress is reported against the number of selected items,
                                    // so the bar's scale matches the selection size.
                                    worker.StepProgress(progresso, documentoOuOuLancamentoContabil.Count, mensagem);
                                });
                        }
                        catch (Exception ex)
                        {
                            excessao = ex;
                        }
                    };
                }
                else
                {
                    worker.DoWork += (workSender, workEvent) =>
                    {
                        try
                        {
                            // Same selection step as the WhatsApp branch; only the send call and
                            // the error callback differ.
                            var documentoOuOuLancamentoContabil = ObterDocumentoOuLancamentoContabilSelecionados(lanView);

                            envioDeBoletosExcecao = _servicoDeBoletoDeCobranca.EnviarBoletoPorEmail(
                                _empresaLocalSelecionada,
                                documentoOuOuLancamentoContabil,
                                ObterParametroCobranca(),
                                SeHouveParceirosComErros,
                                false,
                                (progresso, mensagem) =>
                                {
                                    worker.StepProgress(progresso, documentoOuOuLancamentoContabil.Count, mensagem);
                                });
                        }
                        catch (Exception ex)
                        {
                            excessao = ex;
                        }
                    };
                }

                // The worker starts before ShowDialog, which blocks this handler, so excessao and
                // envioDeBoletosExcecao are read only after the progress form has closed.
                worker.RunWorkerAsync();
                frm.ShowDialog(this);

                // Rethrowing here sends worker errors to the same ShowMessageError path as errors
                // raised on the UI thread.
                if (excessao != null) throw excessao;


                // Per-title failures are listed in FormBoletoExcecao, titled only for WhatsApp;
                // the early return skips the reload and the success message, and the finally block
                // still restores the cursor.
                if (envioDeBoletosExcecao.Any())
                {
                    var titulo = whatsAppEmail ? "Erros ocorridos no envio dos títulos por WhatsApp" : null;
                    var formBoletoExcecao = new FormBoletoExcecao(envioDeBoletosExcecao, titulo);
                    formBoletoExcecao.ShowDialog();

                    return;
                }

                // Reloads the journal entries and reselects the previous rows, so the user can see
                // the updated state of what was just sent.
                PreencherLancamentosEManterSelecionados();

                if (excessao == null)
                    ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
            finally
            {
                // Runs on every exit path, including the early return and caught errors, so the
                // wait cursor is always cleared.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the documents tab send menu from the same send types as the journal entry menu,
        /// but each item is wired to EnvioMenu_Click; the Tag again holds the type ID.
        /// </summary>
        private void CriarMenuParaEnvio()
        {
            _optionMenu = new ContextMenuStrip();
            foreach (var hm in _todosOsTipoDeEnvio)
            {
                var item = _optionMenu.Items.Add(hm.Description);
                item.Click += EnvioMenu_Click;
                item.Tag = hm.ID;
            }
        }
    }
}
