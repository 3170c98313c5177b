/*
 * Keeps a batch boleto confirmation form in step with the focused row of the boletos grid. When
 * focus moves to a Boleto, that Boleto becomes the shared selection. Its bank code, typeable line,
 * type and any missing dates are derived from its barcode, and the screen is refilled. If the
 * barcode yields no valid typeable line, the form switches to manual barcode entry.
 */
using System;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    public partial class ConfirmaBoletoEmLoteForm : Nampula.UI.Form
    {
        private void GridViewTransferencias_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Any failure is shown on the status bar instead of propagating out of the event
            // handler.
            try
            {
                var boleto = gridViewBoletos.GetFocusedRow() as Boleto;

                // If no row is focused or the row is not a Boleto, the previous selection and
                // screen are left unchanged.
                if (boleto == null) return;

                _boletoSelecionado = boleto;
                AtualizarDadosBoleto();
                PreencherBeneficiario();
                PreencherTela();
            }
            catch (Exception erro) { SetTextOnStatusBar(erro.Message); }
        }

        private void AtualizarDadosBoleto()
        {
            _linhaDigitavelDoBoleto =
                new LinhaDigitavelDoBoleto()
                {
                    CodigoDeBarras = _boletoSelecionado.CodigoBarras
                };

            _linhaDigitavelDoBoleto.GeraLinhaDigitavel();

            // Dates that are already set are kept. Only unset ones (MinValue) take the due date
            // decoded from the barcode, so an unset PmntDate also defaults to that due date.
            if (_boletoSelecionado.DataVencimento == DateTime.MinValue)
                _boletoSelecionado.DataVencimento = _linhaDigitavelDoBoleto.DataDeVencimento;

            if (_boletoSelecionado.PmntDate == DateTime.MinValue)
                _boletoSelecionado.PmntDate = _linhaDigitavelDoBoleto.DataDeVencimento;

            _boletoSelecionado.CodigoBanco = _linhaDigitavelDoBoleto.CodigoDoBanco;
            _boletoSelecionado.LinhaDigitavel = _linhaDigitavelDoBoleto.LinhaDigitavel;
            _boletoSelecionado.TipoBoleto = _linhaDigitavelDoBoleto.TipoDeBoleto.To<int>().ToString();
            // The two options are mutually exclusive: the arrecadação type checks the
            // concessionária option, and any other type checks the bank option.
            boletoBancarioOption.Checked = _linhaDigitavelDoBoleto.TipoDeBoleto != TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;
            boletoConcessionariaOption.Checked = _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;
            bancosCombo.EditValue = string.Empty;

            PreencherBeneficiario();
            PreparaControlesBoleto();
            PreparaControlesBoletoArrecadacao();

            // When the line is invalid, the barcode editor is unlocked and focused so the user can
            // type the code.
            if (_linhaDigitavelDoBoleto.LinhaEhValida) return;

            ckbBarras.Checked = true;
            codigoDeBarrasEdit.Properties.ReadOnly = false;
            codigoDeBarrasEdit.Enabled = true;
            ExibirOuOcultarControles(false);
            codigoDeBarrasEdit.Focus();
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
