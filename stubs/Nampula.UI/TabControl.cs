// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using DevExpress.XtraTab;

namespace Nampula.UI
{
    public class TabControl : XtraTabControl
    {
    }
}
