// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public Utils.DefaultBoolean AllowSort { get; set; } = Utils.DefaultBoolean.Default;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }
}
