// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// A caption; a click on it puts the focus in the field it is linked to.
    /// </summary>
    public class StaticText : LabelControl
    {
        public StaticText()
        {
            AutoSize = true;
        }

        public Control LinkedTo { get; set; }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            LinkedTo?.Focus();
        }
    }
}
