/*
 * A settings form that loads the single payment Parametro through IServicoDeParametro, or starts a
 * blank one, and lets a user with full PagamentoParametros permission edit it. The constructor
 * sets things up in a fixed order: it builds the controls, checks permission, reads enumerator
 * lists, loads the parameter, fills the combos and attaches handlers, then fills the controls.
 * Event handlers write user input back into the shared _parametro. They also keep dependent
 * controls consistent, such as the discount checkbox and the email-sending controls that depend on
 * the chosen send type.
 */
using System.Data;
using System.Text;
using FluentValidation;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using BoFormMode = Nampula.UI.BoFormMode;
using System.Windows.Forms;
namespace MeldeVel.UI.Pagamentos
{
    public partial class ParametrosGeraisForm : Nampula.UI.Form
    {
        /// <summary>
        /// The one Parametro instance the form edits. The reference is readonly, but handlers such
        /// as CmdJson_Click change its properties in place.
        /// </summary>
        readonly MeldeVel.Dominio.Pagamentos.Parametros.Parametro _parametro;
        /// <summary>
        /// Read once in the constructor, before FormatarControles, which uses it to fill
        /// cboTipoDeJurosPadrao.
        /// </summary>
        readonly List<MeldeVel.Dominio.Comum.Enumeradores.BaseParaEnumerador<MeldeVel.Dominio.Pagamentos.Parcelas.ParcelaTipoDeJurosEnum>> _tiposDeJuros;
        readonly List<MeldeVel.Dominio.Comum.Enumeradores.BaseParaEnumerador<MeldeVel.Dominio.Pagamentos.Parametros.ConsiderarValorMoedaDocumentoEnum>> _considerarValorMoedaDocumento;
        /// <summary>
        /// Holds every TipoTransferenciaPadraoEnum entry, but the entry with ID 0 is dropped when
        /// the batch-transfer combo is filled.
        /// </summary>
        readonly List<MeldeVel.Dominio.Comum.Enumeradores.BaseParaEnumerador<MeldeVel.Dominio.Pagamentos.Enums.TipoTransferenciaPadraoEnum>> _considerarTipoPadraoDeTransferenciaEmLote;
        readonly MeldeVel.Dominio.Pagamentos.Comprovante.IServicoComprovanteDePagamento _servicoComprovanteDePagamento;
        readonly MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaLogada _empresaLogada;
        readonly MeldeVel.Dominio.Pagamentos.Parametros.IServicoDeParametro _servicoDeParametro;
        readonly MeldeVel.Dominio.Comum.Enumeradores.ITodosOsEnumeradores _todosOsEnumeradores;
        readonly MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao _permissao;
        readonly MeldeVel.Dominio.Pagamentos.Administracoes.IServicoDePagamento _servicoDePagamento;
        readonly MeldeVel.Dominio.LogsCadastro.IServicoLogCadastro _servicoLogCadastro;
        readonly MeldeVel.Dominio.Templates.ITodasAsTemplateDeString _todasAsTemplateDeString;
        readonly IValidator<MeldeVel.Dominio.Pagamentos.Parametros.Parametro> _validadorDeParametro;
        readonly MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado _usuarioConectado;
        readonly MeldeVel.Dominio.Emails.IMicrosoftOAuth2Servico _microsoftOAuth2Servico;
        /// <summary>
        /// Unlike the injected services, this field is not readonly, so it can be set after
        /// construction.
        /// </summary>
        MeldeVel.UI.Pagamentos.Extensoes.IFormulario<MeldeVel.Dominio.Pagamentos.Parametros.Parametro> _formularioParametrosGerais;

