// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.Data.Mask
{
    /// <summary>
    /// Names the regular-expression mask in MaskSettings ("MaskManagerType").
    /// </summary>
    public class RegExpMaskManager
    {
    }
}
