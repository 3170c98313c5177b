// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum
    {
        None,
        Equal,
        NotEqual,
        Between,
        NotBetween,
        Less,
        Greater,
        GreaterOrEqual,
        LessOrEqual,
        Expression,
    }
}
