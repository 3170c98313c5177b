/*
 * Edits the bank-transfer payment method (DOC, TED/CIP, account credit or PIX) for a payment and
 * its parcels. The constructor stores the injected repositories and services, derives the
 * branch-restriction flag and branch list, wires the control events, loads the contract list and
 * builds the first bank-payment-form combo; the Load event then calls DefineEscolhasDasContas. The
 * payment object lives in `_transferencia`, assigned through the
 * `IControleDeMeioDePagamento.MeioDePagamento` property, and the date and contract handlers write
 * into it, so it must be set before those controls change. Each transfer-type option rebuilds the
 * bank-payment-form combo from three filters that reflect the current choices.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using log4net;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia;

public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
{
    private readonly ITodasAsContasBancariasDoParceiro _todoAsContasBancariasDoParceiro;
    private readonly ITodosOsBancos _todosOsBancos;

    /// <summary>
    /// Set through the same constructor that fills the other fields here; no assignment to this
    /// formulário appears among the constructor's steps.
    /// </summary>
    private IFormulario<MeioDePagamentoTransferencia> _formularioDeTransferencia;

    private readonly ITodasAsFinalidadesDeTedOuDoc _finalidadesDeTedOuDoc;
    private readonly ITodasAsConfiguracaoesDeBancos _configuracaoesDeBancos;
    private readonly ITodosOsContratos _todosOsContratos;
    private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
    private readonly ITodosOsParceiroContato _todosOsParceiroContato;

    private readonly ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
        _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;

    private readonly IServicoDoContrato _servicoDoContrato;
    private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
    private readonly IServicoDeParcela _servicoDeParcela;
    /// <summary>
    /// Selected contract; the constructor's risk-sacado default reads it, and it is still null at
    /// that point.
    /// </summary>
    private ContratoBancarioDePagamento _contratoSelecionado;
    /// <summary>
    /// Pairs of contract code and description, loaded once in the constructor and not refreshed
    /// while the form is open.
    /// </summary>
    private readonly List<KeyValuePair<int, string>> _dicionarioDeTodosOsContratos;
    /// <summary>
    /// Never null: the constructor falls back to a new Parametro when the repository returns none.
    /// </summary>
    private readonly Parametro _parametro;
    /// <summary>
    /// Compared with the selected finalidade code; a match enables the judicial identification
    /// field.
    /// </summary>
    private const string FinalidadeDepositoJudicial = "12";
    /// <summary>
    /// Five-character finalidade code; a match, together with the DocTed payment type, enables the
    /// transaction identifier field.
    /// </summary>
    private const string FinalidadeDepositoJudicialItau = "00100";
    private readonly IFiltraContratoBancarioDePagamentoPorStatus _filtraContratoBancarioDePagamentoPorStatus;
    private readonly ITodasFilialUsuario _todasFilialUsuario;
    private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
    private readonly IValidator<ContaBancariaDoParceiro> _validadorDeContrato;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly IServicoDePagamento _servicoDePagamento;
    /// <summary>
    /// The payment method being edited; the date handlers dereference it, so it must be assigned
    /// through the interface property before the date or contract fields change.
    /// </summary>
    private MeioDePagamentoTransferencia _transferencia;

    /// <summary>
    /// Public settable properties filled by the caller; Pagamento.Parcelas is read whenever the
    /// transfer date changes.
    /// </summary>
    public List<Parcela> ParcelasSelecionadas { get; set; }
    public Boleto Pagamento { get; set; }
    public AdministracaoPagamentoForm AdministracaoPagamentoForm { get; set; }
    public ItemDeTipoDePagamento? ItemDeTipoDePagamento { get; set; }
    /// <summary>
    /// True only when the general parameters ask for branch-restricted titles and the company has
    /// multiple branches active.
    /// </summary>
    private readonly bool _exibirSomenteTituloFilialUsuario;
    private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
    private readonly IUsuarioConectado _usuarioConectado;
    /// <summary>
    /// Stays null unless `_exibirSomenteTituloFilialUsuario` is true.
    /// </summary>
    private List<FilialUsuario>? _filiaisUsuario;
    /// <summary>
    /// When true, FormClosing closes without asking for confirmation.
    /// </summary>
    private bool _chamadoPeloCancelarDoBotao;
    private readonly IPermissao _permissao;
    private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;

    private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento;

    private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto;

    private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia;

    private readonly ITodasListaDeSelecao<ContratoBancarioDePagamento> _listaDeSelecaoParaContratoDePagamento;

    private Nampula.UI.Button cancelarPrevisaoButton;
    private Nampula.UI.Button salvarPrevisaoButton;
    private Nampula.UI.StaticText identificadorTransacaoEditStatic;
    private Nampula.UI.EditText identificadorTransacaoEdit;
    private Nampula.UI.EditText identificacaoJudicialEdit;
    private Nampula.UI.CheckBox chkPermitirRiscoSacado;
    private Nampula.UI.CheckBox chkNaoValidarCredito;
    private Nampula.UI.EditMemo observacoesEdit;
    private Nampula.UI.StaticText lbObservacao;
    private Nampula.UI.StaticText lbBeneficiario;
    private Nampula.UI.ComboBoxSimple cbBeneficiario;
    private Nampula.UI.ComboBox itemDeFormularioCombo;
    private Nampula.UI.StaticText itemDeFormulariotxt;
    private Nampula.UI.EditTextButton codigoDoContratoEdit;
    private Nampula.UI.EditTextButton nomeDoContratoEdit;
    private Nampula.UI.ComboBoxSimple formaDePagamentoBancoCombo;
    private Nampula.UI.StaticText formaDePagamentoBancoStatic;
    private Nampula.UI.Button novaContaBancariaDoPaceiroButton;
    private Nampula.UI.ComboBoxSimple finalidadeCombo;
    private Nampula.UI.ComboBoxSimple contaBancariaDoFornecedorCombo;
    private Nampula.UI.OptionBtn creditoEmContaOption;
    private Nampula.UI.OptionBtn pixOutroBancoOption;
    private Nampula.UI.OptionBtn pixProprioBancoOption;
    private Nampula.UI.OptionBtn tedCipOption;
    private Nampula.UI.OptionBtn docOption;
    private Nampula.UI.StaticText dadosDaTransferenciaStatic;
    private Nampula.UI.StaticText dadosDoFornecedorStatic;
    private Nampula.UI.StaticText finalidadeStatic;
    private Nampula.UI.StaticText contratoStatic;
    private Nampula.UI.StaticText contaBancariaDoFornecedorStatic;
    private Nampula.UI.EditText valorDescontoEdit;
    private Nampula.UI.StaticText descontoTransferenciaStatic;
    private Nampula.UI.EditText valorTransferenciaEdit;
    private Nampula.UI.StaticText valorTransferenciaStatic;
    private Nampula.UI.StaticText dataTransferenciaStatic;
    private Nampula.UI.EditDateTime dataTransferenciaEdit;
    private Nampula.UI.EditText codigoDoBancoEdit;
    private Nampula.UI.StaticText identificacaoJudicialEditStatic;
    private Nampula.UI.EditTextButton nomeDoBancoEdit;
    private Nampula.UI.StaticText bancoStatic;
    private System.Windows.Forms.Label naoHaContaCadastradaStatic;
    private Nampula.UI.StaticText txtTaxaAntecipacao;
    private Nampula.UI.EditText taxaAntecipacaoEdit;


    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Receives two ITodasAsContasBancariasDoParceiro parameters and keeps them in two separate
    /// fields.
    /// </summary>
    public DadosDaTransferenciaForm(
        ITodasAsContasBancariasDoParceiro todoAsContasBancariasDoParceiro,
        ITodosOsBancos todosOsBancos,
        ITodasAsFinalidadesDeTedOuDoc finalidadesDeTedOuDoc,
        ITodasAsConfiguracaoesDeBancos configuracaoesDeBancos,
        ITodosOsContratos todosOsContratos,
        ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
        ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
            todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
        IServicoDoContrato servicoDoContrato,
        ITodosOsSboItensDeFormulario todosOsSboItensDeFormularo,
        ITodosOsParametros todosOsParametros,
        IServicoDeParcela servicoDeParcela,
        ITodosOsParceiroContato todosOsParceiroContato,
        IServicoDePagamento servicoDePagamento,
        IUsuarioConectado usuarioConectado,
        IPermissao permissao,
        ITodosOsParametrosGerais todosOsParametrosGerais,
        IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento
            filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
        IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto
            filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
        IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia
            filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia,
        ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
        IDetalhesDaEmpresa detalhesDaEmpresa, IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
        IFiltraContratoBancarioDePagamentoPorStatus filtraContratoBancarioDePagamentoPorStatus,
        ITodasFilialUsuario todasFilialUsuario, ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro, IValidator<ContaBancariaDoParceiro> validadorDeContrato,
        ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        Log.Info("INICIO");

        _todoAsContasBancariasDoParceiro = todoAsContasBancariasDoParceiro;
        _todosOsBancos = todosOsBancos;

        _finalidadesDeTedOuDoc = finalidadesDeTedOuDoc;
        _configuracaoesDeBancos = configuracaoesDeBancos;

        _todosOsContratos = todosOsContratos;
        _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
        _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento =
            todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
        _servicoDoContrato = servicoDoContrato;
        _todosOsSboItensDeFormulario = todosOsSboItensDeFormularo;
        _servicoDeParcela = servicoDeParcela;
        // A null result from the parameter repository is replaced by a default Parametro, so later
        // reads such as NaoGerarPagamentoParaFornecedorComCredito never dereference null.
        _parametro = todosOsParametros.Obter() ?? new Parametro();
        _todosOsParceiroContato = todosOsParceiroContato;
        _servicoDePagamento = servicoDePagamento;
        _usuarioConectado = usuarioConectado;
        _permissao = permissao;
        _todosOsParametrosGerais = todosOsParametrosGerais;
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento =
            filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento;
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto =
            filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto;
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia =
            filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia;
        _listaDeSelecaoParaContratoDePagamento = listaDeSelecaoParaContratoDePagamento;

        var parametrosGerais = todosOsParametrosGerais.Obter();
        // The property pattern yields false when Obter returns null, so a missing parameter record
        // disables the branch restriction.
        _exibirSomenteTituloFilialUsuario = parametrosGerais is { ExibirSomenteTituloFilialUsuario: true };
        var detalheDaEmpresa = detalhesDaEmpresa.Obter();
        // Narrowed a second time: both flags must be true, and a null company detail also yields
        // false.
        _exibirSomenteTituloFilialUsuario =
            _exibirSomenteTituloFilialUsuario && detalheDaEmpresa is { MultiplasFiliaisAtivada: true };
        _filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
        _filtraContratoBancarioDePagamentoPorStatus = filtraContratoBancarioDePagamentoPorStatus;
        _todasFilialUsuario = todasFilialUsuario;
        _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
        _validadorDeContrato = validadorDeContrato;
        _todosOsEnumeradores = todosOsEnumeradores;
        // Needs `_todasFilialUsuario` and `_usuarioConectado`, which are assigned above, so it
        // must stay after those assignments.
        PreencherFilialDoUsuario();

        // Runs before the CheckStateChanged subscription below and calls PreencherTaxaAntecipacao
        // directly; with no contract selected yet the box starts unchecked and the rate fields
        // start hidden.
        PreencherRiscoSacado();
        creditoEmContaOption.CheckedChanged += CreditoEmContaOption_CheckedChanged;
        docOption.CheckedChanged += DocOption_CheckedChanged;
        tedCipOption.CheckedChanged += TedCipOption_CheckedChanged;
        pixOutroBancoOption.CheckedChanged += PixOutroBancoOption_CheckedChanged;
        pixProprioBancoOption.CheckedChanged += PixProprioBancoOption_CheckedChanged;

        dataTransferenciaEdit.EditValueChanged += DataTransferenciaEdit_EditValueChanged;
        codigoDoContratoEdit.EditValueChanged += ContratoCombo_EditValueChanged;
        finalidadeCombo.SelectedValueChanged += FinalidadeCombo_SelectedValueChanged;
        _dicionarioDeTodosOsContratos = _servicoDoContrato.ObterDicionarioComTodosOsContratos();

        formaDePagamentoBancoCombo.SelectedValueChanged += FormaDePagamentoBancoCombo_SelectedValueChanged;
        chkPermitirRiscoSacado.CheckStateChanged += ChkPermitirRiscoSacadoOnCheckStateChanged;

        // The "do not validate credit" box can only be changed when the parameter blocks payments
        // to suppliers that have credit.
        chkNaoValidarCredito.Enabled = _parametro.NaoGerarPagamentoParaFornecedorComCredito;
        FormClosing += DadosBoletoForm_FormClosing;
        // Called after the SelectedValueChanged subscription, so filling the combo can already run
        // FormaDePagamentoBancoCombo_SelectedValueChanged against the finalidade combo.
        MontaComboFormaPagamentoBanco();
        Load += DadosDaTransferenciaForm_Load;
        Log.Info("FIM");
    }

    /// <summary>
    /// Checks the risk-sacado box only when a contract is selected and that contract suggests
    /// risk-sacado by default.
    /// </summary>
    private void PreencherRiscoSacado()
    {
        chkPermitirRiscoSacado.Checked = _contratoSelecionado != null && _contratoSelecionado.SugerirRiscoSacadoPadraoNaPrevisaoPagamento;
        PreencherTaxaAntecipacao();
    }

    /// <summary>
    /// Shows the anticipation-rate field and its label only while risk-sacado is checked, and sets
    /// the rate back to 0.00 on every call, so each toggle discards an entered rate.
    /// </summary>
    private void PreencherTaxaAntecipacao()
    {
        taxaAntecipacaoEdit.Visible = chkPermitirRiscoSacado.Checked;
        txtTaxaAntecipacao.Visible = chkPermitirRiscoSacado.Checked;
        taxaAntecipacaoEdit.EditValue = 0.00M;
    }

    private void DadosDaTransferenciaForm_Load(object sender, EventArgs e)
    {
        // Account choices are set up on Load instead of in the constructor, so they run once the
        // form is shown.
        DefineEscolhasDasContas();
    }

    /// <summary>
    /// Asks for confirmation unless the close came from the cancel button; answering no cancels the
    /// close and keeps the form open.
    /// </summary>
    private void DadosBoletoForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (!_chamadoPeloCancelarDoBotao)
        {
            if (!this.ConfirmQuertion("Deseja cancelar a edição do meio de pagamento?"))
            {
                e.Cancel = true;
                _chamadoPeloCancelarDoBotao = false;
            }
            else
                _chamadoPeloCancelarDoBotao = false;
        }
    }

    /// <summary>
    /// Enables the identification fields that depend on the chosen finalidade and on the current
    /// bank payment form.
    /// </summary>
    private void FinalidadeCombo_SelectedValueChanged(object sender, EventArgs e)
    {
        try
        {
            // Ignores events raised by anything other than a ComboBoxSimple.
            if (sender is not ComboBoxSimple combo) return;

            FinalidadeDocOuTed finalidadeSelecionada = combo.ObterSelecionado<FinalidadeDocOuTed>();
            // The conditional returns the same code either way; when no payment form is selected
            // the code is 0, and 0 is cast to the enum.
            TiposDeFormaDePagamentoBancoEnum tipoPgto = (TiposDeFormaDePagamentoBancoEnum)(formaDePagamentoBancoCombo.ObterCodigo<int>() is not 0 ? formaDePagamentoBancoCombo.ObterCodigo<int>() : 0);
            // Judicial identification is editable only for finalidade "12", whatever the payment
            // form.
            identificacaoJudicialEdit.Enabled = finalidadeSelecionada.Codigo == FinalidadeDepositoJudicial;
            // The transaction identifier needs both finalidade "00100" and the DocTed payment
            // form. Any exception in this block is discarded, leaving both fields as they were.
            identificadorTransacaoEdit.Enabled = finalidadeSelecionada.Codigo == FinalidadeDepositoJudicialItau && tipoPgto == TiposDeFormaDePagamentoBancoEnum.DocTed;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Keeps the anticipation-rate field in step with the risk-sacado box and resets its value.
    /// </summary>
    private void ChkPermitirRiscoSacadoOnCheckStateChanged(object? sender, EventArgs e)
    {
        PreencherTaxaAntecipacao();
    }
    /// <summary>
    /// Same rule as the finalidade handler for the transaction identifier, re-checked when the
    /// payment form changes.
    /// </summary>
    private void FormaDePagamentoBancoCombo_SelectedValueChanged(object sender, EventArgs e)
    {
        // The finalidade code is read as an int and left-padded to five digits to match the
        // constant: a code of 100 gives "00100" and enables the field, while 12 gives "00012",
        // which does not match.
        string finalidadeCriada = finalidadeCombo.ObterCodigo<int>().ToString().PadLeft(5, '0');
        TiposDeFormaDePagamentoBancoEnum tipoPgto = (TiposDeFormaDePagamentoBancoEnum)(formaDePagamentoBancoCombo.ObterCodigo<int>() is not 0 ? formaDePagamentoBancoCombo.ObterCodigo<int>() : 0);
        identificadorTransacaoEdit.Enabled = finalidadeCriada == FinalidadeDepositoJudicialItau && tipoPgto == TiposDeFormaDePagamentoBancoEnum.DocTed;
    }

    /// <summary>
    /// Recomputes the totals for the new transfer date and shows them in the value and discount
    /// fields.
    /// </summary>
    private void DataTransferenciaEdit_EditValueChanged(object sender, EventArgs e)
    {
        var novaDataTransferencia = dataTransferenciaEdit.DateTime;
        // DateTime.MinValue stands for an empty date editor; in that case nothing is changed.
        if (DateTime.MinValue == novaDataTransferencia) return;

        _transferencia.DataDePagamento = novaDataTransferencia;
        // Discounts depend on the date, because they are worked out from the parcels' payment
        // conditions at the new date; Pagamento must be set before the date changes.
        _transferencia.TotalDescontos =
            _servicoDeParcela.ObterTotalDeDescontoCondicaoDePagamento(Pagamento.Parcelas, novaDataTransferencia);
        // The total is the plain sum of the parcels' TotalDoPagamento, whatever the date.
        _transferencia.TotalDoPagamento = Pagamento.Parcelas.Sum(c => c.TotalDoPagamento);

        valorTransferenciaEdit.EditValue = _transferencia.TotalDoPagamento;

        valorDescontoEdit.EditValue = _transferencia.TotalDescontos;
    }
    /// <summary>
    /// Loads the connected user's branches only when branch restriction is on; otherwise
    /// `_filiaisUsuario` keeps its previous value.
    /// </summary>
    private void PreencherFilialDoUsuario()
    {
        if (!_exibirSomenteTituloFilialUsuario) return;
        _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);
    }

    /// <summary>
    /// Each transfer-type option rebuilds the payment-form combo, because the filter for the combo
    /// depends on which option is checked.
    /// </summary>
    private void PixOutroBancoOption_CheckedChanged(object? sender, EventArgs e)
    {
        MontaComboFormaPagamentoBanco();
    }
    private void PixProprioBancoOption_CheckedChanged(object? sender, EventArgs e)
    {
        MontaComboFormaPagamentoBanco();
    }
    /// <summary>
    /// When the contract code changes, the payment date is copied again from the date editor;
    /// Convert.ToDateTime turns a null EditValue into DateTime.MinValue.
    /// </summary>
    private void ContratoCombo_EditValueChanged(object sender, EventArgs e)
    {
        _transferencia.DataDePagamento = Convert.ToDateTime(dataTransferenciaEdit.EditValue);
    }

    private void TedCipOption_CheckedChanged(object? sender, EventArgs e)
    {
        MontaComboFormaPagamentoBanco();
    }
    private void DocOption_CheckedChanged(object? sender, EventArgs e)
    {
        MontaComboFormaPagamentoBanco();
    }

    private void CreditoEmContaOption_CheckedChanged(object? sender, EventArgs e)
    {
        MontaComboFormaPagamentoBanco();
    }

    /// <summary>
    /// Fills the combo with the bank payment forms linked to the current transfer choices, ordered
    /// by code.
    /// </summary>
    private void MontaComboFormaPagamentoBanco()
    {
        var filtros = ContruaListaDeFiltro();

        // Keyed by payment-form code; ToDictionary throws if two links share the same
        // FormaDePagamentoBanco.
        var vinculoFormaPagtoBancoMeioPagto = _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
            .ObterPor(filtros)
            .ToDictionary(c => c.FormaDePagamentoBanco.To<int>(), c => c.Codigo);


        // Keeps only the payment-form types whose key has a link that matches the filters.
        var tiposDeFormaDePagamentoBancos = _todosOsTiposDeFormasDePagamentoBanco
            .ObterTodos()
            .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key))
            .OrderBy(c => c.Key)
            .ToList();

        // Cleared first so that rebuilding after an option change does not add items on top of the
        // old ones.
        formaDePagamentoBancoCombo.Properties.Items.Clear();
        formaDePagamentoBancoCombo.PreencherComboCom(tiposDeFormaDePagamentoBancos, c => (object)c.Key, c => c.Value);
        // Sets the editor to the text of the lowest-coded type; on an empty list this is the
        // default pair's Value.
        formaDePagamentoBancoCombo.EditValue = tiposDeFormaDePagamentoBancos.OrderBy(c => c.Key).FirstOrDefault().Value;

        // Then selects the first item, so the lowest-coded form ends up selected.
        formaDePagamentoBancoCombo.SelectedIndex = 0;
        // A single choice is shown but locked; the user can only pick when there are two or more.
        formaDePagamentoBancoCombo.Enabled = tiposDeFormaDePagamentoBancos.Count > 1;
        // The combo and its label are hidden when no payment form matches.
        formaDePagamentoBancoCombo.Visible = tiposDeFormaDePagamentoBancos.Count > 0;
        formaDePagamentoBancoStatic.Visible = tiposDeFormaDePagamentoBancos.Count > 0;
    }

    /// <summary>
    /// Builds the three filters used by MontaComboFormaPagamentoBanco: payment method, boleto
    /// segment and transfer type.
    /// </summary>
    private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro()
    {
        var filtros = new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>();

        // The filter objects are the injected instances, changed in place on each call, so every
        // rebuild overwrites the values left by the last one.
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento.MeioDePagamento =
            TiposDeMeioPagamento.Transferencia;

        // Either PIX option switches the payment method from Transferencia to PixTransferencia;
        // every other option keeps Transferencia.
        if (pixProprioBancoOption.Checked || pixOutroBancoOption.Checked)
        {
            _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento.MeioDePagamento =
                TiposDeMeioPagamento.PixTransferencia;
        }

        filtros.Add(_filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento);

        // Transfers have no boleto segment, so this filter is always set to NaoDefinido.
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto.SegmentoDoBoleto =
            TipoSegmentoDeBoletoEnum.NaoDefinido;
        filtros.Add(_filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto);

        // The transfer type comes from ObterTipoDeTransferencia, which sets this filter from the
        // checked options.
        _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia.TipoDeTransferencia =
            ObterTipoDeTransferencia();
        filtros.Add(_filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia);

        // The array holds the three filter objects in a fixed order: payment method, segment,
        // transfer type.
        return filtros.ToArray();
    }
    /// <summary>
    /// The caller reads and writes the edited payment method through this property.
    /// </summary>
    IMeioDePagamento IControleDeMeioDePagamento.MeioDePagamento
    {
        get => _transferencia;
        // The cast throws InvalidCastException for any payment method that is not a
        // MeioDePagamentoTransferencia.
        set => _transferencia = (MeioDePagamentoTransferencia)value;
    }   
}
