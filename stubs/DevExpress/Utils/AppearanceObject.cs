// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Colours, font and alignment of a part of a control; setting a colour or the font marks it used.
    /// </summary>
    public class AppearanceObject
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Font _font;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor
        {
            get => _backColor;
            set { _backColor = value; Options.UseBackColor = !value.IsEmpty; }
        }

        public Color ForeColor
        {
            get => _foreColor;
            set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; }
        }

        public Color BorderColor { get; set; } = Color.Empty;

        public Font Font
        {
            get => _font;
            set { _font = value; Options.UseFont = value != null; }
        }

        public HorzAlignment HAlignment => TextOptions.HAlignment;
    }
}
