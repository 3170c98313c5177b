/*
 * Handles two events of the reconciled-movement grid: rows whose movement was reconciled with a
 * divergence are painted yellow, and the log button opens a modal window for the focused row's
 * card receipt. Both handlers read the row from ViewMovimentoConciliado and do nothing unless it
 * is a MovimentoDeCartao.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento
{
    public partial class ConciliacaoDePagamentoForm : Nampula.UI.Form
    {
        private void ViewMovimentoConciliado_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // The type pattern also rejects null, so such rows keep the default appearance.
            if (ViewMovimentoConciliado.GetRow(e.RowHandle) is not MovimentoDeCartao movimentoDeCartao) return;
            if (!movimentoDeCartao.ConciliadoComDivergencia) return;
            e.Appearance.BackColor = System.Drawing.Color.Yellow;
        }

        private void VisualizarLogMovimentoConciliado_Click(object sender, EventArgs e)
        {
            if (ViewMovimentoConciliado.GetRow(ViewMovimentoConciliado.FocusedRowHandle) is not MovimentoDeCartao movimento) return;

            // The receipt is found through the movement's line id; when none comes back, no window
            // opens.
            var docEntrada = _todosComprovanteDeCartaoDoSap.ObterPor(movimento.ComprovanteDeCartaoLinhaId);

            if (docEntrada == null) return;

            var frmLog = new ComprovanteLogsForm(docEntrada, _todosComprovanteDeCartaoLog, _todoTipoDeConciliacaoDeCartao);
            // Passing this as owner keeps the log window modal over this form.
            frmLog.ShowDialog(this);
        }
    }
}
