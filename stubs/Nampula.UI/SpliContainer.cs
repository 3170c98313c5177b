// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    public class SpliContainer : SplitContainerControl
    {
    }
}