        private Nampula.UI.ComboBoxSimple cbConsiderarValorMoedaDocumento;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.CheckBox chkNaoUtilizarFuncionalidadeBoletosSap;
        private Nampula.UI.CheckBox chkExecutarValidacaoGeracaoPrevisaoPagamento;
        private Nampula.UI.CheckBox chkDefinirContaProvisorioTransferenciaEntreConta;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private DevExpress.XtraTab.XtraTabPage pageCompany;
        private Nampula.UI.CheckBox chkPermitirAlterarDiretorioRemessa;
        private Nampula.UI.CheckBox chkFiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento;
        private Nampula.UI.CheckBox chkDefinirItemDeFormulario;
        private Nampula.UI.CheckBox chkPermitirCnpjCpfTerceiro;
        private Nampula.UI.CheckBox chkLancamentoPrevisaoDataPagamento;
        private Nampula.UI.CheckBox chkPagamentoParcialDescontoPorInstrucao;
        private Nampula.UI.TabControl tabParamentosGerais;
        private DevExpress.XtraTab.XtraTabPage pagConfiguracao;
        private DevExpress.XtraTab.XtraTabPage pagEmail;
        private Nampula.UI.CheckBox chkFiltrarContratosPorProjetoProvisaoPagamento;
        private Nampula.UI.CheckBox chkSugerirDescontoPorInstrucao;
        private Nampula.UI.CheckBox chkUtilizarNomeDaFilial;
        private Nampula.UI.CheckBox chkNaoSugerirPeriodoPagamentoImpostosSemCodDeBarras;
        private Nampula.UI.CheckBox chkConsiderarDescontoCondicaoPagamento;
        private Nampula.UI.CheckBox chkNaoListaDocumentoComBloqueioDePagamento;
        private Nampula.UI.Button cmdLog;
        private Nampula.UI.CheckBox chkSugerirObservacaoDoumentoNaPrevisao;
        private Nampula.UI.TabControl tabControl1;
        private DevExpress.XtraTab.XtraTabPage pagCredenciais;
        private Nampula.UI.Button cmdEnviarEmailTeste;
        private Nampula.UI.StaticText staticCco;
        private Nampula.UI.EditText txtCco;
        private Nampula.UI.EditText txtEmailTeste;
        private Nampula.UI.StaticText staticEmailTest;
        private Nampula.UI.CheckBox chkEnviarConprovanteFornecedor;
        private Nampula.UI.CheckBox chkEnviarComprovanteContatosFornecedor;
        private DevExpress.XtraTab.XtraTabPage pagMensagemCustomizada;
        private Nampula.UI.EditMemo txtEmailMensagemCustomizadaTemplate;
        private Nampula.UI.EditMemo txtEmailAssuntoCustomizadoTemplate;
        private Nampula.UI.Button cmdsubjectEmailTest;
        private Nampula.UI.StaticText staticText9;
        private Nampula.UI.StaticText staticText10;
        private Nampula.UI.Button btListaCampos;
        private Nampula.UI.CheckBox chkNaoGerarPagamentoParaFornecedorComCredito;
        private Nampula.UI.CheckBox chkConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto;
        private Nampula.UI.CheckBox chkNaoPermitirAlterarMultasJuros;
        private Nampula.UI.ComboBoxSimple cboTipoDeJurosPadrao;
        private Nampula.UI.StaticText staticText16;
        private Nampula.UI.CheckBox chkUsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao;
        private Nampula.UI.CheckBox chkPermitirInformarContaPagamentoDocumento;
        private Nampula.UI.CheckBox chkPermitirInformarPagamentoTerceiroDocumento;
        private DevExpress.XtraTab.XtraTabPage pagParametroProvisionamento;
        private Nampula.UI.CheckBox chkPagarDataVencimentoParcela;
        private Nampula.UI.CheckBox chkPagarContratoPadraoFilial;
        private Nampula.UI.CheckBox chkNaoSugerirComoPadraoAgruparParcelas;
        private Nampula.UI.Button btnHistoricoBaixaManual;
        private Nampula.UI.CheckBox chkHistoricoBaixaManual;
        private Nampula.UI.ComboBoxSimple comboMeioPagamentoPadraoTransferenciaLote;
        private Nampula.UI.StaticText staticText2;
        private Nampula.UI.CheckBox chkIntrucaoJurosEMultaPadrao;
        private Nampula.UI.GroupBox gbSmtpNativo;
        private Nampula.UI.StaticText staticUserPass;
        private Nampula.UI.EditText txtEmailSenha;
        private Nampula.UI.EditText txtSMTPPorta;
        private Nampula.UI.StaticText staticSMTPServer;
        private Nampula.UI.EditText txtSMTPServidor;
        private Nampula.UI.EditText txtEnderecoEmail;
        private Nampula.UI.StaticText staticUser;
        private Nampula.UI.EditText txtEmailUsuario;
        private Nampula.UI.CheckBox chkHabilitarTLS;
        private Nampula.UI.StaticText staticEmailAddress;
        private Nampula.UI.StaticText staticSMPTPort;
        private Nampula.UI.Button button4;
        private Nampula.UI.Button button5;
        private Nampula.UI.GroupBox gbEmailAuth2;
        private Nampula.UI.EditMemo comunicacaoJsonMm;
        private Nampula.UI.StaticText lblComunicacaoJson;
        private Nampula.UI.StaticText lblComunicacao3;
        private Nampula.UI.EditText Comunicacao3Ed;
        private Nampula.UI.Button cmdJson;
        private Nampula.UI.StaticText lblComunicacao1;
        private Nampula.UI.EditText Comunicacao1Ed;
        private Nampula.UI.StaticText lblComunicacao2;
        private Nampula.UI.EditText Comunicacao2Ed;
        private Nampula.UI.Button button1;
        private Nampula.UI.Button button2;
        private Nampula.UI.ComboBox cboTipoEnvioEmail;
        private Nampula.UI.StaticText staticText14;
        private DevExpress.XtraEditors.XtraOpenFileDialog dlgFileJson;
        private Nampula.UI.Button cmdRemoverIndicesPagamento;
        private Nampula.UI.Button cmdAutenticarMicrosoft;
        private Nampula.UI.EditText DiasAntecedenciaEd;
        private Nampula.UI.CheckBox chkGerarPagamento;
        private Nampula.UI.StaticText staticText4;
        private Nampula.UI.EditText QntMaximaGeracaoPagEd;
        private Nampula.UI.StaticText staticText5;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The steps depend on their order. Controls must exist before form modes change, and
        /// _parametro must be set before FormatarControles reads it. Handlers attached at the end
        /// do not fire for values set while the controls are being filled.
        /// </summary>
        public ParametrosGeraisForm(
            MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao permissao,
            MeldeVel.Dominio.Pagamentos.Comprovante.IServicoComprovanteDePagamento servicoComprovanteDePagamento,
            MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaLogada empresaLogada,
            MeldeVel.Dominio.Pagamentos.Parametros.IServicoDeParametro servicoDeParametro,
            MeldeVel.Dominio.Comum.Enumeradores.ITodosOsEnumeradores todosOsEnumeradores,
            MeldeVel.Dominio.Pagamentos.Administracoes.IServicoDePagamento servicoDePagamento,
            MeldeVel.Dominio.DetalhesDaEmpresas.IDetalhesDaEmpresa detalhesDaEmpresa,
            MeldeVel.Dominio.LogsCadastro.IServicoLogCadastro servicoLogCadastro,
            MeldeVel.Dominio.Templates.ITodasAsTemplateDeString todasAsTemplateDeString,
            IValidator<MeldeVel.Dominio.Pagamentos.Parametros.Parametro> validadorDeParametro,
            MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado usuarioConectado,
            MeldeVel.Dominio.Emails.IMicrosoftOAuth2Servico microsoftOAuth2Servico)
        {
            // Creates the designer controls first; cmdOk, the combos and the checkboxes are all
            // used later in this constructor.
            InitializeComponent();

            _permissao = permissao;
            // The boolean result is not read, so geraExcessao: true is what lets this check stop
            // construction when full permission is missing.
            _permissao.TemPermisssao(
                MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.PagamentoParametros,
                MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.Completa,
                geraExcessao: true);

            _servicoComprovanteDePagamento = servicoComprovanteDePagamento;
            _empresaLogada = empresaLogada;
            _servicoDeParametro = servicoDeParametro;
            _todosOsEnumeradores = todosOsEnumeradores;
            // The three enumerator lists are loaded here, before FormatarControles, because the
            // Criar* methods build their combos from these fields.
            _tiposDeJuros = todosOsEnumeradores.ObterTodos<MeldeVel.Dominio.Pagamentos.Parcelas.ParcelaTipoDeJurosEnum>();
            _considerarValorMoedaDocumento = todosOsEnumeradores.ObterTodos<MeldeVel.Dominio.Pagamentos.Parametros.ConsiderarValorMoedaDocumentoEnum>();
            _considerarTipoPadraoDeTransferenciaEmLote = todosOsEnumeradores.ObterTodos<MeldeVel.Dominio.Pagamentos.Enums.TipoTransferenciaPadraoEnum>();
            _servicoDePagamento = servicoDePagamento;
            _servicoLogCadastro = servicoLogCadastro;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _validadorDeParametro = validadorDeParametro;
            _usuarioConectado = usuarioConectado;
            // On first use no parameter may be stored. A blank Parametro is then created and cmdOk
            // is put in add mode, so the form works on a new record instead of failing on null.
            var parametro = _servicoDeParametro.Obter();
            if (parametro == null)
            {
                parametro = new MeldeVel.Dominio.Pagamentos.Parametros.Parametro();
                UpdateFormMode(cmdOk, BoFormMode.fm_ADD_MODE);
            }
            // Must be assigned before FormatarControles, because
            // CriarEscolhaConsiderarValorMoedaDocumento reads NaoUtilizarFuncionalidadeBoletosSap
            // from it.
            _parametro = parametro;
            detalhesDaEmpresa.Obter();

            // Fills the combos and attaches their handlers before FormatarParametro and
            // FillControls run, so the combo entries exist when the controls are filled.
            FormatarControles();
            FormatarParametro();
            FillControls();

            // Only find mode is tested here, so a form switched to add mode above stays in add
            // mode. A form still in find mode after loading becomes OK mode.
            if (this.FormMode == BoFormMode.fm_FIND_MODE)
                this.UpdateFormMode(this.cmdOk, BoFormMode.fm_OK_MODE);

            // These handlers are attached after FillControls. Any CheckedChanged or Click raised
            // while the stored values are loaded therefore does not reach them.
            cmdLog.Click += new EventHandler(cmdLog_Click);

            chkNaoUtilizarFuncionalidadeBoletosSap.CheckedChanged += new EventHandler(chkNaoUtilizarFuncionalidadeBoletosSap_CheckedChanged);
            DefinirVisibilidadeRemoverIndicesPagamento(false);

            // Assigned last; nothing earlier in the constructor uses this service.
            _microsoftOAuth2Servico = microsoftOAuth2Servico;
        }

