/*
 * Builds a read-only change-log window entirely in code, with no designer file. The constructor
 * sets the title, docks a grid and a closing button, queries the service with the filter's three
 * keys, and binds the sorted list before adding the export menu.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Infra.Tipos.LogsCadastro;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.LogsCadastro
{
    /// <summary>
    /// The change log of one record (environment, class and object of the filter): each changed
    /// field with its old and new values, who saved it and when, newest first.
    /// </summary>
    public class FormLogCadastroList : Nampula.UI.Form
    {
        public FormLogCadastroList(IServicoLogCadastro servicoLogCadastro, FiltroLogCadastro filtro)
        {
            // The window title carries filtro.Origem, while the query below uses Ambiente, Classe
            // and Objeto.
            Text = "Log de Alterações - " + filtro.Origem;
            Size = new Size(800, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            // Stops edits in the cells, since the rows only show history.
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<LogCadastro>()
                .IncluirCampo(l => l.DataHora, "Data").ComoDataHora()
                .IncluirCampo(l => l.Usuario, "Usuário")
                .IncluirCampo(l => l.Campo, "Campo")
                .IncluirCampo(l => l.ValorAntigo, "Valor Antigo")
                .IncluirCampo(l => l.ValorNovo, "Valor Novo")
                .IncluirCampo(l => l.Versao, "Versão");
            // The Cancel result plus CancelButton let both the button and Esc close the form when
            // it is shown as a dialog.
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(grid);
            Controls.Add(fechar);
            CancelButton = fechar;
            // Ordering happens here on the returned list, so the service's own order does not
            // matter.
            grid.DataSource = servicoLogCadastro.ObterPor(filtro.Ambiente, filtro.Classe, filtro.Objeto)
                .OrderByDescending(l => l.DataHora).ToList();
            view.CreateMenuExport();
        }
    }
}
