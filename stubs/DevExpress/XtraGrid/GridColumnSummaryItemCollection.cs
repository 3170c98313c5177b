// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Collections.ObjectModel;
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
    public class GridColumnSummaryItemCollection : Collection<GridColumnSummaryItem>
    {
        public GridColumnSummaryItem Add(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            var item = new GridColumnSummaryItem(summaryType, fieldName, displayFormat);
            Add(item);
            return item;
        }

        public void AddRange(GridColumnSummaryItem[] items)
        {
            foreach (var item in items) Add(item);
        }
    }
}
