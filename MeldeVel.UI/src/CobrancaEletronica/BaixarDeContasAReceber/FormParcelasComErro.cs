/*
 * Shows, in a read-only list, the installments passed in by the caller together with the error
 * text each one holds in LogErro.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    /// <summary>
    /// The installments that a settlement could not post, each with the error it gave.
    /// </summary>
    public class FormParcelasComErro : Nampula.UI.Form
    {
        public FormParcelasComErro(List<BaixarContaAReceberParcela> parcelasComErro)
        {
            Text = "Parcelas com Erro";
            ClientSize = new System.Drawing.Size(900, 400);
            var grid = new Nampula.UI.DataGrid { Dock = System.Windows.Forms.DockStyle.Fill };
            var view = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grid };
            grid.MainView = view;
            Controls.Add(grid);
            // One column per field, with the payment total formatted as a decimal.
            view.DefinirColunasCom<BaixarContaAReceberParcela>()
                .IncluirCampo(c => c.DocumentoId, "Nº Documento")
                .IncluirCampo(c => c.ParcelaId, "Parcela")
                .IncluirCampo(c => c.CodigoParceiro, "Parceiro")
                .IncluirCampo(c => c.TotalDoPagamento, "Total do Pagamento").ComoDecimal()
                .IncluirCampo(c => c.LogErro, "Erro");
            // The caller's list is bound as it is, with no copy made here.
            grid.DataSource = parcelasComErro;
            // Runs after binding so the widths fit the loaded values, such as long error texts.
            view.BestFitColumns();
        }
    }
}
