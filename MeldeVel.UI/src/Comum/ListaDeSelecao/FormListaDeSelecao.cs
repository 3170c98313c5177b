
/*
 * Generic modal picker built entirely in code. Its grid shows only the visible columns of the list
 * parameter and starts with the rows already found. Enter in the search box replaces those rows
 * through the search delegate it was given. The caller reads Selecionado once ShowDialog returns
 * OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;

namespace MeldeVel.UI.Comum.ListaDeSelecao.Extencoes
{
    /// <summary>
    /// The selection window: the rows found, in the list's columns, a field to search again, and
    /// Escolher / Cancelar. A double click or Escolher takes the focused row.
    /// </summary>
    public class FormListaDeSelecao<T> : Nampula.UI.Form
    {
        private readonly GridControl _grid = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView _view = new GridView();
        private readonly Func<string, List<T>> _pesquisar;

        public FormListaDeSelecao(IListaDeSelecaoParametro parametro, List<T> encontrados, Func<string, List<T>> pesquisar)
        {
            _pesquisar = pesquisar;
            Text = parametro.NomeDaTela;
            Size = new Size(640, 420);
            var pesquisa = new Nampula.UI.EditText { Dock = DockStyle.Top };
            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            var escolher = new Nampula.UI.Button { Text = "Escolher" };
            botoes.Controls.Add(cancelar);
            botoes.Controls.Add(escolher);
            _grid.MainView = _view;
            _view.OptionsBehavior.Editable = false;
            // Without this, the grid would add columns for every property of T; here only the
            // listed columns appear.
            _view.OptionsBehavior.AutoPopulateColumns = false;
            foreach (var coluna in parametro.Colunas.Where(c => c.IsVisible))
            {
                // The column name is the field binding, which may be a dotted path for a nested
                // property.
                var gridColumn = _view.Columns.AddVisible(coluna.Name, coluna.Description);
                // A size of 0 keeps the grid's default width.
                if (coluna.Size > 0) gridColumn.Width = coluna.Size;
                if (coluna.Type == TipoDaColuna.ft_Date) gridColumn.DisplayFormat.FormatType = FormatType.DateTime;
            }
            Controls.Add(_grid);
            // Later-added controls dock first, so the grid, added first, fills the space left
            // between the search box and the button bar.
            Controls.Add(pesquisa);
            Controls.Add(botoes);
            // Esc, like the Cancelar button, closes the dialog with Cancel.
            CancelButton = cancelar;
            _grid.DataSource = encontrados;
            escolher.Click += (sender, e) => Escolher();
            _view.DoubleClick += (sender, e) => Escolher();
            pesquisa.KeyDown += (sender, e) =>
            {
                // A null search result clears the grid rather than keeping the old rows.
                if (e.KeyCode == Keys.Enter) _grid.DataSource = _pesquisar(pesquisa.Text) ?? new List<T>();
            };
        }

        public T Selecionado { get; private set; }

        private void Escolher()
        {
            // With no focused row, or one that is not a T, nothing happens and the dialog stays
            // open.
            if (!(_view.GetFocusedRow() is T row)) return;
            Selecionado = row;
            // Setting DialogResult on a modal form closes it with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
