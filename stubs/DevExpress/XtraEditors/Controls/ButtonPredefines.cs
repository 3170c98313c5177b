// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Ellipsis,
        Combo,
        DropDown,
        Close,
        OK,
        Delete,
        Plus,
        Minus,
        Search,
        Clear,
        Undo,
        Redo,
        Left,
        Right,
        Up,
        Down,
    }
}
