// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A view of rows and columns. A row handle is the row's position in the view (after sorting);
    /// handles outside 0..RowCount-1 are invalid.
    /// </summary>
    public abstract class ColumnView : BaseView
    {
        private RowSource _rows = new RowSource(null);
        private List<int> _order = new List<int>();
        private int _focusedRowHandle = GridControl.InvalidRowHandle;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public GridColumn FocusedColumn { get; set; }

        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CancelEventHandler ShowingEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event EventHandler RowCountChanged;
        public event EventHandler ColumnPositionChanged;
        public event EventHandler DataSourceChanged;
        public event RowObjectEventHandler RowUpdated;

        /// <summary>
        /// Raised when a row whose cells the user changed is left.
        /// </summary>
        protected void RaiseRowUpdated(int rowHandle) => RowUpdated?.Invoke(this, new RowObjectEventArgs(rowHandle, GetRow(rowHandle)));

        protected void RaiseCellValueChanged(int rowHandle, GridColumn column, object value) =>
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));

        public List<GridColumn> VisibleColumns =>
            Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        public int RowCount => _order.Count;

        public int DataRowCount => _order.Count;

        internal RowSource Rows => _rows;

        public override void RefreshData()
        {
            if (DeferRefresh()) return;
            var previousCount = _order.Count;
            if (!ReferenceEquals(_rows.DataSource, DataSource))
            {
                _rows = new RowSource(DataSource);
                if (Columns.Count == 0 && AutoPopulateColumns) PopulateColumns();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                _rows = new RowSource(DataSource);
            }
            _order = SortedOrder();
            var previousFocus = _focusedRowHandle;
            _focusedRowHandle = RowCount == 0 ? GridControl.InvalidRowHandle
                : IsValidRowHandle(previousFocus) ? previousFocus : 0;
            ShowRows();
            if (previousCount != _order.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
            if (previousFocus != _focusedRowHandle) RaiseFocusedRowChanged(previousFocus, _focusedRowHandle);
        }

        protected virtual bool AutoPopulateColumns => true;

        /// <summary>
        /// Draws the rows again; the grid view does it on its DataGridView.
        /// </summary>
        protected virtual void ShowRows()
        {
        }

        private List<int> SortedOrder()
        {
            var order = Enumerable.Range(0, _rows.Count).ToList();
            var sorts = SortInfo.Select(s => new { s.Column, s.SortOrder })
                .Concat(Columns.Where(c => c.SortOrder != ColumnSortOrder.None && SortInfo.All(s => s.Column != c))
                    .Select(c => new { Column = c, c.SortOrder }))
                .Where(s => s.SortOrder != ColumnSortOrder.None).ToList();
            if (sorts.Count == 0) return order;
            IOrderedEnumerable<int> sorted = null;
            foreach (var sort in sorts)
            {
                Func<int, object> key = i => RowSource.GetValue(_rows[i], sort.Column.FieldName);
                var comparer = Comparer<object>.Create(CompareValues);
                sorted = sorted == null
                    ? (sort.SortOrder == ColumnSortOrder.Ascending ? order.OrderBy(key, comparer) : order.OrderByDescending(key, comparer))
                    : (sort.SortOrder == ColumnSortOrder.Ascending ? sorted.ThenBy(key, comparer) : sorted.ThenByDescending(key, comparer));
            }
            return sorted.ToList();
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            if (a is IComparable comparable && a.GetType() == b.GetType()) return comparable.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        public void ClearSorting()
        {
            BeginDataUpdate();
            SortInfo.Clear();
            foreach (var column in Columns) column.SortOrder = ColumnSortOrder.None;
            EndDataUpdate();
        }

        /// <summary>
        /// One visible column for each field of the data.
        /// </summary>
        public void PopulateColumns()
        {
            BeginUpdate();
            Columns.Clear();
            foreach (var field in _rows.Fields())
                Columns.AddVisible(field.Name, field.DisplayName);
            EndUpdate();
        }

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount;

        public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);

        /// <summary>
        /// This is always false in this stub, because its views never group rows. In DevExpress, a
        /// grouped view gives its group rows negative handles, and this returns true for them.
        /// </summary>
        public bool IsGroupRow(int rowHandle) => false;

        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;

        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? _order[rowHandle] : -1;

        public int GetRowHandle(int dataSourceIndex) => _order.IndexOf(dataSourceIndex) is int handle && handle >= 0 ? handle : GridControl.InvalidRowHandle;

        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? _rows[_order[rowHandle]] : null;

        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        public object FocusedRowObject => GetFocusedRow();

        public bool IsFocusedRowLoaded => IsValidRowHandle(FocusedRowHandle);

        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;

        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);

        public object GetRowCellValue(int rowHandle, GridColumn column) => column == null ? null : GetRowCellValue(rowHandle, column.FieldName);

        public object GetRowCellValue(int rowHandle, string fieldName) => RowSource.GetValue(GetRow(rowHandle), fieldName);

        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var value = GetRowCellValue(rowHandle, column);
            var args = new CustomColumnDisplayTextEventArgs(GetDataSourceRowIndex(rowHandle), column, value, column.GetDisplayText(value));
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        public string GetRowCellDisplayText(int rowHandle, string fieldName) =>
            Columns[fieldName] is GridColumn column ? GetRowCellDisplayText(rowHandle, column) : Convert.ToString(GetRowCellValue(rowHandle, fieldName));

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null || !IsValidRowHandle(rowHandle)) return;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            if (!RowSource.SetValue(GetRow(rowHandle), column.FieldName, value)) return;
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, GetRowCellValue(rowHandle, column)));
            ShowRows();
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value) =>
            SetRowCellValue(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName }, value);

        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);

        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);

        public virtual int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set
            {
                // Any handle outside 0..RowCount-1, including NewItemRowHandle and
                // AutoFilterRowHandle, becomes InvalidRowHandle here, so no row has focus.
                // DevExpress can focus those special rows.
                var handle = IsValidRowHandle(value) ? value : GridControl.InvalidRowHandle;
                if (handle == _focusedRowHandle) return;
                var previous = _focusedRowHandle;
                _focusedRowHandle = handle;
                ShowFocus();
                RaiseFocusedRowChanged(previous, handle);
            }
        }

        protected virtual void ShowFocus()
        {
        }

        protected void RaiseFocusedRowChanged(int previous, int current) =>
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, current));

        protected void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());

        protected bool RaiseShowingEditor()
        {
            var args = new CancelEventArgs();
            ShowingEditor?.Invoke(this, args);
            return !args.Cancel;
        }

        protected BaseContainerValidateEditorEventArgs RaiseValidatingEditor(object value)
        {
            var args = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, args);
            return args;
        }

        protected void RaiseColumnPositionChanged(GridColumn column) => ColumnPositionChanged?.Invoke(column, EventArgs.Empty);

        protected CustomColumnDisplayTextEventArgs RaiseCustomColumnDisplayText(int rowHandle, GridColumn column, object value)
        {
            var args = new CustomColumnDisplayTextEventArgs(GetDataSourceRowIndex(rowHandle), column, value, column.GetDisplayText(value));
            CustomColumnDisplayText?.Invoke(this, args);
            return args;
        }

        public abstract int[] GetSelectedRows();

        public int SelectedRowsCount => GetSelectedRows().Length;

        public abstract void SelectRow(int rowHandle);

        public abstract void UnselectRow(int rowHandle);

        public abstract void ClearSelection();

        public abstract void SelectAll();

        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        /// <summary>
        /// Removes the row from the data source (a list or a DataView).
        /// </summary>
        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return;
            var index = _order[rowHandle];
            if (_rows.List.IsReadOnly || _rows.List.IsFixedSize) return;
            _rows.List.RemoveAt(index);
            RefreshData();
        }

        public void DeleteSelectedRows()
        {
            var indices = GetSelectedRows().Where(IsValidRowHandle).Select(h => _order[h]).OrderByDescending(i => i).ToList();
            if (_rows.List.IsReadOnly || _rows.List.IsFixedSize) return;
            foreach (var index in indices) _rows.List.RemoveAt(index);
            RefreshData();
        }

        public virtual void CloseEditor()
        {
        }

        public virtual bool PostEditor() => true;

        public virtual bool UpdateCurrentRow() => true;

        public virtual void ShowEditor()
        {
        }

        public virtual void HideEditor()
        {
        }

        public virtual void RefreshRow(int rowHandle) => ShowRows();

        public virtual void BestFitColumns()
        {
        }

        public virtual void MoveFirst() => FocusedRowHandle = 0;

        public virtual void MoveLast() => FocusedRowHandle = RowCount - 1;

        /// <summary>
        /// On the last row, MoveNext sets RowCount, which is out of range. On the first row,
        /// MovePrev sets -1. The setter turns either one into InvalidRowHandle, so focus is lost,
        /// while DevExpress keeps the focus on the edge row.
        /// </summary>
        public virtual void MoveNext() => FocusedRowHandle = FocusedRowHandle + 1;

        public virtual void MovePrev() => FocusedRowHandle = FocusedRowHandle - 1;
    }
}
