// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    public class Label : System.Windows.Forms.Label
    {
    }
}
