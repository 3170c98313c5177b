// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        private readonly Form _form;

        internal FormIconOptions(Form form)
        {
            _form = form;
        }

        public bool ShowIcon
        {
            get => _form.ShowIcon;
            set => _form.ShowIcon = value;
        }

        public Icon Icon
        {
            get => _form.Icon;
            set => _form.Icon = value;
        }

        public Image Image { get; set; }
    }
}
