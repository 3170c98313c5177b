/*
 * Provides the editing form for a card contract held in `_contratoSelecionado`. The constructor
 * stores its collaborators and decides whether branches are limited to the connected user's own.
 * It then runs `PreencherFilialUsuario`, `UpdateFormMode`, `FormatControls`,
 * `SetEventChangeValueBindsCntrols`-style setup (`SetEventChangeValueBindsControls`) and
 * `FillControls` in that order, and only afterwards attaches the event handlers. Nine linked
 * buttons open the ledger account typed in their paired code field. The branches button edits the
 * contract's branch list and, outside add mode, moves the form to update mode. The
 * consolidated-reconciliation checkbox shows or hides that button, and the receipt checkbox
 * toggles the card and payment-method controls.
 */
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Properties;
using log4net;
using Nampula.Framework;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CheckBox = Nampula.UI.CheckBox;
using System.Dynamic;
using DevExpress.XtraEditors;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos;

public partial class ContratoDeCartaoForm : Nampula.UI.Form
{
    private readonly ConsolidadorDeCartao _consolidadorDeCartao;
    /// <summary>
    /// The contract being edited; it is not readonly because the form works on this one object, and
    /// `CmdFiliais_Click` replaces its `Filiais` list and hands it to the branches dialog.
    /// </summary>
    private ContratoDeCartaoDeCredito _contratoSelecionado;
    private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContratoDeCartaoDeCredito;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly ITodasAsOperadoras _todasAsOperadorasDoConsolidador;
    private readonly ITodosStatusDoContratoDeCartao _todosStatusDoContratoDeCartao;
    private readonly ITodasOrigemContaContabilCartao _todasOrigemContaContabilCartao;
    private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;
    private readonly ITodoTipoDeConciliacaoDeCartao _todoTipoDeConciliacaoDeCartao;
    private readonly ITodosTipoDeIdenticadorDeComprovante _todosTipoDeIdenticadorDeComprovante;
    private readonly ITodasAsFilialDoContrato _todasAsFilialDoContrato;
    private readonly ITodosOsSboCartaoDeCredito _todosOsSboCartaoDeCredito;
    private readonly ITodosOsSboMetodoPagamentoCartao _todosOsSboMetodoPagamentoCartao;
    private readonly ITodosOsCamposDeUsuarioRemessaEExtrato _todosOsCamposDeUsuarioRemessaEExtrato;
    private readonly IServicoDeImportacaoDeMovimentoDeCartao _servicoDeImportacaoDeMovimentoDeCartao;
    private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
    private readonly ITodasFilialUsuario _todasFilialUsuario;
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
    private IFormulario<ContratoDeCartaoDeCredito> _contratoDeCartaoForm;

    private List<SboCartaoDeCredito> _cartoesDeCredito;
    private List<SboMetodoPagamentoCartao> _metodoDePagamento;
    private List<ILayoutDeConciliacaoDeCartao> _layoutsCartao;
    private readonly IPermissao _permissao;

    /// <summary>
    /// True only when the general parameters exist and have `ExibirSomenteTituloFilialUsuario` set
    /// and the company has multiple branches enabled; it is computed once in the constructor and
    /// selects the filtering path in `PreencherFilialUsuario`.
    /// </summary>
    private readonly bool _exibirSomenteTituloFilialUsuario;
    private readonly IUsuarioConectado _usuarioConectado;
    /// <summary>
    /// Both branch lists are filled by `PreencherFilialUsuario`; when multiple branches are
    /// disabled that method returns early and neither list is assigned by the shown code.
    /// </summary>
    private List<FilialUsuario> _filiaisUsuario;
    private List<Filial> _filiais;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
    private readonly IServicoProdutoDoContrato _servicoProdutoDoContrato;
    private readonly IServicoLogCadastro _servicoLogCadastro;
    /// <summary>
    /// Company details are read once in the constructor and reused; `PreencherFilialUsuario` reads
    /// `MultiplasFiliaisAtivada` from this value.
    /// </summary>
    private readonly DetalheDaEmpresa _detalheDaEmpresa;

