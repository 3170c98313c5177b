// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButtonImageOptions
    {
        private readonly Button _button;

        internal SimpleButtonImageOptions(Button button)
        {
            _button = button;
        }

        public Image Image
        {
            get => _button.Image;
            set => _button.Image = value;
        }

        public ContentAlignment Location
        {
            get => _button.ImageAlign;
            set => _button.ImageAlign = value;
        }
    }
}
