// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            if (WindowsFormsSettings.DefaultFont != null) Font = WindowsFormsSettings.DefaultFont;
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
