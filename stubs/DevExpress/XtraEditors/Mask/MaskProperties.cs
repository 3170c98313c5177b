// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool ShowPlaceHolders { get; set; } = true;
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool SaveLiteral { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool BeepOnError { get; set; }
    }
}
