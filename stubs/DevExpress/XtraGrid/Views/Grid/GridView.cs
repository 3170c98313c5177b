// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Rows and columns drawn on the grid's DataGridView in virtual mode: each cell is read from
    /// and written to the data source through its column's field name.
    /// </summary>
    public class GridView : ColumnView
    {
        private DataGridView _table;
        private bool _showing;
        private bool _rebinding;

        public GridView()
        {
        }

        public GridView(GridControl gridControl)
        {
            GridControl = gridControl;
        }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public string GroupPanelText { get; set; } = "";
        public int DetailHeight { get; set; } = 350;

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowStyleEventHandler RowStyle;
        public event RowClickEventHandler RowClick;
        public event InitNewRowEventHandler InitNewRow;

        protected override bool AutoPopulateColumns => OptionsBehavior.AutoPopulateColumns;

        /// <summary>
        /// The DataGridView this view draws on, when it is its grid's main view.
        /// </summary>
        internal DataGridView Table => _table;

        protected override void OnGridControlChanged()
        {
            if (GridControl != null && GridControl.MainView == null) GridControl.MainView = this;
        }

        internal void Attach(DataGridView table)
        {
            if (_table == table) return;
            Detach();
            _table = table;
            if (_table == null) return;
            _table.CellValueNeeded += OnCellValueNeeded;
            _table.CellValuePushed += OnCellValuePushed;
            _table.RowValidated += OnRowValidated;
            _table.CellFormatting += OnCellFormatting;
            _table.CellBeginEdit += OnCellBeginEdit;
            _table.CellValidating += OnCellValidating;
            _table.CurrentCellChanged += OnCurrentCellChanged;
            _table.SelectionChanged += OnTableSelectionChanged;
            _table.CellMouseClick += OnCellMouseClick;
            _table.CellDoubleClick += OnCellDoubleClick;
            _table.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            _table.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            _table.DataError += OnDataError;
            _table.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
            _table.KeyDown += OnTableKeyDown;
            _table.KeyPress += OnTableKeyPress;
            _table.DoubleClick += OnTableDoubleClick;
            _table.Click += OnTableClick;
            _table.MouseDown += OnTableMouseDown;
            _table.MouseUp += OnTableMouseUp;
            LayoutChanged();
            RefreshData();
        }

        internal void Detach()
        {
            if (_table == null) return;
            _table.CellValueNeeded -= OnCellValueNeeded;
            _table.CellValuePushed -= OnCellValuePushed;
            _table.RowValidated -= OnRowValidated;
            _table.CellFormatting -= OnCellFormatting;
            _table.CellBeginEdit -= OnCellBeginEdit;
            _table.CellValidating -= OnCellValidating;
            _table.CurrentCellChanged -= OnCurrentCellChanged;
            _table.SelectionChanged -= OnTableSelectionChanged;
            _table.CellMouseClick -= OnCellMouseClick;
            _table.CellDoubleClick -= OnCellDoubleClick;
            _table.ColumnHeaderMouseClick -= OnColumnHeaderMouseClick;
            _table.ColumnDisplayIndexChanged -= OnColumnDisplayIndexChanged;
            _table.DataError -= OnDataError;
            _table.CurrentCellDirtyStateChanged -= OnCurrentCellDirtyStateChanged;
            _table.KeyDown -= OnTableKeyDown;
            _table.KeyPress -= OnTableKeyPress;
            _table.DoubleClick -= OnTableDoubleClick;
            _table.Click -= OnTableClick;
            _table.MouseDown -= OnTableMouseDown;
            _table.MouseUp -= OnTableMouseUp;
            _table = null;
        }

        private GridColumn ColumnAt(int index) =>
            _table != null && index >= 0 && index < _table.Columns.Count ? _table.Columns[index].Tag as GridColumn : null;

        private bool CanEdit(GridColumn column) =>
            OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;

        private static DataGridViewComboBoxColumn ComboColumn(IEnumerable<KeyValuePair<object, string>> items)
        {
            return new DataGridViewComboBoxColumn
            {
                DataSource = items.ToList(),
                ValueMember = "Key",
                DisplayMember = "Value",
                DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
                FlatStyle = FlatStyle.Flat
            };
        }

        public override void LayoutChanged()
        {
            if (_table == null || IsUpdating) return;
            _showing = true;
            _fieldsKnown = Rows.Fields().Any();
            try
            {
                _table.Columns.Clear();
                _table.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                _table.RowHeadersVisible = OptionsView.ShowIndicator;
                _table.MultiSelect = OptionsSelection.MultiSelect;
                _table.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                    ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                _table.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                _table.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
                _table.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
                foreach (var column in VisibleColumns)
                    _table.Columns.Add(CreateTableColumn(column));
            }
            finally
            {
                _showing = false;
            }
            ShowRows();
        }

        private bool _fieldsKnown;

        /// <summary>
        /// Columns laid out before the view had a data source are laid out again once it has one, as each column's
        /// editor follows its field's type (a check box for a bool).
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            if (!_fieldsKnown && Rows.Fields().Any()) LayoutChanged();
        }

        private DataGridViewColumn CreateTableColumn(GridColumn column)
        {
            DataGridViewColumn tableColumn;
            var fieldType = Rows.Count > 0 ? RowSource.FieldType(Rows[0], column.FieldName) : Rows.Fields().FirstOrDefault(f => f.Name == column.FieldName)?.PropertyType;
            if (column.ColumnEdit is RepositoryItemCheckEdit || fieldType == typeof(bool) || fieldType == typeof(bool?))
                tableColumn = new DataGridViewCheckBoxColumn();
            else if (column.ColumnEdit is RepositoryItemLookUpEdit lookUp)
                tableColumn = ComboColumn(new RowSource(lookUp.DataSource).List.Cast<object>()
                    .Select(row => new KeyValuePair<object, string>(lookUp.Key(row), Convert.ToString(lookUp.GetDisplayValueByKeyValue(lookUp.Key(row))))));
            else if (column.ColumnEdit is RepositoryItemImageComboBox imageCombo)
                tableColumn = ComboColumn(imageCombo.Items.OfType<ImageComboBoxItem>().Select(i => new KeyValuePair<object, string>(i.Value, i.Description)));
            else if (column.ColumnEdit is RepositoryItemComboBox combo)
                tableColumn = ComboColumn(combo.Items.Select(i => new KeyValuePair<object, string>(i, Convert.ToString(i))));
            else
                tableColumn = new DataGridViewTextBoxColumn();
            tableColumn.Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name;
            tableColumn.HeaderText = column.OptionsColumn.ShowCaption ? column.Caption : "";
            tableColumn.Width = Math.Max(column.Width, column.MinWidth);
            tableColumn.MinimumWidth = Math.Max(column.MinWidth, 2);
            tableColumn.ReadOnly = !CanEdit(column);
            tableColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            tableColumn.ToolTipText = column.ToolTip;
            tableColumn.Tag = column;
            var cellAppearance = column.AppearanceCell;
            if (!cellAppearance.BackColor.IsEmpty) tableColumn.DefaultCellStyle.BackColor = cellAppearance.BackColor;
            if (!cellAppearance.ForeColor.IsEmpty) tableColumn.DefaultCellStyle.ForeColor = cellAppearance.ForeColor;
            if (cellAppearance.Font != null) tableColumn.DefaultCellStyle.Font = cellAppearance.Font;
            if (cellAppearance.TextOptions.HAlignment == Utils.HorzAlignment.Far) tableColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            if (cellAppearance.TextOptions.HAlignment == Utils.HorzAlignment.Center) tableColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            if (column.SortOrder != ColumnSortOrder.None)
                tableColumn.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            return tableColumn;
        }

        protected override void ShowRows()
        {
            if (_table == null || IsUpdating || _showing) return;
            _showing = true;
            try
            {
                if (_table.Columns.Count == 0)
                    return;
                // While the table commits an edit (on Tab, Enter or an arrow) it holds the cell it moves to: its rows stay.
                if (!_table.IsCurrentCellInEditMode) _table.RowCount = 0;
                _table.RowCount = RowCount + (HasNewItemRow ? 1 : 0);
                _table.Invalidate();
            }
            finally
            {
                _showing = false;
            }
            ShowFocus();
        }

        protected override void ShowFocus()
        {
            if (_table == null || _showing) return;
            _showing = true;
            try
            {
                if (IsValidRowHandle(FocusedRowHandle) && FocusedRowHandle < _table.RowCount && _table.Columns.Count > 0)
                {
                    var cell = _table.CurrentCell;
                    var columnIndex = cell != null ? cell.ColumnIndex : _table.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index;
                    if (cell == null || cell.RowIndex != FocusedRowHandle)
                        _table.CurrentCell = _table.Rows[FocusedRowHandle].Cells[columnIndex];
                    if (!_table.MultiSelect || _table.SelectedRows.Count == 0)
                    {
                        _table.ClearSelection();
                        _table.Rows[FocusedRowHandle].Selected = true;
                    }
                }
                else if (_table.CurrentCell?.RowIndex != RowCount)
                {
                    // No row is focused (the new item row aside), so no cell is current and a click on any cell focuses
                    // its row; a table made later takes its first cell when it binds, which is no user's move either.
                    _table.CurrentCell = null;
                    _rebinding = !_table.IsHandleCreated && _table.RowCount > 0;
                }
            }
            catch (InvalidOperationException)
            {
                // The table refuses to move its current cell while it commits an edit.
            }
            finally
            {
                _showing = false;
            }
        }

        /// <summary>
        /// The new item row is drawn below the rows; a value typed there is added as a row
        /// (AllowAddRows False: handed to CellValueChanged with the new item row's handle).
        /// </summary>
        private bool HasNewItemRow => OptionsView.NewItemRowPosition != NewItemRowPosition.None;

        private void PushNewItemRowValue(GridColumn column, object value)
        {
            if (OptionsBehavior.AllowAddRows == Utils.DefaultBoolean.False)
            {
                RaiseCellValueChanged(GridControl.NewItemRowHandle, column, value);
                return;
            }
            AddNewRow();
            SetRowCellValue(FocusedRowHandle, column, value);
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            var value = GetRowCellValue(e.RowIndex, column);
            e.Value = value is DBNull ? null : value;
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            try
            {
                if (e.RowIndex == RowCount)
                {
                    PushNewItemRowValue(column, e.Value);
                    return;
                }
                SetRowCellValue(e.RowIndex, column, e.Value);
                _changedRow = e.RowIndex;
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
                _table.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = exception.Message;
            }
        }

        private int _changedRow = -1;

        private void OnRowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != _changedRow) return;
            _changedRow = -1;
            RaiseRowUpdated(e.RowIndex);
        }

        /// <summary>
        /// The view shows no groups, so every row is already in sight.
        /// </summary>
        public void ExpandAllGroups()
        {
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (column == null || e.RowIndex < 0 || e.RowIndex >= RowCount) return;
            var style = e.CellStyle;
            var rowStyle = new RowStyleEventArgs(e.RowIndex);
            RowStyle?.Invoke(this, rowStyle);
            Apply(rowStyle.Appearance, style);
            var value = GetRowCellValue(e.RowIndex, column);
            foreach (var condition in FormatConditions.Where(c => (c.Column == column || c.ApplyToRow) && c.Column != null))
                if (condition.Meets(GetRowCellValue(e.RowIndex, condition.Column))) Apply(condition.Appearance, style);
            if (_table.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || _table.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn) return;
            var text = RaiseCustomColumnDisplayText(e.RowIndex, column, value).DisplayText;
            var draw = new RowCellCustomDrawEventArgs(e.RowIndex, column, value, text);
            draw.Appearance.Font = style.Font;
            // In this stub, CustomDrawCell is raised while the cell is formatted, and only the
            // colours, font and display text a handler leaves in the arguments are used.
            // DevExpress raises it while painting, so that handlers can draw the cell themselves.
            CustomDrawCell?.Invoke(this, draw);
            Apply(draw.Appearance, style);
            e.Value = draw.DisplayText;
            e.FormattingApplied = true;
        }

        private static void Apply(Utils.AppearanceObject appearance, DataGridViewCellStyle style)
        {
            if (!appearance.BackColor.IsEmpty) style.BackColor = appearance.BackColor;
            if (!appearance.ForeColor.IsEmpty) style.ForeColor = appearance.ForeColor;
            if (appearance.Font != null) style.Font = appearance.Font;
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            FocusedColumn = column;
            if (column == null || !CanEdit(column) || !RaiseShowingEditor()) e.Cancel = true;
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!_table.IsCurrentCellInEditMode) return;
            var result = RaiseValidatingEditor(e.FormattedValue);
            if (result.Valid) return;
            _table.Rows[e.RowIndex].ErrorText = result.ErrorText;
            e.Cancel = true;
        }

        private void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_table.IsCurrentCellDirty && _table.CurrentCell is DataGridViewCheckBoxCell)
                _table.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (_showing) return;
            var cell = _table.CurrentCell;
            // Whenever the table binds again (its handle made, on show) it drops its current cell and takes its first
            // one: that is no user's move, and the table is put back on the focused row once it is done.
            if (cell == null || _rebinding)
            {
                _rebinding = cell == null;
                if (cell != null) _table.BeginInvoke(new Action(ShowFocus));
                return;
            }
            FocusedColumn = cell == null ? null : ColumnAt(cell.ColumnIndex);
            if (cell != null && cell.RowIndex != FocusedRowHandle) base.FocusedRowHandle = cell.RowIndex;
        }

        private void OnTableSelectionChanged(object sender, EventArgs e)
        {
            if (!_showing) RaiseSelectionChanged();
        }

        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.Button == MouseButtons.Right && !_table.Rows[e.RowIndex].Selected)
                FocusedRowHandle = e.RowIndex;
            RowClick?.Invoke(this, new RowClickEventArgs(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta), e.RowIndex));
        }

        /// <summary>
        /// A double click on a cell whose editor has buttons (the orange arrow, a search button)
        /// presses its first button through an in-place editor placed in the grid, holding the value.
        /// </summary>
        private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (e.RowIndex < 0 || !(column?.ColumnEdit is RepositoryItemButtonEdit buttons) || buttons is RepositoryItemPopupBase || buttons.Buttons.Count == 0) return;
            FocusedRowHandle = e.RowIndex;
            var editor = InPlaceEditor(buttons);
            editor.EditValue = GetRowCellValue(e.RowIndex, column);
            buttons.RaiseButtonClick(editor, new ButtonPressedEventArgs(buttons.Buttons[0]));
        }

        private ButtonEdit _inPlaceEditor;

        private ButtonEdit InPlaceEditor(RepositoryItemButtonEdit properties)
        {
            if (_inPlaceEditor == null)
            {
                _inPlaceEditor = new ButtonEdit { Visible = false };
                GridControl.Controls.Add(_inPlaceEditor);
            }
            _inPlaceEditor.Tag = properties;
            return _inPlaceEditor;
        }

        /// <summary>
        /// The editor of the cell being edited, holding the value typed so far; null when no cell is
        /// being edited.
        /// </summary>
        public BaseEdit ActiveEditor
        {
            get
            {
                // Each read builds a new TextEdit that holds only the text typed so far, whatever
                // the column's editor is, so changing this editor does nothing to the cell.
                // DevExpress returns the live in-place editor itself.
                if (_table == null || !_table.IsCurrentCellInEditMode) return null;
                var editor = new TextEdit();
                editor.EditValue = _table.EditingControl is IDataGridViewEditingControl editing
                    ? editing.GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting)
                    : _table.CurrentCell?.EditedFormattedValue;
                return editor;
            }
        }

        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (column == null || e.Button != MouseButtons.Left || !OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == Utils.DefaultBoolean.False) return;
            var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            BeginUpdate();
            SortInfo.Clear();
            foreach (var other in Columns) other.SortOrder = ColumnSortOrder.None;
            column.SortOrder = order;
            EndUpdate();
            RefreshData();
        }

        private void OnColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (_showing || !(e.Column.Tag is GridColumn column)) return;
            column.VisibleIndex = e.Column.DisplayIndex;
            RaiseColumnPositionChanged(column);
        }

        private void OnTableKeyDown(object sender, KeyEventArgs e) => RaiseKeyDown(e);
        private void OnTableKeyPress(object sender, KeyPressEventArgs e) => RaiseKeyPress(e);
        private void OnTableDoubleClick(object sender, EventArgs e) => RaiseDoubleClick(e);
        private void OnTableClick(object sender, EventArgs e) => RaiseClick(e);
        private void OnTableMouseDown(object sender, MouseEventArgs e) => RaiseMouseDown(e);
        private void OnTableMouseUp(object sender, MouseEventArgs e) => RaiseMouseUp(e);

        public override int[] GetSelectedRows()
        {
            if (_table == null) return IsValidRowHandle(FocusedRowHandle) ? new[] { FocusedRowHandle } : new int[0];
            var rows = _table.SelectionMode == DataGridViewSelectionMode.FullRowSelect
                ? _table.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)
                : _table.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex);
            return rows.Where(IsValidRowHandle).Distinct().OrderBy(h => h).ToArray();
        }

        public override void SelectRow(int rowHandle)
        {
            if (_table != null && IsValidRowHandle(rowHandle) && rowHandle < _table.RowCount) _table.Rows[rowHandle].Selected = true;
        }

        public override void UnselectRow(int rowHandle)
        {
            if (_table != null && IsValidRowHandle(rowHandle) && rowHandle < _table.RowCount) _table.Rows[rowHandle].Selected = false;
        }

        public override void ClearSelection() => _table?.ClearSelection();

        public override void SelectAll() => _table?.SelectAll();

        public override void CloseEditor() => _table?.EndEdit();

        public override bool PostEditor() => _table == null || _table.EndEdit();

        public override bool UpdateCurrentRow() => PostEditor();

        public override void ShowEditor() => _table?.BeginEdit(true);

        public override void HideEditor() => _table?.CancelEdit();

        /// <summary>
        /// Shows again in the open cell editor the value the row now holds.
        /// </summary>
        public void RefreshEditor(bool updateEditorValue)
        {
            if (updateEditorValue && _table != null && _table.IsCurrentCellInEditMode) _table.RefreshEdit();
        }

        public override void BestFitColumns()
        {
            _table?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>
        /// Adds a row to the data source (a list or a DataView) and focuses it.
        /// </summary>
        public void AddNewRow()
        {
            // In this stub, the row goes into the list at once, and a DataRowView is ended
            // straight away. In DevExpress, the row stays in the new item row until it is posted
            // and can be cancelled.
            var list = Rows.List;
            if (list.IsReadOnly || list.IsFixedSize) return;
            object row;
            if (list is System.Data.DataView view) row = view.AddNew();
            else
            {
                var itemType = list.GetType().GetGenericArguments().FirstOrDefault() ?? typeof(object);
                row = Activator.CreateInstance(itemType);
                list.Add(row);
            }
            if (row is System.Data.DataRowView rowView) rowView.EndEdit();
            RefreshData();
            var handle = GetRowHandle(list.IndexOf(row));
            FocusedRowHandle = handle;
            InitNewRow?.Invoke(this, new InitNewRowEventArgs(handle));
        }

        /// <summary>
        /// Writes the visible columns and rows, as shown, to a text file with tab-separated cells.
        /// </summary>
        public void ExportToText(string path)
        {
            var columns = VisibleColumns;
            using (var writer = new System.IO.StreamWriter(path, false, System.Text.Encoding.UTF8))
            {
                writer.WriteLine(string.Join("\t", columns.Select(c => c.Caption)));
                for (var handle = 0; handle < RowCount; handle++)
                    writer.WriteLine(string.Join("\t", columns.Select(c => (GetRowCellDisplayText(handle, c) ?? "").Replace('\t', ' ').Replace('\n', ' '))));
            }
        }

        public ViewInfo.GridHitInfo CalcHitInfo(Point point)
        {
            var info = new ViewInfo.GridHitInfo();
            if (_table == null) return info;
            var hit = _table.HitTest(point.X, point.Y);
            info.RowHandle = hit.RowIndex >= 0 ? hit.RowIndex : GridControl.InvalidRowHandle;
            info.Column = ColumnAt(hit.ColumnIndex);
            info.InRow = hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader;
            info.InRowCell = hit.Type == DataGridViewHitTestType.Cell;
            info.InColumn = hit.Type == DataGridViewHitTestType.ColumnHeader;
            return info;
        }
    }
}