        /// <summary>
        /// Meant to run once. A second call would clear and refill the combos without harm, but the
        /// += lines would attach both checkbox handlers again, so every change would run them
        /// twice.
        /// </summary>
        private void FormatarControles()
        {
            CriarEscolhaTipoDeJurosPadrao();
            CriarEscolhaConsiderarValorMoedaDocumento();
            CriarEscolhaConsiderarTipoPadraoDeTransferenciaEmLote();
            chkDefinirItemDeFormulario.CheckedChanged += new EventHandler(this.chkDefinirItemDeFormulario_CheckedChanged);
            chkHistoricoBaixaManual.CheckedChanged += new EventHandler(this.chkHistoricoBaixaManual_CheckedChanged);
        }

        private void CriarEscolhaTipoDeJurosPadrao()
        {
            // Clears the combo first so that refilling does not duplicate entries. Each item uses
            // the enumerator ID converted to int as its key and Description as its text.
            cboTipoDeJurosPadrao.Properties.Items.Clear();
            cboTipoDeJurosPadrao.PreencherComboCom(
                colecao: _tiposDeJuros,
                chave: c => c.ID.To<int>(),
                descricao: c => c.Description);
        }

        private void CriarEscolhaConsiderarValorMoedaDocumento()
        {
            cbConsiderarValorMoedaDocumento.Properties.Items.Clear();
            cbConsiderarValorMoedaDocumento.PreencherComboCom(
                colecao: _considerarValorMoedaDocumento,
                chave: c => c.ID.To<int>(),
                descricao: c => c.Description);
            // Starts enabled only when the loaded parameter has
            // NaoUtilizarFuncionalidadeBoletosSap set. This reflects the value at construction
            // time, not later checkbox changes.
            cbConsiderarValorMoedaDocumento.Enabled = _parametro.NaoUtilizarFuncionalidadeBoletosSap;
        }

