/*
 * Lists transfers between accounts in a read-only grid with their number, date, payee, value and
 * validation log, and closes through a bottom button or Esc.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The transfers between accounts that an operation could not handle, each with its error.
    /// </summary>
    public class ListaTranserenciaEntreContasComErro : Nampula.UI.Form
    {
        public ListaTranserenciaEntreContasComErro(List<TransferenciaEntreConta> transferenciasComErro)
        {
            Text = "Transferências entre contas com erro";
            Size = new Size(900, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<TransferenciaEntreConta>()
                .IncluirCampo(t => t.Id, "Código")
                .IncluirCampo(t => t.NrTransferencia, "Nº Transferência")
                .IncluirCampo(t => t.DataTransferencia, "Data").ComoData()
                .IncluirCampo(t => t.FavorecidoNome, "Favorecido")
                .IncluirCampo(t => t.ValorDaTransferencia, "Valor").ComoDecimal()
                .IncluirCampo(t => t.LogValidacao, "Erro");
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // Grid first, button second: docking works from the last-added control back, so the
            // button claims the bottom strip and the grid fills what is left.
            Controls.Add(grid);
            Controls.Add(fechar);
            CancelButton = fechar;
            // The list is bound only after the columns are defined. Rows keep the list's order,
            // and since editing is off the grid never changes them.
            grid.DataSource = transferenciasComErro;
            view.CreateMenuExport();
        }
    }
}