    private ComboBoxSimple cbOrigemNumeroDoComprovante;
    private StaticText staticText12;
    private Nampula.UI.TabControl tblContract;
    private XtraTabPage tabGeral;
    private XtraTabPage tabMaisConfiguracoes;
    private XtraTabPage tabConfiguracao;
    private StaticText dataStatic;
    private StaticText codigoStatic;
    private Nampula.UI.Button cmdCancel;
    private Nampula.UI.Button cmdOK;
    private EditText descricaoEdit;
    private EditText codigoEdit;
    private Nampula.UI.Button cmdRemoveProduto;
    private EditText numeroDoContratoEdit;
    private StaticText lblAccount;
    private GridView gridView1;
    private ComboBoxSimple operadoraCombo;
    private StaticText lblOperadora;
    private Nampula.UI.TabControl accountDeterminationTabControl;
    private XtraTabPage tabProdutos;
    private System.Windows.Forms.Panel panel2;
    private StaticText companiesStatic;
    private StaticText descriptionStatic;
    private XtraTabPage tabLayouts;
    private XtraTabPage tabPontosDeVenda;
    private Nampula.UI.DataGrid grdPontoDeVenda;
    private GridView ViewPontoDeVenda;
    private ComboBoxSimple filialCombo;
    private StaticText filialStatic;
    private Nampula.UI.GroupBox gbContabilizacao;
    private Nampula.UI.GroupBox gbContabilizacaoAlternativa;
    private StaticText staticText6;
    private EditTextButton contaComissaoNomeEdit;
    private StaticText lblAcctCodeBank;
    private StaticText staticText28;
    private EditTextButton contaAjusteCreditoNomeEdit;
    private StaticText staticText29;
    private StaticText lblAccountIOF;
    private EditTextButton contaAjusteDebitoNomeEdit;
    private EditTextButton contaProvisaoNomeEdit;
    private EditTextButton contaBancoNomeEdit;
    private StaticText lblAccountTax;
    private EditTextButton contaCancelamentoNomeEdit;
    private EditTextButton contaAntecipacaoNomeEdit;
    private StaticText lblAccountDiscount;
    private ComboBoxSimple statusCombo;
    private ComboBoxSimple origemContaCombo;
    private StaticText staticText2;
    private StaticText staticText1;
    private System.Windows.Forms.Panel panel1;
    private StaticText staticText3;
    private Nampula.UI.DataGrid grdTipoDeExtrato;
    private GridView ViewTipoDeExtrato;
    private System.Windows.Forms.Panel panel3;
    private Nampula.UI.Button cmdRemoverPv;
    private StaticText staticText4;
    private EditTextButton contaAluguelNomeEdit;
    private StaticText staticText5;
    private Nampula.UI.Button cmdCarregaProduto;
    private Nampula.UI.Button cmdCarregaTipoExtrato;
    private ComboBoxSimple IdentificarComprovantePorCombo;
    private StaticText staticText7;
    private LinkedButton linkedButton1;
    private LinkedButton linkedButton8;
    private LinkedButton linkedButton7;
    private LinkedButton linkedButton6;
    private LinkedButton linkedButton5;
    private LinkedButton linkedButton4;
    private LinkedButton linkedButton3;
    private LinkedButton linkedButton2;
    private EditDateTime dataEdit;
    private CheckBox chkUsarDataTransacaoCartao;
    private EditText codigoLojaEdit;
    private CheckBox chkConciliacaoConsolidada;
    private EditText variacaoParaConciliacaoManualEdit;
    private StaticText staticText9;
    private StaticText lblLoja;
    private CheckBox chkRemoverZeroEsquerdaComprovante;
    private Nampula.UI.Button cmdFiliais;
    private XtraTabPage tabWebService;
    private Nampula.UI.GroupBox gbWebService;
    private StaticText wsSenhaStatic;
    private EditText wsSenhaEdit;
    private Nampula.UI.Button cmdAtualizarUrl;
    private StaticText wsUsuarioStatic;
    private EditText wsUsuarioEdit;
    private StaticText wsUrlStatic;
    private EditText wsUrlEdit;
    private StaticText wsChaveDeAutorizacaoStatic;
    private EditText wsChaveDeAutorizacaoEdit;
    private CheckBox chkUsarProjetoDoEquipamento;
    private CheckBox chkGerarComprovanteCartao;
    private LinkedButton linkedButton9;
    private EditTextButton contaCompensacaoNomeEdit;
    private StaticText staticText8;
    private ComboBoxSimple cbFormaDePagamento;
    private StaticText lbFormaDePagamento;
    private ComboBoxSimple cbCartao;
    private StaticText lbCartaoDeCredito;
    private CheckBox chkContasReceberAgrupado;
    private CheckBox chkGerarLcmAgrupadoComprovanteCartao;
    private StaticText staticText10;
    private StaticText wsChaveAutorizacaoRawDataStatic;
    private EditText wsChaveAutorizacaoRawDataEdit;
    private StaticText wsChaveAutorizacaoEncryptedDataStatic;
    private EditText wsChaveAutorizacaoEncryptedDataEdit;
    private ComboBoxSimple cboLayoutWebService;
    private ComboBoxSimple matrizCombo;
    private StaticText staticText11;
    private CheckBox chkValidarValoresConciliacaoAutomatica;
    private Nampula.UI.Button cmdCriarTabMovVenda;
    private Nampula.UI.Button cmdReplicar;
    private Nampula.UI.Button cmdSolicitarAutorizacao;
    private Nampula.UI.Button btAdicionarTaxaParcelamento;
    private CheckBox chkDepositoNaContaInformadaNoArquivo;
    private Nampula.UI.DataGrid grdProdutos;
    private GridView ViewProdutos;
    private Nampula.UI.Button cmdLog;
    private CheckBox chkGravarNrComprovanteLcmDeposito;
    private StaticText lblCentroCustos1;
    private Nampula.UI.ComboBox cbCentroDeCustos1;
    private Nampula.UI.ComboBox cbCentroDeCustos5;
    private StaticText lblCentroCustos5;
    private Nampula.UI.ComboBox cbCentroDeCustos4;
    private StaticText lblCentroCustos4;
    private Nampula.UI.ComboBox cbCentroDeCustos3;
    private StaticText lblCentroCustos3;
    private Nampula.UI.ComboBox cbCentroDeCustos2;
    private StaticText lblCentroCustos2;
    private CheckBox chkHabilitarCentrosDeCustos;
    private CheckBox chk_HabilitaCentroDeCustoAjuste;
    private Nampula.UI.ComboBox cbCentroDeCustosAjuste4;
    private Nampula.UI.ComboBox cbCentroDeCustosAjuste3;
    private Nampula.UI.ComboBox cbCentroDeCustosAjuste2;
    private StaticText lblCentroDeCustoAjuste1;
    private Nampula.UI.ComboBox cbCentroDeCustosAjuste;
    private Nampula.UI.ComboBox cbCentroDeCustosAjuste5;
    private StaticText lblCentroDeCustoAjuste5;
    private StaticText lblCentroDeCustoAjuste4;
    private StaticText lblCentroDeCustoAjuste3;
    private StaticText lblCentroDeCustoAjuste2;
    /// <summary>
    /// These code fields are the ones whose current `Text` the `linkedButton1` to `linkedButton9`
    /// handlers pass to `linkedButton_Click`, one field per button.
    /// </summary>
    private EditTextButton contaComissaoEdit;
    private EditTextButton contaProvisaoEdit;
    private EditTextButton contaBancoEdit;
    private EditTextButton contaCancelamentoEdit;
    private EditTextButton contaAjusteCreditoEdit;
    private EditTextButton contaAjusteDebitoEdit;
    private EditTextButton contaAntecipacaoEdit;
    private EditTextButton contaAluguelEdit;
    private EditTextButton contaCompensacaoEdit;
    /// <summary>
    /// Holds components that need disposing with the form; it starts as null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// `formMode` is handed to `UpdateFormMode` together with the OK button, and the contract's
    /// `Codigo` decides whether the replicate and installment-rate buttons are shown.
    /// </summary>
    public ContratoDeCartaoForm(
        ConsolidadorDeCartao consolidadorDeCartao,
        ContratoDeCartaoDeCredito contratoDeCartao,
        BoFormMode formMode,
        IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito,
        IEmpresaLogada empresaLogada,
        ITodasAsFiliais todasAsFiliais,
        ITodasAsOperadoras todasAsOperadorasDoConsolidador,
        ITodosStatusDoContratoDeCartao todosStatusDoContratoDeCartao,
        ITodasOrigemContaContabilCartao todasOrigemContaContabilCartao,
        IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao,
        ITodoTipoDeConciliacaoDeCartao todoTipoDeConciliacaoDeCartao,
        ITodosTipoDeIdenticadorDeComprovante todosTipoDeIdenticadorDeComprovante,
        ITodasAsFilialDoContrato todasAsFilialDoContrato,
        ITodosOsSboCartaoDeCredito todosOsSboCartaoDeCredito,
        ITodosOsSboMetodoPagamentoCartao todosOsSboMetodoPagamentoCartao,
        ITodosOsCamposDeUsuarioRemessaEExtrato todosOsCamposDeUsuarioRemessaEExtrato,
        IServicoDeImportacaoDeMovimentoDeCartao servicoDeImportacaoDeMovimentoDeCartao,
        IUsuarioConectado usuarioConectado,
        ITodosOsEnumeradores todosOsEnumeradores,
        ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
        IServicoProdutoDoContrato servicoProdutoDoContrato,
        IServicoLogCadastro servicoLogCadastro,
        IPermissao permissao,
        IDetalhesDaEmpresa detalhesDaEmpresa,
        ITodosOsParametrosGerais todosOsParametrosGerais,
        IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
        ITodasFilialUsuario todasFilialUsuario,
        ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil)
    {
        _consolidadorDeCartao = consolidadorDeCartao;
        _contratoSelecionado = contratoDeCartao;
        _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
        _empresaLogada = empresaLogada;
        _todasAsFiliais = todasAsFiliais;
        _todasAsOperadorasDoConsolidador = todasAsOperadorasDoConsolidador;
        _todosStatusDoContratoDeCartao = todosStatusDoContratoDeCartao;
        _todasOrigemContaContabilCartao = todasOrigemContaContabilCartao;
        _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
        _todoTipoDeConciliacaoDeCartao = todoTipoDeConciliacaoDeCartao;
        _todosTipoDeIdenticadorDeComprovante = todosTipoDeIdenticadorDeComprovante;
        _todasAsFilialDoContrato = todasAsFilialDoContrato;
        _todosOsSboCartaoDeCredito = todosOsSboCartaoDeCredito;
        _todosOsSboMetodoPagamentoCartao = todosOsSboMetodoPagamentoCartao;
        _todosOsCamposDeUsuarioRemessaEExtrato = todosOsCamposDeUsuarioRemessaEExtrato;
        _servicoDeImportacaoDeMovimentoDeCartao = servicoDeImportacaoDeMovimentoDeCartao;
        _usuarioConectado = usuarioConectado;
        _todosOsEnumeradores = todosOsEnumeradores;
        _listaDeSelecaoFilial = listaDeSelecaoFilial;
        _servicoProdutoDoContrato = servicoProdutoDoContrato;
        _servicoLogCadastro = servicoLogCadastro;
        // Controls are created here, so every step below that touches a control must come after
        // this call; the assignments above only store services.
        InitializeComponent();
        _permissao = permissao;
        _permissao.TemPermisssao(Seguranca.ConciliacaoDeCartaoContrato, TipoDePermissaoEnum.Completa);
        _detalheDaEmpresa = detalhesDaEmpresa.Obter();
        _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
        _todasFilialUsuario = todasFilialUsuario;
        _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
        
        // Worked example: parameters present with the flag true but `MultiplasFiliaisAtivada`
        // false gives false after the `&=`; a null parameters object gives false straight away;
        // only flag true and multiple branches true yields true.
        var todosParametrosGerais = todosOsParametrosGerais.Obter();
        _exibirSomenteTituloFilialUsuario = todosParametrosGerais != null && todosParametrosGerais.ExibirSomenteTituloFilialUsuario;
        // The null-conditional compared with `== true` makes a null `_detalheDaEmpresa` count as
        // multiple branches disabled.
        _exibirSomenteTituloFilialUsuario &= _detalheDaEmpresa?.MultiplasFiliaisAtivada == true;
        
        // Runs before the remaining setup calls, so the branch lists are already populated when
        // `UpdateFormMode`, `FormatControls` and `FillControls` run.
        PreencherFilialUsuario();
        UpdateFormMode(cmdOK, formMode);
        FormatControls();
        SetEventChangeValueBindsControls();
        FillControls();

        // Handlers are attached only after all the setup calls above have run.
        chkConciliacaoConsolidada.Click += ChkConciliacaoConsolidada_Click;
        cmdFiliais.Click += CmdFiliais_Click;
        
        chkGerarComprovanteCartao.CheckStateChanged += ChkGerarComprovanteCartao_CheckStateChanged;
        // The chained assignment gives both buttons the same visibility: a contract with `Codigo`
        // 0 or below (for example a new one) hides them, while `Codigo` 5 shows them.
        btAdicionarTaxaParcelamento.Visible = cmdReplicar.Visible = _contratoSelecionado.Codigo > 0;  
        cmdLog.Click += cmdLog_Click;
        // Each lambda reads the field's `Text` when the button is clicked, not when the
        // constructor runs, so the account currently typed is the one opened; the `(_, _)`
        // discards ignore sender and event args.
        linkedButton1.Click += (_, _) => linkedButton_Click(contaProvisaoEdit.Text);
        linkedButton2.Click += (_, _) => linkedButton_Click(contaBancoEdit.Text);
        linkedButton3.Click += (_, _) => linkedButton_Click(contaComissaoEdit.Text);
        linkedButton4.Click += (_, _) => linkedButton_Click(contaCancelamentoEdit.Text);
        linkedButton5.Click += (_, _) => linkedButton_Click(contaAntecipacaoEdit.Text);
        linkedButton6.Click += (_, _) => linkedButton_Click(contaAjusteDebitoEdit.Text);
        linkedButton7.Click += (_, _) => linkedButton_Click(contaAjusteCreditoEdit.Text);
        linkedButton8.Click += (_, _) => linkedButton_Click(contaAluguelEdit.Text);
        linkedButton9.Click += (_, _) => linkedButton_Click(contaCompensacaoEdit.Text);
    }

