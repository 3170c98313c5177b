// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly ColumnView _view;

        public GridColumnSortInfoCollection(ColumnView view)
        {
            _view = view;
        }

        public void AddRange(GridColumnSortInfo[] sortInfos)
        {
            foreach (var sortInfo in sortInfos) Add(sortInfo);
        }

        /// <summary>
        /// Removing a single sort entry is not overridden here and so does not refresh the view,
        /// unlike DevExpress, which re-sorts on any change.
        /// </summary>
        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            _view.RefreshData();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _view.RefreshData();
        }
    }
}
