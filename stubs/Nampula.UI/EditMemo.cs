// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    public class EditMemo : MemoEdit
    {
        public string DataSourceInformation { get; set; }

        public bool ReadOnly
        {
            get => Properties.ReadOnly;
            set => Properties.ReadOnly = value;
        }
    }
}
