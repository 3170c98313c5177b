/*
 * Asks for one date, starting at today. OK demands a non-empty editor, stores the date in
 * DataDeCredito and closes with DialogResult.OK. Cancel or Esc close with DialogResult.Cancel and
 * leave DataDeCredito at default(DateTime).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Asks for the credit date that the validation of a return gives to its occurrences.
    /// </summary>
    public class FormRetornoDataCredito : Nampula.UI.Form
    {
        private readonly Nampula.UI.EditDateTime _dataDeCreditoEdit;

        /// <summary>
        /// Set only by OK. After a cancel it keeps default(DateTime).
        /// </summary>
        public DateTime DataDeCredito { get; private set; }

        public FormRetornoDataCredito()
        {
            Text = "Data de Crédito";
            ClientSize = new Size(300, 80);
            var rotulo = new Nampula.UI.StaticText { Text = "Data de Crédito" };
            rotulo.SetBounds(12, 15, 100, 18);
            _dataDeCreditoEdit = new Nampula.UI.EditDateTime { DateTime = DateTime.Today };
            _dataDeCreditoEdit.SetBounds(120, 12, 168, 20);
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(12, 46, 86, 24);
            ok.Click += Ok_Click;
            // DialogResult.Cancel lets this button close the modal form with no handler.
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(104, 46, 86, 24);
            Controls.AddRange(new Control[] { rotulo, _dataDeCreditoEdit, ok, cancelar });
            // Makes Esc act as Cancelar.
            CancelButton = cancelar;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // A cleared editor has empty text, and this is caught before DateTime is read.
                if (string.IsNullOrEmpty(_dataDeCreditoEdit.Text))
                    throw new Exception("Informe a data de crédito.");

                DataDeCredito = _dataDeCreditoEdit.DateTime;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The form stays open, so the user can correct the date and press OK again.
                ShowMessageError(ex);
            }
        }
    }
}