    /// <summary>
    /// Opens the ledger account whose code is given, through the application's linked-button
    /// mechanism with object type `lf_GLAccounts`.
    /// </summary>
    private void linkedButton_Click(string contaContabil)
    {
        try
        {
            // A null or empty code means no account is filled in, so the click does nothing and no
            // error is shown.
            if (string.IsNullOrEmpty(contaContabil)) return;
            var linkedButtonEventArgs = new LinkedButtonEventArgs
            {
                LinkedObjectType = BoLinkedObject.lf_GLAccounts,
                Values = new List<object> { contaContabil }
            };
            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linkedButtonEventArgs);
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Fills `_filiais` with the branches the form may offer and `_filiaisUsuario` with the user's
    /// branch links. Example: all branches have codes 1, 2 and 3 and the user is linked to 1 and 3;
    /// with the restriction flag on, `_filiais` holds 1 and 3, and with it off `_filiais` holds all
    /// three while `_filiaisUsuario` stays an empty list.
    /// </summary>
    private void PreencherFilialUsuario()
    {
        // With multiple branches disabled the method leaves both lists unassigned; this reads
        // `_detalheDaEmpresa` without a null check, unlike the constructor's use of `?.`.
        if (_detalheDaEmpresa.MultiplasFiliaisAtivada == false) return;

        var todasFiliais = _todasAsFiliais.ObterTodas();
        // Starts as an empty list so the unrestricted path still leaves a non-null
        // `_filiaisUsuario`; the restricted path replaces it.
        _filiaisUsuario = new List<FilialUsuario>();

        if (_exibirSomenteTituloFilialUsuario)
        {
            _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);
            // Keeps each branch whose `Codigo` appears among the user's `FilialCodigo` values; the
            // projection is re-evaluated for each branch, and branches the user is not linked to
            // are dropped.
            _filiais = todasFiliais.Where(x => _filiaisUsuario.Select(f => f.FilialCodigo).Contains(x.Codigo)).ToList();
        }
        else
        {
            // Without the restriction every branch is offered, with no lookup of the user's links.
            _filiais = todasFiliais;
        }
    }

