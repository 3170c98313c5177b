/*
 * Shows a read-only grid of partners (code, name, CPF/CNPJ, e-mail) with a Close button below; the
 * form only displays the list the caller passes in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The partners to whom a payment receipt could not be e-mailed (no e-mail address on record).
    /// </summary>
    public class ListaParceirosLogsEnvioEmailForm : Nampula.UI.Form
    {
        public ListaParceirosLogsEnvioEmailForm(List<Parceiro> parceirosSemEmail)
        {
            Text = "Parceiros sem e-mail para envio do comprovante";
            Size = new Size(700, 400);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<Parceiro>()
                .IncluirCampo(p => p.Codigo, "Parceiro")
                .IncluirCampo(p => p.Nome, "Nome do Parceiro")
                .IncluirCampo(p => p.CpfCnpj, "CPF/CNPJ")
                .IncluirCampo(p => p.Email, "E-mail");
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // The grid is added before the button because docking is laid out from the last-added
            // control back. The button takes its bottom strip first and the grid fills the rest;
            // reversed, the grid would fill everything and the button would sit over it.
            Controls.Add(grid);
            Controls.Add(fechar);
            CancelButton = fechar;
            grid.DataSource = parceirosSemEmail;
            view.CreateMenuExport();
        }
    }
}
