// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using DevExpress.Export;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsClipboard
    {
        public DefaultBoolean AllowCopy { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowCsvFormat { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowExcelFormat { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean CopyColumnHeaders { get; set; } = DefaultBoolean.Default;
        public ClipboardMode ClipboardMode { get; set; }
    }
}
