/*
 * Shows, read-only, the installments that one slip object already carries in its Parcelas, with no
 * service call, so the list is whatever the object held when the form opened.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    /// <summary>
    /// The installments that one grouped slip gathers, read from the slip itself.
    /// </summary>
    public class FormBeletoAgrupadoParcela : Nampula.UI.Form
    {
        public FormBeletoAgrupadoParcela(BoletoDeCobranca boletoDeCobranca)
        {
            // The title shows the slip's Codigo.
            Text = $"Parcelas Agrupadas do Boleto {boletoDeCobranca.Codigo}";
            Size = new Size(800, 400);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            // Editing is turned off, so the grid only displays.
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<BoletoDeCobrancaParcela>()
                .IncluirCampo(p => p.DocumentoId, "Documento")
                .IncluirCampo(p => p.SerialNota, "Nota")
                .IncluirCampo(p => p.Parcela, "Parcela")
                .IncluirCampo(p => p.ValorDaParcela, "Valor da Parcela").ComoDecimal()
                .IncluirCampo(p => p.ValorDoDesconto, "Desconto").ComoDecimal()
                .IncluirCampo(p => p.ValorDeJuros, "Juros").ComoDecimal()
                .IncluirCampo(p => p.ValorDeMulta, "Multa").ComoDecimal()
                .IncluirCampo(p => p.ValorDoDocumento, "Valor do Documento").ComoDecimal();
            Controls.Add(grid);
            // Binds the slip's own Parcelas collection directly.
            grid.DataSource = boletoDeCobranca.Parcelas;
        }
    }
}
