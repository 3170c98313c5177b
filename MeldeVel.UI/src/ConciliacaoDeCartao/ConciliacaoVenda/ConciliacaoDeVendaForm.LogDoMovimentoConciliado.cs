/*
 * Opens a modal log window for the card movement focused in the reconciled-movements grid, after
 * finding its SAP card receipt by receipt line id.
 */
using System;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    public partial class ConciliacaoDeVendaForm : Nampula.UI.Form
    {
        private void VisualizarLogMovimentoConciliado_Click(object sender, EventArgs e)
        {
            // The handler silently does nothing when the focused row is not a MovimentoDeCartao,
            // such as when no row is focused.
            if (!(ViewMovimentoConciliado.GetRow(ViewMovimentoConciliado.FocusedRowHandle) is MovimentoDeCartao movimentoDeCartao))
                return;

            var comprovanteDeCartaoSap =
                _todosComprovanteDeCartaoDoSap.ObterPor(movimentoDeCartao.ComprovanteDeCartaoLinhaId);

            // If no receipt matches, no window opens.
            if (comprovanteDeCartaoSap is null)
                return;

            var form = new ComprovanteLogsForm(
                comprovanteDeCartaoSap,
                _todosComprovanteDeCartaoLog,
                _todoTipoDeConciliacaoDeCartao
            );

            // The window is modal and owned by this form.
            form.ShowDialog(this);
        }
    }
}
