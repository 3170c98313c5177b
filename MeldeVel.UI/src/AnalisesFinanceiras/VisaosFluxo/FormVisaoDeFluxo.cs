/*
 * Sets up a form for viewing, adding or editing a VisaoFluxo record. The constructor stores the
 * injected services and selection-list sources, loads the company details and boleto situations
 * once, and checks the AnaliseFinanceiraVisao permission. Outside add mode it reloads the record
 * through the service by Id, then calls FormatarControles and PreencherControles in that order.
 * FormatarControles builds the enum lists and combos and maps record properties to controls. It
 * registers change tracking, wires the filter checkboxes and grid buttons to their handlers, hides
 * the branch filter when the company does not have multiple branches enabled, and formats the
 * grids last.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;

public partial class FormVisaoDeFluxo : Form
{
    /// <summary>
    /// Holds the record the form shows; in every mode other than add it is replaced by the instance
    /// returned from ObterPor, so the constructor argument is only used for its Id there.
    /// </summary>
    private VisaoFluxo? _visaoFluxo;

    /// <summary>
    /// Used in the constructor to reload the record by Id before the controls are filled.
    /// </summary>
    private readonly IServicoDeVisaoFluxo _servicoDeVisaoFluxo;
    /// <summary>
    /// Selection-list sources injected through the constructor; each is stored unchanged and kept
    /// for the lifetime of the form.
    /// </summary>
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoContaContabil;
    private readonly ITodasListaDeSelecao<SboProjeto> _listaDeSelecaoContaProjeto;
    private readonly ITodasListaDeSelecao<SboItensDeFormulario> _listaDeSelecaoItemDeFluxo;
    private readonly ITodasListaDeSelecao<CategoriaFinanceira> _listaDeSelecaoCategoriaFinanceira;
    private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
    private readonly ITodasListaDeSelecao<UsuarioSbo> _listaDeSelecaoUsuarioSap;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodosOsVisaoFluxoTipoDeDocumento _todosOsVisaoFluxoTipoDeDocumento;

    /// <summary>
    /// Built by the fluent DefinirControlesPara chain in FormatarControles; it stays null until
    /// then, so anything using it must run after that call.
    /// </summary>
    private IFormulario<VisaoFluxo>? _formularioVisaoFluxo;

    /// <summary>
    /// Enum-backed lists declared without an initializer, so each stays null until something
    /// assigns it.
    /// </summary>
    private List<BaseParaEnumerador<TipoAnaliseFluxoFinanceiroEnum>> _tiposAnaliseFluxo;
    private List<BaseParaEnumerador<TipoIntervaloFluxoFinanceiroEnum>> _tiposIntervaloFluxoFinanceiro;

    private List<BaseParaEnumerador<TipoFluxoFinanceiroEnum>> _tiposFluxoFinanceiro;

    private List<BaseParaEnumerador<TipoMovimentoFluxoFinanceiroEnum>> _tiposDocumentoFluxoFinanceiro;

    private List<BaseParaEnumerador<ConsiderarContaCaixaFluxoFinanceiroEnum>> _considerarContasCaixaFluxoFinanceiro;

    private List<BaseParaEnumerador<TipoAgrupamentoFluxoFinanceiroEnum>> _tiposAgrupamentoFluxoFinanceiro;

    private List<BaseParaEnumerador<StatusDeBoletoEnum>> _statusDosBoletos;

    /// <summary>
    /// Loaded once in the constructor from ObterTodos; the field is readonly, so the list reference
    /// never changes afterwards.
    /// </summary>
    private readonly List<BoletoDeCobrancaSituacao> _situacaoBoleto;

    private readonly IPermissao _permissao;

    /// <summary>
    /// Fetched once in the constructor with Obter(null); its MultiplasFiliaisAtivada flag decides
    /// whether the branch filter checkbox and tab are shown.
    /// </summary>
    private readonly DetalheDaEmpresa _detalheDaEmpresa;

    /// <summary>
    /// Designer-created controls, assigned by InitializeComponent; the constructor calls it before
    /// anything else reads them.
    /// </summary>
    private Button cmdCancel;
    private XtraTabPage pageCompany;
    private GroupBox gbParamApi;
    private EditText descricaoEd;
    private StaticText staticText1;
    private EditText codigoEd;
    private StaticText staticText2;
    private CheckBox chkInativo;
    private Button cmdOK;
    private StaticText lbTipoAnalise;
    private ComboBox cbTipoAnalise;
    private StaticText staticText3;
    private ComboBox cbTipoIntervalo;
    private StaticText lbDataFinal;
    private StaticText lbDataInicio;
    private StaticText staticText4;
    private ComboBox cbTipoFluxo;
    private StaticText staticText5;
    private ComboBox cbTipoMovimento;
    private StaticText staticText6;
    private ComboBox cbConsiderarContaCaixa;
    private CheckBox chkEnviarComprovanteContatosFornecedor;
    private CheckBox chkEnviarConprovanteFornecedor;
    private StaticText staticEmailTest;
    private StaticText staticSMPTPort;
    private StaticText staticEmailAddress;
    private CheckBox chkHabilitarTLS;
    private EditText txtEmailTeste;
    private EditText txtEmailUsuario;
    private StaticText staticUser;
    private EditText txtCco;
    private StaticText staticCco;
    private EditText txtEnderecoEmail;
    private EditText txtSMTPServidor;
    private StaticText staticSMTPServer;
    private EditText txtSMTPPorta;
    private EditText txtEmailSenha;
    private StaticText staticUserPass;
    private Button cmdEnviarEmailTeste;
    private XtraTabPage pagEmail;
    private CheckBox chkPermitirCnpjCpfTerceiro;
    private CheckBox chkFiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento;
    private CheckBox chkFiltrarContratosPorProjetoProvisaoPagamento;
    private CheckBox chkSugerirDescontoPorInstrucao;
    private CheckBox chkUtilizarNomeDaFilial;
    private CheckBox chkNaoSugerirPeriodoPagamentoImpostosSemCodDeBarras;
    private CheckBox chkConsiderarDescontoCondicaoPagamento;
    private CheckBox chkNaoListaDocumentoComBloqueioDePagamento;
    private CheckBox chkSugerirObservacaoDoumentoNaPrevisao;
    private CheckBox chkLancamentoPrevisaoDataPagamento;
    private CheckBox chkPermitirAlterarDiretorioRemessa;
    private CheckBox chkPagamentoParcialDescontoPorInstrucao;
    private CheckBox chkDefinirItemDeFormulario;
    private CheckBox chkNaoSugerirComoPadraoAgruparParcelas;
    private XtraTabPage pagConfiguracao;
    private TabControl tabParamentosGerais;
    private XtraTabPage tabGeral;
    private CheckBox chkFiltrarFilial;
    private CheckBox chkFiltrarContaCaixa;
    private CheckBox chkRestringirUsuario;
    private CheckBox chkFiltrarItemFluxo;
    private CheckBox chkFiltrarStatusBoleto;
    private CheckBox chkFiltrarSituacaoBoleto;
    private CheckBox chkFiltarProjeto;
    private CheckBox chkFiltrarPorCategoria;
    private CheckBox chkAgruparFluxoPor;
    private XtraTabPage tabUsuario;
    private XtraTabPage tabAgrupamento;
    private XtraTabPage tabFilial;
    private XtraTabPage tabCategorias;
    private XtraTabPage tabItemFluxo;
    private XtraTabPage tabStatusBoleto;
    private XtraTabPage tabSituacaoBoleto;
    private XtraTabPage tabProjetos;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private Button cmdRemoverUsuario;
    private GridView viewUsuario;
    private DataGrid grdUsuario;
    private GridView viewFilial;
    private DataGrid grdFilial;
    private Button cmdRemoverFil;
    private GroupBox groupBox3;
    private GridView viewAgrupamento;
    private DataGrid grdAgrupamento;
    private Button cmdRemoverAgrup;
    private GridView viewContaCaixa;
    private DataGrid grdContaCaixa;
    private Button cmdRemoverContaCaixa;
    private GroupBox groupBox4;
    private GridView viewStatusBoleto;
    private DataGrid grdStatusBoleto;
    private Button cmdRemoverStatusBoleto;
    private GroupBox groupBox7;
    private GridView viewItemFluxo;
    private DataGrid grdItemFluxo;
    private Button cmdRemoverItemFluxo;
    private GroupBox groupBox6;
    private GridView viewCategoria;
    private DataGrid grdCategoria;
    private Button cmdRemoverCategoria;
    private GroupBox groupBox5;
    private XtraTabPage tabContaCaixa;
    private GridView viewSituacaoBoleto;
    private DataGrid grdSituacaoBoleto;
    private GroupBox groupBox8;
    private GridView viewProjeto;
    private DataGrid grdProjeto;
    private Button cmdRemoverProjeto;
    private GroupBox groupBox9;
    private EditDateTime dataInicioEd;
    private EditDateTime dataFinalEd;
    private Button cmdRemoverSitBol;
    private Button cmdOrdemParaBaixo;
    private Button cmdOrdemParaCima;
    private CheckBox chkSuprimirNivelConta;
    private CheckBox chkFiltrarPorContasParaDesconsiderar;
    private XtraTabPage tabContasParaDesconsiderar;
    private GroupBox groupBox10;
    private Button cmdRemoverContasDesconsiderar;
    private DataGrid gridContasParaDesconsiderar;
    private GridView viewContasParaDesconsiderar;
    private CheckBox chkFiltraPorTipoDocumento;
    private XtraTabPage tabTipoDocumentos;
    private GroupBox groupBox11;
    private Button cmdNovoTipoDocumento;
    private Button cmdRemoverTipoDocumento;
    private DataGrid gridTipoDocumento;
    private GridView viewTipoDocumento;
    /// <summary>
    /// Container for designer components; null until InitializeComponent assigns it.
    /// </summary>
    private IContainer? components = null;

    /// <summary>
    /// visaoFluxo is optional and pMode defaults to view mode, so a caller that passes neither
    /// opens the form in view mode with a reload for Id 0.
    /// </summary>
    public FormVisaoDeFluxo(IPermissao permissao,
        IServicoDeVisaoFluxo servicoDeVisaoFluxo,
        IDetalhesDaEmpresa detalhesDaEmpresa,
        ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoContaContabil,
        ITodasListaDeSelecao<SboProjeto> listaDeSelecaoContaProjeto,
        ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
        ITodasListaDeSelecao<SboItensDeFormulario> listaDeSelecaoItemDeFluxo,
        ITodasListaDeSelecao<CategoriaFinanceira> listaDeSelecaoCategoriaFinanceira,
        ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
        ITodasListaDeSelecao<UsuarioSbo> listaDeSelecaoUsuarioSap,
        ITodosOsEnumeradores todosOsEnumeradores,
        ITodosOsVisaoFluxoTipoDeDocumento todosOsVisaoFluxoTipoDeDocumento,
        VisaoFluxo? visaoFluxo = null,
        BoFormMode pMode = BoFormMode.fm_VIEW_MODE)
    {
        // Must run first, since FormatarControles, PreencherControles and the mode updates all
        // touch controls that only exist after this call.
        InitializeComponent();

        _visaoFluxo = visaoFluxo;
        _servicoDeVisaoFluxo = servicoDeVisaoFluxo;
        _listaDeSelecaoContaContabil = listaDeSelecaoContaContabil;
        _listaDeSelecaoContaProjeto = listaDeSelecaoContaProjeto;
        _listaDeSelecaoItemDeFluxo = listaDeSelecaoItemDeFluxo;
        _listaDeSelecaoCategoriaFinanceira = listaDeSelecaoCategoriaFinanceira;
        _listaDeSelecaoFilial = listaDeSelecaoFilial;
        _listaDeSelecaoUsuarioSap = listaDeSelecaoUsuarioSap;
        _todosOsEnumeradores = todosOsEnumeradores;
        _todosOsVisaoFluxoTipoDeDocumento = todosOsVisaoFluxoTipoDeDocumento;
        // The company details are read here rather than on demand, so FormatarControles can test
        // the multi-branch flag without another lookup.
        _detalheDaEmpresa = detalhesDaEmpresa.Obter(null);
        _situacaoBoleto = todasAsBoletoDeCobrancaSituacao.ObterTodos();

        _permissao = permissao;
        // Runs before any record is loaded or any control is filled, so the permission check
        // happens ahead of all data access in this constructor.
        _permissao.TemPermisssao(Seguranca.AnaliseFinanceiraVisao, TipoDePermissaoEnum.Completa, true);

        // FormMode is set before the add-mode test below, which reads FormMode rather than pMode.
        FormMode = pMode;

        // Any mode other than add reloads by Id; with no record passed, the null-conditional falls
        // back to 0, so view mode with no argument calls ObterPor(0, true).
        if (pMode != BoFormMode.fm_ADD_MODE)
            _visaoFluxo = _servicoDeVisaoFluxo.ObterPor(_visaoFluxo?.Id ?? 0, true);

        // Only add mode relabels the OK button and switches it to insertion before the controls
        // are formatted and filled.
        if (FormMode == BoFormMode.fm_ADD_MODE)
        {
            MudarFormularioParaInclusao();
        }

        // Formatting comes before filling because it creates the property-to-control mapping and
        // the combo contents that the filled values depend on.
        FormatarControles();

        PreencherControles();

        // Done last, after PreencherControles, so an existing record starts in OK mode once its
        // controls hold the loaded values.
        if (pMode != BoFormMode.fm_ADD_MODE)
            AtualizarFormModeParaOk();
    }

    /// <summary>
    /// Switches the form and the OK button to OK mode; the constructor calls it only outside add
    /// mode.
    /// </summary>
    private void AtualizarFormModeParaOk()
    {
        UpdateFormMode(cmdOK, BoFormMode.fm_OK_MODE);
    }

    /// <summary>
    /// Relabels the OK button to "Inserir" and puts the form in add mode; the constructor calls it
    /// only when the form opens in add mode.
    /// </summary>
    private void MudarFormularioParaInclusao()
    {
        cmdOK.Text = "Inserir";
        UpdateFormMode(cmdOK, BoFormMode.fm_ADD_MODE);
    }

    /// <summary>
    /// Called once from the constructor; enum lists and combos are prepared first so the mapped
    /// combo controls already have their items when the mapping is built.
    /// </summary>
    private void FormatarControles()
    {
        // Runs before PreencherCombosNecessarios, since the combos are filled after the enum lists
        // are loaded.
        CarregarListasDeEnums();

        PreencherCombosNecessarios();

        // Each Para call pairs one VisaoFluxo property with the control that edits it; a property
        // without a Para entry here is not tied to any control by this chain.
        _formularioVisaoFluxo = this.DefinirControlesPara<VisaoFluxo>()
            .Para(c => c.Id, codigoEd)
            .Para(c => c.Inativo, chkInativo)
            .Para(c => c.Descricao, descricaoEd)
            .Para(c => c.TipoAnalise, cbTipoAnalise)
            .Para(c => c.TipoIntervalo, cbTipoIntervalo)
            .Para(c => c.PeriodoInicio, dataInicioEd)
            .Para(c => c.PeriodoFinal, dataFinalEd)
            .Para(c => c.TipoFluxo, cbTipoFluxo)
            .Para(c => c.TipoMovimentoFluxo, cbTipoMovimento)
            .Para(c => c.ConsideraContaCaixa, cbConsiderarContaCaixa)
            .Para(c => c.RestringirUsuario, chkRestringirUsuario)
            .Para(c => c.AgrupaFluxoPor, chkAgruparFluxoPor)
            .Para(c => c.FiltraFilial, chkFiltrarFilial)
            .Para(c => c.FiltrarPorContaCaixa, chkFiltrarContaCaixa)
            .Para(c => c.FiltrarPorCategoriaFinanceira, chkFiltrarPorCategoria)
            .Para(c => c.FiltrarPorItensFluxoDeCaixa, chkFiltrarItemFluxo)
            .Para(c => c.FiltrarPorStatusDoBoleto, chkFiltrarStatusBoleto)
            .Para(c => c.FiltrarPorSituacaoBoleto, chkFiltrarSituacaoBoleto)
            .Para(c => c.FiltrarPorProjeto, chkFiltarProjeto)
            .Para(c => c.FiltrarPorContasParaDesconsiderar, chkFiltrarPorContasParaDesconsiderar)
            .Para(c => c.SuprimirNivelConta, chkSuprimirNivelConta)
            .Para(c => c.FiltrarPorTipoDeDocumento, chkFiltraPorTipoDocumento);

        // Registers AlterarFormularioParaAtualizacao to run when a mapped control changes, so
        // edits move the form out of its current mode.
        _formularioVisaoFluxo.AdicionarControleDeAlteracao(AlterarFormularioParaAtualizacao);

        // Handlers are attached only after the mapping exists, so each filter checkbox is wired to
        // its own handler.
        chkRestringirUsuario.CheckStateChanged += ChkRestringirUsuarioOnCheckStateChanged;
        chkAgruparFluxoPor.CheckStateChanged += ChkAgruparFluxoPorOnCheckStateChanged;
        chkFiltrarFilial.CheckStateChanged += ChkFiltrarFilialOnCheckStateChanged;
        chkFiltrarContaCaixa.CheckStateChanged += ChkFiltrarContaCaixaOnCheckStateChanged;
        chkFiltrarPorCategoria.CheckStateChanged += ChkFiltrarPorCategoriaOnCheckStateChanged;
        chkFiltrarItemFluxo.CheckStateChanged += ChkFiltrarItemFluxoOnCheckStateChanged;
        chkFiltrarStatusBoleto.CheckStateChanged += ChkFiltrarStatusBoletoOnCheckStateChanged;
        chkFiltrarSituacaoBoleto.CheckStateChanged += ChkFiltrarSituacaoBoletoOnCheckStateChanged;
        // This checkbox uses CheckedChanged, while the other filter checkboxes use
        // CheckStateChanged; the ! only suppresses the nullability warning on the method group.
        chkFiltrarPorContasParaDesconsiderar.CheckedChanged +=
            ChkFiltrarPorContasParaDesconsiderar_CheckedChanged!;
        chkFiltarProjeto.CheckStateChanged += ChkFiltarProjetoOnCheckStateChanged;
        // The flow-type combo is the only combo here with a selection handler.
        cbTipoFluxo.SelectedValueChanged += CbTipoFluxoOnSelectedValueChanged;
        chkFiltraPorTipoDocumento.CheckStateChanged += ChkFiltraPorTipoDocumento_CheckStateChanged!;
        // Each remove button is wired to its own handler, one per grid: users, grouping, branch,
        // cash account, category, flow item, boleto status, boleto situation, project, accounts to
        // disregard and document type.
        cmdRemoverUsuario.Click += CmdRemoverUsuarioOnClick;
        cmdRemoverAgrup.Click += CmdRemoverAgrupOnClick;
        cmdRemoverFil.Click += CmdRemoverFilOnClick;
        cmdRemoverContaCaixa.Click += CmdRemoverContaCaixaOnClick;
        cmdRemoverCategoria.Click += CmdRemoverCategoriaOnClick;
        cmdRemoverItemFluxo.Click += CmdRemoverItemFluxoOnClick;
        cmdRemoverStatusBoleto.Click += CmdRemoverStatusBoletoOnClick;
        cmdRemoverSitBol.Click += CmdRemoverSitBolOnClick;
        cmdRemoverProjeto.Click += CmdRemoverProjetoOnClick;
        // The up and down buttons are wired here, after the remove buttons, before the
        // multi-branch check.
        cmdOrdemParaCima.Click += CmdOrdemParaCimaOnClick;
        cmdOrdemParaBaixo.Click += CmdOrdemParaBaixoOnClick;
        cmdRemoverContasDesconsiderar.Click += CmdRemoverContasParaDesconsiderar_Click;
        cmdRemoverTipoDocumento.Click += CmdRemoverTipoDocumento_Click;

        // When the company does not have multiple branches enabled, both the branch filter
        // checkbox and the branch tab are hidden, so the user cannot see the branch filter.
        if (!_detalheDaEmpresa.MultiplasFiliaisAtivada)
        {
            chkFiltrarFilial.Visible = false;

            ExibirEsconderAba(tabFilial, false);
        }

        // Grids are formatted last, after the handlers are attached and the branch tab visibility
        // is decided.
        FormatarGrids();
    }
}
