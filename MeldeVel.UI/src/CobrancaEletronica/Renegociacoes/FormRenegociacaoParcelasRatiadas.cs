/*
 * Shows, read-only, the ParcelasRateio of the proposal it is given, with every value column at two
 * decimals and ParcelaDesc in the title. The grid and view are built in code, and the form has no
 * buttons.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    /// <summary>
    /// The parts of the renegotiated installments that one proposal takes, read from the proposal.
    /// </summary>
    public class FormRenegociacaoParcelasRatiadas : Nampula.UI.Form
    {
        public FormRenegociacaoParcelasRatiadas(RenegociacaoProposta proposta)
        {
            Text = $"Parcelas Rateadas da Proposta {proposta.ParcelaDesc}";
            Size = new System.Drawing.Size(900, 400);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            // Read-only, so the grid cannot change the proposal's objects.
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<RenegociacaoParcelaRateio>()
                .IncluirCampo(p => p.DocumentoId, "Documento")
                .IncluirCampo(p => p.ParcelaId, "Nº parcela")
                .IncluirCampo(p => p.DataDocumento, "Data Documento").ComoData()
                .IncluirCampo(p => p.ValorParcela, "Valor Parcela").ComoDecimal(2)
                .IncluirCampo(p => p.ValorJurosParcela, "Juros").ComoDecimal(2)
                .IncluirCampo(p => p.ValorMultaParcela, "Multa").ComoDecimal(2)
                .IncluirCampo(p => p.ValorTaxaParcela, "Taxa").ComoDecimal(2)
                .IncluirCampo(p => p.ValorDescontoParcela, "Desconto").ComoDecimal(2)
                .IncluirCampo(p => p.ValorImpostoRetido, "Imposto Retido").ComoDecimal(2)
                .IncluirCampo(p => p.ValoLiquido, "Valor Líquido").ComoDecimal(2);
            Controls.Add(grid);
            // The data is bound after the columns are defined, so only the listed fields are
            // shown.
            grid.DataSource = proposta.ParcelasRateio;
        }
    }
}
