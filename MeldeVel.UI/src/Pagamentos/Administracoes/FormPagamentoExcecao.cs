/*
 * Shows the failed payments in a read-only grid, one row per PagamentoExcessao with its error
 * message, with an export menu on the view and a Fechar button.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The payments that failed in an online (bank API) operation, each with its error, under the
    /// title the caller gives.
    /// </summary>
    public class FormPagamentoExcecao : Nampula.UI.Form
    {
        public FormPagamentoExcecao(List<PagamentoExcessao> pagamentosComExcecao, string titulo)
        {
            Text = titulo;
            Size = new Size(900, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            // Columns are declared from PagamentoExcessao properties in this order, with the due
            // date formatted as a date and the value as a decimal.
            view.DefinirColunasCom<PagamentoExcessao>()
                .IncluirCampo(p => p.ChaveDoBoleto, "Pagamento")
                .IncluirCampo(p => p.NrTransferencia, "Nº Transferência")
                .IncluirCampo(p => p.ParceiroCodigo, "Parceiro")
                .IncluirCampo(p => p.ParceiroNome, "Nome do Parceiro")
                .IncluirCampo(p => p.Vencimento, "Vencimento").ComoData()
                .IncluirCampo(p => p.ValorDocumento, "Valor").ComoDecimal()
                .IncluirCampo(p => p.ProtocoloPagamentoOnline, "Protocolo")
                .IncluirCampo(p => p.MensagemErro, "Erro");
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // The grid is added before the button. WinForms docks the last-added control first, so
            // Fechar takes the bottom edge and the grid fills the remaining space.
            Controls.Add(grid);
            Controls.Add(fechar);
            // Esc and Fechar both close the form with Cancel.
            CancelButton = fechar;
            grid.DataSource = pagamentosComExcecao;
            view.CreateMenuExport();
        }
    }
}