        private void CriarEscolhaConsiderarTipoPadraoDeTransferenciaEmLote()
        {
            // Drops the entry whose ID is 0. For example, entries with IDs 0, 1 and 2 leave only 1
            // and 2 in the combo.
            var considerarTipoPadraoDeTransferenciaEmLote = _considerarTipoPadraoDeTransferenciaEmLote
                .Where(c => (int)c.ID != 0)
                .ToList();
            comboMeioPagamentoPadraoTransferenciaLote.Properties.Items.Clear();
            comboMeioPagamentoPadraoTransferenciaLote.PreencherComboCom(
                colecao: considerarTipoPadraoDeTransferenciaEmLote,
                chave: c => c.ID.To<int>(),
                descricao: c => c.Description);
        }

        /// <summary>
        /// Both checkboxes share one handler because the enabled state of
        /// chkConsiderarDescontoCondicaoPagamento depends on both of them together.
        /// </summary>
        private void AssinarEventos()
        {
            chkLancamentoPrevisaoDataPagamento.CheckedChanged += ChkLancamentoPrevisaoDataPagamento_CheckedChanged;
            chkNaoSugerirComoPadraoAgruparParcelas.CheckedChanged += ChkLancamentoPrevisaoDataPagamento_CheckedChanged;
            cboTipoEnvioEmail.SelectedValueChanged += CboTipoEnvioEmail_SelectedValueChanged;
            cmdJson.Click += CmdJson_Click;
        }

