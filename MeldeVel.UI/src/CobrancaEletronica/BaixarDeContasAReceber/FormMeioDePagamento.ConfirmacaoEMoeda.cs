/*
 * Handles confirming the chosen payment method for settling receivables, and picking the currency
 * and exchange rate. On OK, the selected tab and the payment controls are copied into
 * BaixarContaAReceber, the user confirms through a yes/no prompt, the service validates, and the
 * dialog closes with OK. Any exception is shown as an error and the form stays open. The currency
 * combo is filled from _todasAsMoedas and starts on _administrationCurrency. Each selection looks
 * up the rate for the posting date and writes it to both txtTaxa and BaixarContaAReceber.Taxa.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    public partial class FormMeioDePagamento : Form
    {
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Filling runs before the prompt so the description shows the current tab;
                // answering No still leaves BaixarContaAReceber updated.
                PreecherDadosMeioDePagamento();

                string pergunta = $"Deseja baixar as parcelas com meio de pagamento [{ObterDescricaoMeioDePagamentoselecioando()}]?";

                if (MessageBox(pergunta, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;

                // A validation failure surfaces as an exception caught below, so the dialog result
                // is not set and the form stays open.
                _servicoDeBaixarContaAReceber.ValidarBaixarContaAReceber(BaixarContaAReceber);

                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private object ObterDescricaoMeioDePagamentoselecioando()
        {
            List<BaseParaEnumerador<TipoDeBaixarContaAReceberEnum>> listadeEnumConta = this.Resolve<ITodosOsEnumeradores>().ObterTodos<TipoDeBaixarContaAReceberEnum>();

            // The cheque-plus-cash combination has no single entry, so both descriptions are
            // joined with a slash.
            if (BaixarContaAReceber.EhPagamentoChequeDinheiro)
                return $"{TipoDeBaixarContaAReceberEnum.Cheque.GetDescription()}/{TipoDeBaixarContaAReceberEnum.Dinheiro.GetDescription()}";

            // The stored type is matched against the enumerator list by integer value.
            return listadeEnumConta.FirstOrDefault(c => c.ID.To<int>() == BaixarContaAReceber.TipoDeBaixaContaAReceberEnum.To<int>()).Description;
        }

        private void PreecherDadosMeioDePagamento()
        {
            BaixarContaAReceber.TipoDeBaixaContaAReceberEnum = ObterTipoDeBaixa();
            _formularioMeioDePagamento.PreencherPropriedades(BaixarContaAReceber);
            // Cheque grouping by partner follows whether the cheque tab page is currently visible.
            BaixarContaAReceber.EhChequeAgrupadoMesmoParceiro = pagCheque.PageVisible;

            var baindingList = gridCheque.DataSource as BindingList<BaixarContaAReceberCheque>;
            // Copying into a new list means rows later added to or removed from the grid do not
            // change the stored cheques.
            BaixarContaAReceber.Cheques = new List<BaixarContaAReceberCheque>(baindingList);
        }

        private TipoDeBaixarContaAReceberEnum ObterTipoDeBaixa()
        {
            // Tab pages map to enum values offset by one: index 0 gives value 1, index 2 gives
            // value 3.
            return (TipoDeBaixarContaAReceberEnum)tabMeiodePagamento.SelectedTabPageIndex + 1;
        }

        private void SomarTotalizador()
        {
            var selectedHandles = new List<BaixarContaAReceberCheque>();
            var baindingList = viewCheque.DataSource as BindingList<BaixarContaAReceberCheque>;
            var sum = baindingList.Sum(x => x.Valor);
            AtualizarLabelSaldoProvisioado(selectedHandles.Count, sum);
        }

        private void AtualizarLabelSaldoProvisioado(int totalDocSel, decimal sumTotal = 0)
        {
            // N2 shows two decimals using the current culture, so 1234.5 appears as 1,234.50 under
            // en-US.
            lblSaldo.Text = $"Saldo R$ : {sumTotal:N2} ";
        }

        private void PreencherComboMoeda()
        {
            cboMoeda.ValidValues.Clear();
            cboMoeda.Properties.Items.Clear();

            foreach (Moeda moeda in _todasAsMoedas)
            {
                cboMoeda.ValidValues.Add(moeda.Codigo.To<string>(), moeda.Nome);
            }

            cboMoeda.Select(_administrationCurrency);

            PreencherTaxaDeCambio(_administrationCurrency);
        }

        private void cboMoeda_OnSelectedValueChanged(object sender, EventArgs e)
        {

            if (!(sender is ComboBox combo)) return;

            // The rate field appears only when the chosen currency differs from the administration
            // currency.
            txtTaxa.Visible = lblTaxa.Visible = combo.Selected.Value.ToString() != _administrationCurrency;

            _outraMoeda = combo.Selected.Value.ToString();

            PreencherTaxaDeCambio(combo.Selected.Value.ToString());
        }

        private void PreencherTaxaDeCambio(string codigoDaMoeda)
        {

            DateTime.TryParse(txtDataLancamento.EditValue?.ToString(), out var dataLancamento);
            // If the posting date is empty or unparsable, TryParse leaves MinValue and today's
            // date is used.
            DateTime dataDoLancamento = dataLancamento == DateTime.MinValue ? DateTime.Today : dataLancamento;

            TaxaDeCambio informarTaxaDeCambio = _servicoDeBaixarContaAReceber.ObterTaxaDeCambio(codigoDaMoeda, dataDoLancamento);

            // With no rate found, the field and Taxa keep their previous values.
            if (informarTaxaDeCambio == null) return;

            txtTaxa.EditValue = informarTaxaDeCambio.Taxa;
            BaixarContaAReceber.Taxa = informarTaxaDeCambio.Taxa;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
