// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool IsLeft { get; set; }
        public int Width { get; set; } = -1;
        public string ToolTip { get; set; } = "";
        public object Tag { get; set; }
        public System.Drawing.Image Image { get; set; }
        public int Index { get; internal set; }

        /// <summary>
        /// The text drawn on the button: its caption, or a sign for its kind.
        /// </summary>
        public string DisplayText
        {
            // Predefined kinds show as plain letters in this stub, whereas DevExpress paints skin
            // glyphs for them.
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Combo:
                    case ButtonPredefines.DropDown:
                    case ButtonPredefines.Down: return "v";
                    case ButtonPredefines.Close:
                    case ButtonPredefines.Delete:
                    case ButtonPredefines.Clear: return "x";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.Search: return "?";
                    case ButtonPredefines.OK: return "ok";
                    default: return "...";
                }
            }
        }
    }
}
