// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// A column of a grid view: which field it shows, how, and where. VisibleIndex -1 hides it.
    /// </summary>
    public class GridColumn
    {
        private int _visibleIndex = -1;
        private string _caption;

        public string FieldName { get; set; } = "";
        public string Name { get; set; } = "";
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; } = "";
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public RepositoryItem ColumnEdit { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public int GroupIndex { get; set; } = -1;
        public int SortIndex { get; set; } = -1;
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();

        /// <summary>
        /// The column's first footer summary; setting its SummaryType adds it.
        /// </summary>
        public GridColumnSummaryItem SummaryItem
        {
            get
            {
                if (Summary.Count == 0) Summary.Add(new GridColumnSummaryItem { FieldName = FieldName });
                return Summary[0];
            }
        }

        /// <summary>
        /// The view that holds the column.
        /// </summary>
        public ColumnView View { get; internal set; }

        public string Caption
        {
            get => string.IsNullOrEmpty(_caption) ? FieldName : _caption;
            set { _caption = value; View?.LayoutChanged(); }
        }

        public string GetCaption() => Caption;

        private ColumnSortOrder _sortOrder;

        public ColumnSortOrder SortOrder
        {
            get => _sortOrder;
            set { _sortOrder = value; View?.RefreshData(); }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set { _visibleIndex = value; View?.LayoutChanged(); }
        }

        public bool Visible
        {
            get => _visibleIndex >= 0;
            set
            {
                if (value == Visible) return;
                VisibleIndex = value ? (View?.VisibleColumns.Count ?? 0) : -1;
            }
        }

        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;

        public void BestFit() => View?.BestFitColumns();

        /// <summary>
        /// The cell's text: the column's format, else its editor's display text.
        /// </summary>
        public string GetDisplayText(object value)
        {
            if (!DisplayFormat.IsEmpty) return DisplayFormat.GetDisplayText(value);
            if (ColumnEdit != null) return ColumnEdit.GetDisplayText(value);
            if (value is System.DateTime date) return date.TimeOfDay == System.TimeSpan.Zero ? date.ToString("d") : date.ToString("g");
            return value == null ? "" : value.ToString();
        }

        public override string ToString() => Caption;
    }
}
