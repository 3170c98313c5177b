/*
 * Takes the installments passed in, groups them by partner code and name, and shows one summed row
 * per group with footer totals across all groups. The grid is bound to the summary rows built
 * here, so nothing the user sees links back to the individual installments.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    /// <summary>
    /// The installments listed, summed per partner: how many, their value, charges and the total to
    /// pay.
    /// </summary>
    public class FormResumoParcelasContaAReceber : Nampula.UI.Form
    {
        public FormResumoParcelasContaAReceber(List<BaixarContaAReceberParcela> parcelas)
        {
            Text = "Resumo das Parcelas";
            ClientSize = new System.Drawing.Size(900, 400);
            var grid = new Nampula.UI.DataGrid { Dock = System.Windows.Forms.DockStyle.Fill };
            var view = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grid };
            grid.MainView = view;
            Controls.Add(grid);
            // The count column's footer uses the "{0}" format so it shows a whole number, while
            // the money columns use the default decimal footer.
            view.DefinirColunasCom<ResumoDoParceiro>()
                .IncluirCampo(c => c.CodigoParceiro, "Parceiro")
                .IncluirCampo(c => c.NomeParceiro, "Nome do Parceiro")
                .IncluirCampo(c => c.Quantidade, "Parcelas").SomarNoRodape("{0}")
                .IncluirCampo(c => c.ValorParcela, "Valor das Parcelas").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.Juros, "Juros").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.Multa, "Multa").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.Desconto, "Desconto").ComoDecimal().SomarNoRodape()
                .IncluirCampo(c => c.TotalDoPagamento, "Total do Pagamento").ComoDecimal().SomarNoRodape();
            // Groups by the code and name pair, so one code seen with two different names gives
            // two rows. Example: three installments of partner C1 worth 100, 200 and 50 become one
            // row with Quantidade 3 and ValorParcela 350. Juros sums TotalJuros and Multa sums
            // ValorMulta; an empty input list gives no rows.
            grid.DataSource = parcelas
                .GroupBy(p => new { p.CodigoParceiro, p.NomeParceiro })
                .Select(g => new ResumoDoParceiro
                {
                    CodigoParceiro = g.Key.CodigoParceiro,
                    NomeParceiro = g.Key.NomeParceiro,
                    Quantidade = g.Count(),
                    ValorParcela = g.Sum(p => p.ValorParcela),
                    Juros = g.Sum(p => p.TotalJuros),
                    Multa = g.Sum(p => p.ValorMulta),
                    Desconto = g.Sum(p => p.ValorDesconto),
                    TotalDoPagamento = g.Sum(p => p.TotalDoPagamento)
                })
                .ToList();
            view.BestFitColumns();
        }

        /// <summary>
        /// Row type used only by this grid; its properties are what the columns bind to.
        /// </summary>
        private class ResumoDoParceiro
        {
            public string CodigoParceiro { get; set; }
            public string NomeParceiro { get; set; }
            public int Quantidade { get; set; }
            public decimal ValorParcela { get; set; }
            public decimal Juros { get; set; }
            public decimal Multa { get; set; }
            public decimal Desconto { get; set; }
            public decimal TotalDoPagamento { get; set; }
        }
    }
}
