
/*
 * Builds a DevExpress grid view's columns in code as a fluent chain. DefinirColunasCom clears the
 * view and returns a holder of the view and its columns. Each IncluirCampo adds a column and makes
 * it the holder's current column, and the calls after it (formats, editors, footer totals, edit
 * rights) act on that column until the next IncluirCampo. The GridColumn overloads do the same to
 * a column obtained some other way. SelecionarLinhas uses the chain to build a modal checkbox
 * picker, defining the columns before it binds the data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// Defines a grid's columns from a class, one IncluirCampo a column, each followed by the calls
    /// that format it.
    /// </summary>
    public static class ExtensoesDoGridView
    {
        /// <summary>
        /// Starts over: the view loses its columns and stops making them from the data.
        /// </summary>
        public static IColumnOrColumns<TSource> DefinirColunasCom<TSource>(this GridView gridView)
        {
            // Turned off so that binding a data source adds no column per property, and only the
            // IncluirCampo columns appear.
            gridView.OptionsBehavior.AutoPopulateColumns = false;
            gridView.Columns.Clear();
            // The holder shares the view's own column collection, so columns added through it go
            // straight into the view.
            return new ColumnOrColumns<TSource> { GridView = gridView, GridColumns = gridView.Columns };
        }

        /// <summary>
        /// Adds a visible column for the property; a read-only column cannot be edited.
        /// </summary>
        public static IColumnOrColumns<TSource> IncluirCampo<TSource, TProperty>(this IColumnOrColumns<TSource> columns,
            Expression<Func<TSource, TProperty>> campo, string headerText, bool readOnly = true)
        {
            // The field name is the lambda's member path: f => f.Conta.Codigo gives
            // "Conta.Codigo", which becomes the column's FieldName.
            var fieldName = NomeDoCampo(campo.Body);
            var column = columns.GridColumns.AddVisible(fieldName, headerText);
            // Dots are removed from the control name, so "Conta.Codigo" gives "colContaCodigo".
            column.Name = "col" + fieldName.Replace(".", "");
            // AllowEdit and ReadOnly are set opposite to each other, so a read-only column opens
            // no editor at all; PermitirCopiar is the one mix that opens an editor while still
            // refusing changes.
            column.OptionsColumn.AllowEdit = !readOnly;
            column.OptionsColumn.ReadOnly = readOnly;
            // Later calls in the chain act on this column.
            columns.GridColumn = column;
            return columns;
        }

        /// <summary>
        /// Walks the lambda body from the outermost member inward and builds the dotted path
        /// starting from the parameter.
        /// </summary>
        private static string NomeDoCampo(Expression expression)
        {
            switch (expression)
            {
                // A Convert node appears when the lambda returns a type other than the property's,
                // as with a value-type property read as object, and it is stepped through.
                case UnaryExpression unary:
                    return NomeDoCampo(unary.Operand);
                // The parent is resolved first, so f => f.A.B yields "A" and then ".B".
                case MemberExpression member when member.Expression is MemberExpression parent:
                    return NomeDoCampo(parent) + "." + member.Member.Name;
                // A member read straight off the parameter ends the path.
                case MemberExpression member:
                    return member.Member.Name;
                // Method calls, constants and other bodies are not column fields; the message
                // carries the expression's text.
                default:
                    throw new ArgumentException("O campo deve ser uma propriedade: " + expression);
            }
        }

        /// <summary>
        /// Unlike IncluirCampo, this also asks for a relayout, so the change shows on a grid that
        /// is already on screen.
        /// </summary>
        public static IColumnOrColumns<TSource> PermitirEdicao<TSource>(this IColumnOrColumns<TSource> columns)
        {
            columns.GridColumn.OptionsColumn.AllowEdit = true;
            columns.GridColumn.OptionsColumn.ReadOnly = false;
            columns.GridView.LayoutChanged();
            return columns;
        }

        /// <summary>
        /// Changes the column's options only and asks for no relayout.
        /// </summary>
        public static GridColumn PermitirEdicao(this GridColumn column)
        {
            column.OptionsColumn.AllowEdit = true;
            column.OptionsColumn.ReadOnly = false;
            return column;
        }

        public static IColumnOrColumns<TSource> NaoPermitirEdicao<TSource>(this IColumnOrColumns<TSource> columns)
        {
            columns.GridColumn.OptionsColumn.AllowEdit = false;
            columns.GridColumn.OptionsColumn.ReadOnly = true;
            columns.GridView.LayoutChanged();
            return columns;
        }

        public static GridColumn NaoPermitirEdicao(this GridColumn column)
        {
            column.OptionsColumn.AllowEdit = false;
            column.OptionsColumn.ReadOnly = true;
            return column;
        }

        /// <summary>
        /// The cell can be selected and copied, not changed.
        /// </summary>
        public static IColumnOrColumns<TSource> PermitirCopiar<TSource>(this IColumnOrColumns<TSource> columns)
        {
            columns.GridColumn.PermitirCopiar();
            return columns;
        }

        /// <summary>
        /// AllowEdit true with ReadOnly true opens the in-place editor, so text can be selected and
        /// copied while changes are refused. A column not yet in a view has no View, hence the
        /// null-conditional relayout.
        /// </summary>
        public static GridColumn PermitirCopiar(this GridColumn column)
        {
            column.OptionsColumn.AllowEdit = true;
            column.OptionsColumn.ReadOnly = true;
            column.View?.LayoutChanged();
            return column;
        }

        /// <summary>
        /// Shared by the date and decimal helpers; it changes only how the value is shown, never
        /// the stored value.
        /// </summary>
        private static IColumnOrColumns<TSource> Formatar<TSource>(IColumnOrColumns<TSource> columns, FormatType tipo, string formato)
        {
            columns.GridColumn.DisplayFormat.FormatType = tipo;
            columns.GridColumn.DisplayFormat.FormatString = formato;
            columns.GridView.LayoutChanged();
            return columns;
        }

        /// <summary>
        /// "d" is the standard short-date pattern of the current culture.
        /// </summary>
        public static IColumnOrColumns<TSource> ComoData<TSource>(this IColumnOrColumns<TSource> columns) =>
            Formatar(columns, FormatType.DateTime, "d");

        /// <summary>
        /// "g" is the short date followed by the short time.
        /// </summary>
        public static IColumnOrColumns<TSource> ComoDataHora<TSource>(this IColumnOrColumns<TSource> columns) =>
            Formatar(columns, FormatType.DateTime, "g");

        /// <summary>
        /// casasDecimais sets the digits after the decimal point: the default 2 gives "N2", so
        /// 1234.5 shows as 1,234.50 in an en-US culture, with group separators.
        /// </summary>
        public static IColumnOrColumns<TSource> ComoDecimal<TSource>(this IColumnOrColumns<TSource> columns, int casasDecimais = 2) =>
            Formatar(columns, FormatType.Numeric, "N" + casasDecimais);

        /// <summary>
        /// A whole number, without thousands separators.
        /// </summary>
        public static IColumnOrColumns<TSource> ComoNumerico<TSource>(this IColumnOrColumns<TSource> columns)
        {
            columns.GridColumn.ComoNumerico();
            return columns;
        }

        /// <summary>
        /// The custom pattern "0" shows no separators and no decimals and rounds, so 1234.6 shows
        /// as 1235.
        /// </summary>
        public static GridColumn ComoNumerico(this GridColumn column)
        {
            column.DisplayFormat.FormatType = FormatType.Numeric;
            column.DisplayFormat.FormatString = "0";
            column.View?.LayoutChanged();
            return column;
        }

        public static IColumnOrColumns<TSource> ComoBooleano<TSource>(this IColumnOrColumns<TSource> columns)
        {
            // Replaces any editor the column had with a new check box editor.
            columns.GridColumn.ColumnEdit = new RepositoryItemCheckEdit();
            columns.GridView.LayoutChanged();
            return columns;
        }

        /// <summary>
        /// The cell keeps the item's code and shows its description.
        /// </summary>
        public static IColumnOrColumns<TSource> ComoCombo<TSource, TItem>(this IColumnOrColumns<TSource> columns,
            IEnumerable<TItem> itens, Func<TItem, object> codigo, Func<TItem, string> descricao)
        {
            // Cell values are matched against Codigo, so the property's values must equal what
            // codigo returns for a description to show. ToList builds the entries once, so later
            // changes to itens are not seen.
            columns.GridColumn.ColumnEdit = new RepositoryItemLookUpEdit
            {
                DataSource = itens.Select(i => new ItemDoCombo(codigo(i), descricao(i), i)).ToList(),
                ValueMember = nameof(ItemDoCombo.Codigo),
                DisplayMember = nameof(ItemDoCombo.Descricao)
            };
            columns.GridView.LayoutChanged();
            return columns;
        }

        /// <summary>
        /// A combo on a column already made, over any list whose rows hold the value and the text.
        /// </summary>
        public static GridColumn ComoCombo(this GridColumn column, string valueMember, string displayMember, object dataSource)
        {
            // valueMember and displayMember name properties of the rows in dataSource.
            column.ColumnEdit = new RepositoryItemLookUpEdit { DataSource = dataSource, ValueMember = valueMember, DisplayMember = displayMember };
            return column;
        }

        public static IColumnOrColumns<TSource> SomarNoRodape<TSource>(this IColumnOrColumns<TSource> columns, string formato = "{0:N2}") =>
            Rodape(columns, SummaryItemType.Sum, formato);

        public static IColumnOrColumns<TSource> QuantidadeNoRodape<TSource>(this IColumnOrColumns<TSource> columns, string formato = "{0}") =>
            Rodape(columns, SummaryItemType.Count, formato);

        /// <summary>
        /// The summary is bound by field name: SomarNoRodape on a column whose rows hold 10 and 5.5
        /// shows "15.50" with the default format in an en-US culture. Each call adds one more
        /// summary item.
        /// </summary>
        private static IColumnOrColumns<TSource> Rodape<TSource>(IColumnOrColumns<TSource> columns, SummaryItemType tipo, string formato)
        {
            columns.GridColumn.Summary.Add(tipo, columns.GridColumn.FieldName, formato);
            columns.GridView.OptionsView.ShowFooter = true;
            return columns;
        }

        public static IColumnOrColumns<TSource> ExibirRodape<TSource>(this IColumnOrColumns<TSource> columns)
        {
            columns.GridView.OptionsView.ShowFooter = true;
            columns.GridView.LayoutChanged();
            return columns;
        }

        /// <summary>
        /// CheckBoxRowSelect adds a check column in which ticking a box selects the row, so
        /// GetSelectedRows returns the ticked rows, which SelecionarLinhas relies on.
        /// </summary>
        public static IColumnOrColumns<TSource> MultiSelecaoComCheckBox<TSource>(this IColumnOrColumns<TSource> columns)
        {
            columns.GridView.OptionsSelection.MultiSelect = true;
            columns.GridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            columns.GridView.LayoutChanged();
            return columns;
        }

        /// <summary>
        /// The orange arrow: it opens in SAP the object whose key the cell holds.
        /// </summary>
        public static IColumnOrColumns<TSource> ComSetaLaranja<TSource>(this IColumnOrColumns<TSource> columns, BoLinkedObject objetoLigado)
        {
            columns.GridColumn.ComoSetaLaranja(objetoLigado);
            return columns;
        }

        /// <summary>
        /// A choose button (...) in the column's cells, with the handler that fills the cell.
        /// </summary>
        public static IColumnOrColumns<TSource> ComChoose<TSource>(this IColumnOrColumns<TSource> columns, EventHandler aoEscolher)
        {
            // The ellipsis button goes into a new button editor that replaces any editor the
            // column had.
            var editor = new RepositoryItemButtonEdit();
            editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            // The lambda adapts the button-click signature to EventHandler; sender is the in-place
            // editor, and the ButtonPressedEventArgs is passed on as EventArgs.
            editor.ButtonClick += (sender, e) => aoEscolher(sender, e);
            columns.GridColumn.ColumnEdit = editor;
            return columns;
        }

        /// <summary>
        /// The orange arrow, with the handler that opens what it points at.
        /// </summary>
        public static IColumnOrColumns<TSource> ComSetaLaranja<TSource>(this IColumnOrColumns<TSource> columns, ButtonPressedEventHandler aoClicar)
        {
            BotaoDaSeta(columns.GridColumn).ButtonClick += aoClicar;
            return columns;
        }

        public static GridColumn ComoSetaLaranja(this GridColumn column, BoLinkedObject objetoLigado)
        {
            // Runs when the arrow is clicked in an open cell editor; sender is that editor, so its
            // EditValue is the current cell value.
            BotaoDaSeta(column).ButtonClick += (sender, e) =>
            {
                var valor = (sender as DevExpress.XtraEditors.BaseEdit)?.EditValue;
                // A null or blank key opens nothing.
                if (valor == null || string.IsNullOrEmpty(valor.ToString())) return;
                // The as cast gives null when the grid is not on a Nampula.UI.Form.
                var formulario = column.View?.GridControl?.FindForm() as Nampula.UI.Form;
                // The key is passed as a one-item Values list, together with the object type
                // chosen when the column was set up.
                Nampula.UI.Application.GetInstance().PeformLinkedButton(formulario,
                    new LinkedButtonEventArgs { LinkedObjectType = objetoLigado, Values = new List<object> { valor } });
            };
            return column;
        }

        /// <summary>
        /// The column's button editor, made when the column has none, with the arrow button added.
        /// </summary>
        private static RepositoryItemButtonEdit BotaoDaSeta(GridColumn column)
        {
            // An existing button editor, such as one from ComChoose, is kept so that the arrow
            // sits beside its buttons; any other editor is replaced.
            if (!(column.ColumnEdit is RepositoryItemButtonEdit editor))
            {
                editor = new RepositoryItemButtonEdit();
                column.ColumnEdit = editor;
            }
            // A button is added on every call, so calling twice on one column gives two arrows.
            editor.Buttons.Add(new EditorButton(ButtonPredefines.Glyph) { Caption = "->", Tag = "LinkedButton" });
            column.View?.LayoutChanged();
            return editor;
        }

        /// <summary>
        /// The cell's text is hidden behind password characters.
        /// </summary>
        public static GridColumn ComoSenha(this GridColumn column)
        {
            column.ColumnEdit = new RepositoryItemTextEdit { UseSystemPasswordChar = true };
            column.View?.LayoutChanged();
            return column;
        }

        public static GridColumn DefinirTamnhoColuna(this GridColumn column, int largura)
        {
            column.Width = largura;
            column.View?.LayoutChanged();
            return column;
        }

        /// <summary>
        /// The most characters the cell's editor takes; 0 takes any length.
        /// </summary>
        public static GridColumn AtribuirTamanhoMaximo(this GridColumn column, int tamanho = 0)
        {
            // The is test also matches editors derived from the text editor, such as the button
            // editors made here, which keep their buttons; any other editor is replaced by a plain
            // text editor.
            if (column.ColumnEdit is RepositoryItemTextEdit editor) editor.MaxLength = tamanho;
            else column.ColumnEdit = new RepositoryItemTextEdit { MaxLength = tamanho };
            return column;
        }

        /// <summary>
        /// Numbers the rows in the grid's indicator column.
        /// </summary>
        public static void ImprimirNumeroDeLinhas(this GridView gridView)
        {
            // Table is read from the grid control; without one the method does nothing.
            var table = gridView.GridControl?.Table;
            if (table == null) return;
            gridView.OptionsView.ShowIndicator = true;
            table.RowHeadersVisible = true;
            // The header is 50 pixels wide, and each number is drawn right-aligned 4 pixels short
            // of its edge.
            table.RowHeadersWidth = 50;
            // Row indexes start at zero, so the first row shows 1. Each call adds another painter.
            table.RowPostPaint += (sender, e) =>
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), table.Font,
                    new Rectangle(e.RowBounds.Left, e.RowBounds.Top, table.RowHeadersWidth - 4, e.RowBounds.Height),
                    table.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }

        /// <summary>
        /// The candidates in a checkbox grid with the columns given; OK returns the rows checked.
        /// </summary>
        public static List<T> SelecionarLinhas<T>(this IWin32Window dono, string titulo, List<T> candidatos, Action<IColumnOrColumns<T>> colunas)
        {
            // The using block disposes the window and its controls once the result has been built.
            using (var janela = new Nampula.UI.Form { Text = titulo, ClientSize = new System.Drawing.Size(900, 460) })
            {
                var grid = new Nampula.UI.DataGrid();
                var view = new GridView { GridControl = grid };
                grid.MainView = view;
                grid.SetBounds(8, 8, 884, 410);
                janela.Controls.Add(grid);
                // The columns are defined before DataSource is set, so the bound list adds none of
                // its own; the caller's lambda adds them to a view that already has checkboxes.
                colunas(view.DefinirColunasCom<T>().MultiSelecaoComCheckBox());
                grid.DataSource = candidatos;

                // The buttons carry a DialogResult, so a click closes the modal window with that
                // result without any handler.
                var ok = new Nampula.UI.Button { Text = "OK", DialogResult = DialogResult.OK };
                ok.SetBounds(8, 426, 86, 24);
                var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
                cancelar.SetBounds(100, 426, 86, 24);
                janela.Controls.Add(ok);
                janela.Controls.Add(cancelar);

                // Selected row handles map back to items through GetRow, and OfType drops nulls
                // and rows that are not T. Cancel or closing the window gives an empty list, never
                // null.
                return janela.ShowDialog(dono) == DialogResult.OK
                    ? view.GetSelectedRows().Select(view.GetRow).OfType<T>().ToList()
                    : new List<T>();
            }
        }
    }
}
