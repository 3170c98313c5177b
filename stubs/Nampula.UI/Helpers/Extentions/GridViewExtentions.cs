// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;

namespace Nampula.UI.Helpers.Extentions
{
    /// <summary>
    /// The add-on's usual grid settings: export and delete menus, multi-selection, editable and
    /// visible columns, the SAP colours and footer sums.
    /// </summary>
    public static class GridViewExtentions
    {
        private static ContextMenuStrip Menu(GridView view)
        {
            var table = view.GridControl?.Table;
            if (table == null) return null;
            return table.ContextMenuStrip ?? (table.ContextMenuStrip = new ContextMenuStrip());
        }

        /// <summary>
        /// Adds "Exportar para Excel" to the grid's menu: the rows as shown go to a file the user picks.
        /// </summary>
        public static void CreateMenuExport(this GridView view)
        {
            Menu(view)?.Items.Add("Exportar para Excel", null, (sender, e) =>
            {
                using (var dialog = new SaveFileDialog { Filter = "Planilha (*.xls)|*.xls|Texto (*.txt)|*.txt", FileName = view.Name })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        view.ExportToText(dialog.FileName);
                }
            });
        }

        /// <summary>
        /// Adds "Excluir linha" to the grid's menu: removes the selected rows, then calls the handler.
        /// </summary>
        public static void IncluirMenuDeExclusao(this GridView view, EventHandler aposExcluir = null)
        {
            Menu(view)?.Items.Add("Excluir linha", null, (sender, e) =>
            {
                if (view.SelectedRowsCount == 0) return;
                view.DeleteSelectedRows();
                aposExcluir?.Invoke(view, EventArgs.Empty);
            });
        }

        public static void MultiSelecaoComCheckoBox(this GridView view)
        {
            view.OptionsSelection.MultiSelect = true;
            view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            view.LayoutChanged();
        }

        public static List<T> GetRowsSelected<T>(this GridView view) =>
            view.GetSelectedRows().Select(view.GetRow).OfType<T>().ToList();

        public static void SetVisible(this GridView view, IEnumerable<string> fieldNames, bool visible)
        {
            foreach (var fieldName in fieldNames)
                if (view.Columns[fieldName] is var column && column != null) column.Visible = visible;
        }

        public static void SetEditable(this GridView view, IEnumerable<string> fieldNames, bool editable)
        {
            foreach (var fieldName in fieldNames)
                if (view.Columns[fieldName] is var column && column != null) column.OptionsColumn.AllowEdit = editable;
            view.LayoutChanged();
        }

        public static void SetAllEditable(this GridView view, bool editable) =>
            view.SetEditable(view.Columns.Select(c => c.FieldName).ToList(), editable);

        /// <summary>
        /// The SAP client's colours for the focused and selected rows.
        /// </summary>
        public static void SetColors(this GridView view)
        {
            var selected = Color.FromArgb(255, 241, 170);
            view.Appearance.FocusedRow.BackColor = selected;
            view.Appearance.FocusedRow.ForeColor = Color.Black;
            view.Appearance.SelectedRow.BackColor = selected;
            view.Appearance.SelectedRow.ForeColor = Color.Black;
            var table = view.GridControl?.Table;
            if (table == null) return;
            table.DefaultCellStyle.SelectionBackColor = selected;
            table.DefaultCellStyle.SelectionForeColor = Color.Black;
        }

        public static void AddSumSummary(this GridView view, string fieldName, string displayFormat)
        {
            view.Columns[fieldName]?.Summary.Add(SummaryItemType.Sum, fieldName, displayFormat);
            view.OptionsView.ShowFooter = true;
        }
    }
}
