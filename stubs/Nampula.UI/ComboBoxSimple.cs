// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// A combo of plain items.
    /// </summary>
    public class ComboBoxSimple : ComboBoxEdit
    {
        public ComboBoxSimple()
        {
            Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }

        public string DataSourceInformation { get; set; }
    }
}