        /// <summary>
        /// Fills cboTipoEnvioEmail through ValidValues with int keys and descriptions. Both
        /// ValidValues and Properties.Items are cleared first so no stale items remain.
        /// </summary>
        private void PreencherCombos()
        {
            var tipoEnvioEmail = _todosOsEnumeradores.ObterTodos<MeldeVel.Dominio.Emails.TipoEnvioEmailEnum>();
            cboTipoEnvioEmail.ValidValues.Clear();
            cboTipoEnvioEmail.Properties.Items.Clear();
            foreach (var estado in tipoEnvioEmail)
            {
                cboTipoEnvioEmail.ValidValues.Add(estado.ID.To<int>(), estado.Description);
            }
            // Selects the stored send type only after the values are added; selecting earlier
            // would find no matching entry.
            cboTipoEnvioEmail.Select(_parametro.EmailTipoEnvio);
        }

        /// <summary>
        /// Loads an OAuth2 JSON file chosen by the user into the parameter. Cancelling the dialog
        /// changes nothing. A read error goes to ShowMessageError before any assignment, so the
        /// parameter stays unchanged.
        /// </summary>
        private void CmdJson_Click(object sender, EventArgs e)
        {
            try
            {
                if (dlgFileJson.ShowDialog() != DialogResult.OK)
                    return;

                // Reads the whole file into memory; the raw bytes and the decoded text are both
                // kept.
                byte[] file = File.ReadAllBytes(dlgFileJson.FileName);
                // Encoding.UTF8.GetString replaces invalid byte sequences instead of throwing and
                // keeps a leading BOM as a character. The stored text can therefore differ from
                // the bytes in EmailAuth2Json.
                _parametro.EmailAuth2JsonTxt = Encoding.UTF8.GetString(file);
                _parametro.EmailAuth2Json = file;
                comunicacaoJsonMm.Text = _parametro.EmailAuth2JsonTxt;
                // Only reached after the file was read and both parameter fields were set.
                AlterarFormularioParaAtualizacao(sender, e);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Ignores senders that are not a Nampula.UI.ComboBox. With no selection, the boxed 0m
        /// becomes 0 through To&lt;int&gt;, so the enum value numbered 0 is passed on to
        /// MostrarEnconderControlesEnvioEmail.
        /// </summary>
        private void CboTipoEnvioEmail_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not Nampula.UI.ComboBox selecionado)
                    return;

                var tipoEnvioEmail = (MeldeVel.Dominio.Emails.TipoEnvioEmailEnum)(selecionado.Selected?.Value ?? (object)0m).To<int>();

                MostrarEnconderControlesEnvioEmail(tipoEnvioEmail);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Example: with the forecast-date box checked and the grouping box unchecked, the discount
        /// box is both disabled and cleared. It is cleared so that it can never stay checked while
        /// disabled.
        /// </summary>
        private void ChkLancamentoPrevisaoDataPagamento_CheckedChanged(object sender, EventArgs e)
        {
            chkConsiderarDescontoCondicaoPagamento.Enabled = chkLancamentoPrevisaoDataPagamento.Checked && chkNaoSugerirComoPadraoAgruparParcelas.Checked;
            if (!chkLancamentoPrevisaoDataPagamento.Checked || !chkNaoSugerirComoPadraoAgruparParcelas.Checked) chkConsiderarDescontoCondicaoPagamento.Checked = false;
        }
    }
}
