// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.Data.Mask
{
    /// <summary>
    /// Names the numeric mask in MaskSettings ("MaskManagerType").
    /// </summary>
    public class NumericMaskManager
    {
    }
}
