/*
 * Base dialog that lists forecasts in a read-only grid bound, through a BindingSource, to the list
 * the caller passed. Remover deletes the selected forecasts from that same list and refreshes the
 * grid. OK closes with DialogResult.OK only while the list is not empty, and Cancelar or Esc
 * closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// What the batch generations of payments show before they run: the forecasts the service
    /// prepared, in a grid. The user takes out the ones not to generate (the caller's own list
    /// loses them) and confirms with OK; the caller then generates what is left.
    /// </summary>
    public abstract class ConfirmacaoEmLoteForm : Nampula.UI.Form
    {
        /// <summary>
        /// This is the caller's own list instance, so removals made by this form are visible to the
        /// caller after the dialog closes.
        /// </summary>
        protected readonly List<Boleto> ListaDePrevisaoDePagamento;
        /// <summary>
        /// A plain List raises no change events, so the grid sees removals only when this
        /// BindingSource is reset.
        /// </summary>
        private readonly BindingSource _previsoes = new BindingSource();
        protected readonly DataGridView PrevisoesGrid = new DataGridView
        {
            ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, Dock = DockStyle.Fill
        };

        protected ConfirmacaoEmLoteForm(string titulo, List<Boleto> listaDePrevisaoDePagamento)
        {
            Text = titulo;
            ClientSize = new System.Drawing.Size(800, 420);
            ListaDePrevisaoDePagamento = listaDePrevisaoDePagamento;
            _previsoes.DataSource = listaDePrevisaoDePagamento;
            PrevisoesGrid.DataSource = _previsoes;

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.Click += cmdOk_Click;
            var remover = new Nampula.UI.Button { Text = "Remover" };
            remover.Click += cmdRemover_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            botoes.Controls.AddRange(new Control[] { ok, cancelar, remover });
            // The grid is added before the button panel. WinForms docks the last-added control
            // first, so the panel takes the bottom edge and the grid fills the rest.
            Controls.Add(PrevisoesGrid);
            Controls.Add(botoes);
            CancelButton = cancelar;
        }

        /// <summary>
        /// This is null when the list is empty, since the BindingSource then has no current item.
        /// </summary>
        protected Boleto PrevisaoSelecionada => _previsoes.Current as Boleto;

        private void cmdRemover_Click(object sender, EventArgs e)
        {
            // Removal works on the list, not on the grid rows. The grid is refreshed only after
            // the loop, so the SelectedRows being walked stay unchanged during it.
            foreach (DataGridViewRow linha in PrevisoesGrid.SelectedRows)
                if (linha.DataBoundItem is Boleto previsao) ListaDePrevisaoDePagamento.Remove(previsao);
            _previsoes.ResetBindings(false);
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty list shows an error and leaves the form open, so OK never returns an
                // empty batch.
                if (ListaDePrevisaoDePagamento.Count == 0)
                    throw new Exception("Não há nenhuma previsão de pagamento para gerar!");
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
