// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class BaseControl : Control
    {
        private static readonly ToolTip SharedToolTip = new ToolTip();
        private string _toolTip = "";

        public string ToolTip
        {
            get => _toolTip;
            set
            {
                _toolTip = value ?? "";
                SharedToolTip.SetToolTip(this, _toolTip);
            }
        }
    }
}
