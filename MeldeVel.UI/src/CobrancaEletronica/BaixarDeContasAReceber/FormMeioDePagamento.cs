/*
 * Collects how a receivables settlement is paid (cheque, bank transfer or cash) and fills the
 * payment screen from a BaixarContaAReceber object. The constructor reads company details, then
 * PreparaTela runs four steps in order: bind model properties to controls, fill the controls, show
 * or hide the cheque tab, and subscribe to change events. The binder built in FormatarControles is
 * kept in _formularioMeioDePagamento and used later to push model values into the controls. Totals
 * are shown twice, once in the administration currency and once in the other currency, and are
 * refreshed whenever the rate changes.
 */
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;

using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using static MeldeVel.UI.Pagamentos.Extensoes.ExtensoesDoCombo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using System.ComponentModel;
using MeldeVel.Dominio.Sbo.ContasContabils;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    public partial class FormMeioDePagamento : Form
    {
        /// <summary>
        /// Binder from FormatarControles that maps each bound model property to its control;
        /// PreecnherControles uses it, so it must be built first.
        /// </summary>
        private IFormulario<BaixarContaAReceber> _formularioMeioDePagamento;
        private IServicoDeBaixarContaAReceber _servicoDeBaixarContaAReceber;
        private IEmpresaLocalLogada _empresaLocalLogada;
        /// <summary>
        /// Currency code put in front of the local-currency totals; PremiteAlterarMoedaETaxa also
        /// checks whether any installment uses it.
        /// </summary>
        private String _administrationCurrency;
        /// <summary>
        /// Currency code put in front of the other-currency totals.
        /// </summary>
        private String _outraMoeda;
        private List<Moeda> _todasAsMoedas;

        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        /// <summary>
        /// Company details read once in the constructor; they set the decimal places of values and
        /// of the rate.
        /// </summary>
        private readonly DetalheDaEmpresa _detalheDaEmpresa;

        private TabControl tabMeiodePagamento;
        private XtraTabPage pagCheque;
        private XtraTabPage pagTransferencia;
        private XtraTabPage pagDinheiro;
        private Button cmdOk;
        private Button cmdCancelar;
        private DataGrid gridCheque;
        private GridView viewCheque;
        private EditText txtNumReferenciaTransf;
        private StaticText staticText26;
        private StaticText staticText4;
        private EditDateTime txtDataTransferencia;
        private EditTextButton txtContaContabilTransf;
        private StaticText fornecedorStatic;
        private EditTextButton txtContaContabilTransfNome;
        private EditTextButton txtContaContabilDinheiro;
        private StaticText staticText1;
        private EditTextButton txtContaContabilDinheiroNome;
        private StaticText staticText2;
        private EditDateTime txtDataLancamento;
        private StaticText staticText3;
        private EditDateTime txtDataVencimento;
        private StaticText staticText5;
        private EditDateTime txtDataDocumento;
        private StaticText staticText9;
        private EditTextButton txtValorTotalPagamento;
        private EditTextButton txtValorTotalDesconto;
        private StaticText staticText15;
        private EditTextButton txtValorTotalMulta;
        private StaticText staticText11;
        private EditTextButton txtValorTotalJuros;
        private StaticText staticText12;
        private CheckBox chkAlterarStatusBoletosParaLiquidado;
        private StaticText lblSaldo;
        private EditTextButton txtValorDinheiro;
        private StaticText lbValorDinheiro;
        private EditTextButton txtContaContabilCheque;
        private StaticText staticText6;
        private EditTextButton txtContaContabilChequeNome;
        private CheckBox chkAgruparPorFilialEPn;
        private StaticText LbObservacoes;
        private EditMemo observacoesEdit;
        private StaticText lblMoeda;
        private ComboBox cboMoeda;
        private EditTextButton txtTaxa;
        private StaticText lblTaxa;
        private EditTextButton txtValorTotalDescontoFc;
        private EditTextButton txtTotaPagamentoFc;
        private EditTextButton txtValorTotalMultaFc;
        private EditTextButton txtValorTotalJurosFc;
        private ComboBoxSimple itemDeFormularioCombo;
        private StaticText staticText7;

        /// <summary>
        /// The settlement being edited; the binder and the cheque grid read from and write to this
        /// instance.
        /// </summary>
        public BaixarContaAReceber BaixarContaAReceber { get; private set; }

        private IContainer components = null;

        public FormMeioDePagamento(BaixarContaAReceber baixarContaAReceber, IDetalhesDaEmpresa detalhesDaEmpresa, ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario)
        {
            BaixarContaAReceber = baixarContaAReceber;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            // Company details are read before InitializeComponent because the decimal places are
            // copied into the settlement right away.
            _detalheDaEmpresa = detalhesDaEmpresa.Obter(null);

            BaixarContaAReceber.CasasDecimaisDeValores = _detalheDaEmpresa.CasasDecimaisDeValores;

            InitializeComponent();
            CarregarDadosAuxiliares();
            PreparaTela();
            AtualizarLabelSaldoProvisioado(0m.To<int>(), 0);
        }

        private void PreparaTela()
        {
            FormatarControles();
            PreecnherControles();
            // Runs after the controls are filled, because it hides the cash value field that the
            // binder has just filled.
            MostraAbachequeCasoNecessario();
            // Subscribing last means the value changes made while filling the controls above don't
            // run these handlers.
            AssinarEventosControles();
        }

        private void PreencherItensDeFormulario()
        {
            var itensDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();
            // Adds a placeholder at the top with only a description set. ObterTodos must return a
            // mutable list for Insert to work.
            itensDeFormulario.Insert(0, new SboItensDeFormulario { Descricao = "Não Informado" });
            itemDeFormularioCombo.Properties.Items.Clear();
            itemDeFormularioCombo.PreencherComboCom(itensDeFormulario, c => c.Codigo, c => c.Descricao);
            // The default selection is the entry with code 0.
            itemDeFormularioCombo.AtribuirElementoPorCodigo(0);
        }

        private void AssinarEventosControles()
        {
            txtValorDinheiro.GotFocus += TxtValorDinheiro_GotFocus;
            cboMoeda.SelectedValueChanged += cboMoeda_OnSelectedValueChanged;
            txtTaxa.EditValueChanged += TxtTaxa_EditValueChanged;
            txtDataLancamento.EditValueChanged += TxtDataLancamento_EditValueChanged;
        }

        private void TxtDataLancamento_EditValueChanged(object sender, EventArgs e)
        {
            // Runs the currency-change logic again as if the combo had changed. The EventArgs is
            // null, so that handler must not read it.
            cboMoeda_OnSelectedValueChanged(cboMoeda, null);
        }

        private void TxtTaxa_EditValueChanged(object sender, EventArgs e)
        {
            // If the rate field holds anything other than a decimal (for example when it is
            // cleared), the rate becomes 1. The totals are then redrawn with the new rate.
            BaixarContaAReceber.Taxa = txtTaxa.EditValue is decimal ctaxa ? ctaxa : 1;
            PreecherValoresTotais();
        }

        private void TxtValorDinheiro_GotFocus(object sender, EventArgs e)
        {
            // This is null when there is no cheque list and 0 when the list is empty. A null fails
            // both comparisons below and falls into the subtraction, which then gives null.
            var valorCheque = BaixarContaAReceber.Cheques?.Sum(c => c.Valor);

            if (valorCheque <= 0)
            {
                txtValorDinheiro.EditValue = 0m;
            }
            else if (BaixarContaAReceber.ValorTotalDoPagamento == valorCheque)
            {
                txtValorDinheiro.EditValue = 0m;
            }
            else
            {
                // Suggests the rest of the payment as cash. For example, a total of 1000 with
                // cheques of 300 gives 700.
                txtValorDinheiro.EditValue = BaixarContaAReceber.ValorTotalDoPagamento - valorCheque;
            }
        }

        private void MostraAbachequeCasoNecessario()
        {
            // The cheque tab is shown only when all installments share one client and one branch.
            // With no installments the group count is 0, so the tab is hidden.
            var mostrar = BaixarContaAReceber.Parcelas
                .GroupBy(c => new { c.CodigoParceiro, c.FilialId })
                .Count() == 1;

            if (!mostrar)
                SetTextOnStatusBar("Não é possílvel recebimento de cheque, quando selecionado mais de 1 cliente ou documentos com filiais diferente!", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);
            // Also hides the cash value field and its label, because that value is the remainder
            // after cheques.
            pagCheque.PageVisible = txtValorDinheiro.Visible = lbValorDinheiro.Visible = mostrar;
        }



        private void PreecnherControles()
        {
            _formularioMeioDePagamento.PreencherTela(BaixarContaAReceber);
            PreecherValoresTotais();
            PreencherGridCheque();
            PrecherContaContabelCheuquePadraoSeNecessario();
            PreencherObservacao(BaixarContaAReceber);
            PreencherComboMoeda();
            PreencherItensDeFormulario();
            PremiteAlterarMoedaETaxa();
        }

        private void PreencherObservacao(BaixarContaAReceber baixarContaAReceber)
        {
            // Joins the distinct, non-empty installment notes in order of first appearance. Notes
            // "A", "", "A", "B" give "A, B".
            observacoesEdit.EditValue = string.Join(", ",
                baixarContaAReceber.Parcelas
                .Where(x => !string.IsNullOrEmpty(x.Observacao))
                .GroupBy(x => x.Observacao)
                .Select(x => x.Key)
                );
        }

        private void PrecherContaContabelCheuquePadraoSeNecessario()
        {
            var contaContabil = _servicoDeBaixarContaAReceber.ObterContaContabilChequePadrao();
            // With no default account, the cheque account fields keep whatever the binder put
            // there.
            if (null == contaContabil) return;

            txtContaContabilCheque.EditValue = contaContabil.Codigo;
            txtContaContabilChequeNome.EditValue = contaContabil.Nome;
        }

        private void PreencherGridCheque()
        {
            // Clearing the source first makes the grid rebind even when the same list is assigned
            // again.
            gridCheque.DataSource = null;
            // BindingList wraps the existing list instead of copying it, so rows edited in the
            // grid change BaixarContaAReceber.Cheques directly.
            gridCheque.DataSource = new BindingList<BaixarContaAReceberCheque>(BaixarContaAReceber.Cheques);
        }

        private void PreecherValoresTotais()
        {
            // Both sets of totals use the value decimal places. Only the currency prefix differs
            // between the local and the other-currency fields.
            txtValorTotalPagamento.EditValue = FormatarValor(BaixarContaAReceber.TotalPagamentoMoedaCorrente, _detalheDaEmpresa.CasasDecimaisDeValores, _administrationCurrency);
            txtValorTotalMulta.EditValue = FormatarValor(BaixarContaAReceber.ValorTotalMultaMoedaCorrente, _detalheDaEmpresa.CasasDecimaisDeValores, _administrationCurrency);
            txtValorTotalJuros.EditValue = FormatarValor(BaixarContaAReceber.TotalJurosMoedaCorrente, _detalheDaEmpresa.CasasDecimaisDeValores, _administrationCurrency);
            txtValorTotalDesconto.EditValue = FormatarValor(BaixarContaAReceber.ValorTotalDescontoMoedaCorrente, _detalheDaEmpresa.CasasDecimaisDeValores, _administrationCurrency);
            txtTotaPagamentoFc.EditValue = FormatarValor(BaixarContaAReceber.TotalPagamentoOutraMoeda, _detalheDaEmpresa.CasasDecimaisDeValores, _outraMoeda);
            txtValorTotalMultaFc.EditValue = FormatarValor(BaixarContaAReceber.ValorTotalMultaOutraMoeda, _detalheDaEmpresa.CasasDecimaisDeValores, _outraMoeda);
            txtValorTotalJurosFc.EditValue = FormatarValor(BaixarContaAReceber.ValorTotalDeJurosOutraMoeda, _detalheDaEmpresa.CasasDecimaisDeValores, _outraMoeda);
            txtValorTotalDescontoFc.EditValue = FormatarValor(BaixarContaAReceber.ValorTotalDescontoOutraMoeda, _detalheDaEmpresa.CasasDecimaisDeValores, _outraMoeda);
        }
        private static string FormatarValor(decimal valor, int casasDecimais, string moeda = null)
        {
            // Uses the "N" format with grouping separators in the current culture. For example,
            // 1234.5 with 2 places and currency "USD" gives "USD 1,234.50" under en-US.
            var formatoNumerico = $"N{casasDecimais}";
            return !string.IsNullOrEmpty(moeda)
                    ? moeda + " " + valor.ToString(formatoNumerico, System.Globalization.CultureInfo.CurrentCulture)
                    : valor.ToString(formatoNumerico, System.Globalization.CultureInfo.CurrentCulture) ?? "";
        }
        private void PremiteAlterarMoedaETaxa()
        {
            // This is a deferred query that is enumerated twice, once by Count and once by
            // Contains.
            var moedas = BaixarContaAReceber.Parcelas.Select(p => p.MoedaCodigo).Distinct();

            var qtdMoedas = moedas.Count();
            var temMoedaLocal = moedas.Contains(_administrationCurrency);

            var qtdCliente = BaixarContaAReceber.Parcelas.Select(p => p.CodigoParceiro).Distinct().Count();

            // Currency and rate can be edited in two cases. One is a single client whose
            // installments use more than one currency. The other is installments that share at
            // most one currency, none of them local. Installments all in the local currency
            // disable both fields. With no installments both fields are enabled, because qtdMoedas
            // is 0 and temMoedaLocal is false.
            cboMoeda.Enabled = txtTaxa.Enabled = (qtdCliente <= 1 && qtdMoedas > 1) || (qtdMoedas <= 1 && !temMoedaLocal);
        }

        private void FormatarControles()
        {
            // Each model property is paired with the control that shows it. The pairs listed here
            // are the fields that PreencherTela fills.
            _formularioMeioDePagamento = this.DefinirControlesPara<BaixarContaAReceber>()
                .Para(c => c.DataLancamento, txtDataLancamento)
                .Para(c => c.DataVencimento, txtDataVencimento)
                .Para(c => c.DataDocumento, txtDataDocumento)
                .Para(c => c.ContaContabilTransf, txtContaContabilTransf)
                .Para(c => c.ContaContabilTransfNome, txtContaContabilTransfNome)
                .Para(c => c.DataTransferencia, txtDataTransferencia)
                .Para(c => c.ReferenciaTransf, txtNumReferenciaTransf)
                .Para(c => c.ContaContabilDinheiro, txtContaContabilDinheiro)
                .Para(c => c.ContaContabilDinheiroNome, txtContaContabilDinheiroNome)
                .Para(c => c.AlterarStatusBoletosParaLiquidado, chkAlterarStatusBoletosParaLiquidado)
                .Para(c => c.ValorTotalDinheiro, txtValorDinheiro)
                .Para(c => c.ContaContabilCheque, txtContaContabilCheque)
                .Para(c => c.ContaContabilChequeNome, txtContaContabilChequeNome)
                .Para(c => c.AgruparPorFilialEParceirodeNegocio, chkAgruparPorFilialEPn)
                .Para(c => c.ObservacaoDiario, observacoesEdit)
                .Para(c => c.MoedaCodigo, cboMoeda)
                .Para(c => c.Taxa, txtTaxa)
                .Para(c => c.ItemDeFormulario, itemDeFormularioCombo)
                ;
            DefinirQuantidadeCasasDecimais();
            FormatarGrid();
            // Each account code field is set up together with the field that shows the account
            // name.
            FormatarListaDeSelecaoParaContaContabil(txtContaContabilTransf, txtContaContabilTransfNome);
            FormatarListaDeSelecaoParaContaContabil(txtContaContabilDinheiro, txtContaContabilDinheiroNome);
            FormatarListaDeSelecaoParaContaContabil(txtContaContabilCheque, txtContaContabilChequeNome);
        }

        private void DefinirQuantidadeCasasDecimais()
        {
            // The exchange rate uses the company's rate precision, while every total field uses
            // the value precision.
            txtTaxa.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeTaxas;
            txtValorTotalPagamento.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtValorTotalMulta.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtValorTotalJuros.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtValorTotalDesconto.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtTotaPagamentoFc.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtValorTotalMultaFc.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtValorTotalJurosFc.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
            txtValorTotalDescontoFc.DecimalPlaces = _detalheDaEmpresa.CasasDecimaisDeValores;
        }
    }
}