    /// <summary>
    /// Fires on every check-state change of the receipt checkbox and enables or disables the card
    /// and payment-method choices to match.
    /// </summary>
    private void ChkGerarComprovanteCartao_CheckStateChanged(object sender, EventArgs e)
    {
        try
        {
            // The pattern match binds the sender as the Nampula `CheckBox` alias; any other sender
            // type is ignored.
            if (sender is not CheckBox chkGerarComprovanteCartao) return;

            HabilitarDesabilitarCartaoEFormaDePagamento(chkGerarComprovanteCartao.Checked);
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    /// <summary>
    /// Opens the branches dialog for the contract and, after OK, marks the form as changed.
    /// </summary>
    private void CmdFiliais_Click(object sender, EventArgs e)
    {
        try
        {
            // An already filled branch list is kept as is; only an empty list triggers a load from
            // the repository by the contract's `FilialId`, so earlier edits in this session are
            // not overwritten by stored data.
            _contratoSelecionado.Filiais = _contratoSelecionado.Filiais.Any()
                ? _contratoSelecionado.Filiais
                : _todasAsFilialDoContrato.ObterPor(_contratoSelecionado.FilialId);
            // The dialog receives the contract itself together with the branch selection list.
            var formFiliaisDoContrato = new FormFiliaisDoContrato(_listaDeSelecaoFilial, _contratoSelecionado);
            var dialogResult = formFiliaisDoContrato.ShowDialog(this);

            // Cancelling or closing the dialog leaves the form mode unchanged.
            if (dialogResult != DialogResult.OK) return;

            // In add mode the form stays in add mode so OK still creates the contract; in any
            // other mode it switches to update mode so OK saves the branch change.
            if (FormMode != BoFormMode.fm_ADD_MODE) UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    /// <summary>
    /// Uses `Click` rather than a state-change event, so the show or hide follows user clicks and
    /// reads the checkbox's `Checked` value after the click.
    /// </summary>
    private void ChkConciliacaoConsolidada_Click(object sender, EventArgs e)
    {
        try
        {
            // Senders that are not the Nampula `CheckBox` are ignored.
            if (sender is not CheckBox checkBox) return;
            MostrarEsconderFiliaisDoContrato(checkBox.Checked);
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    /// <summary>
    /// Only toggles visibility of the branches button; the contract's branch list is not cleared
    /// when it is hidden.
    /// </summary>
    private void MostrarEsconderFiliaisDoContrato(bool mostrar)
    {
        cmdFiliais.Visible = mostrar;
    }
}
