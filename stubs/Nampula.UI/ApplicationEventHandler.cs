// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    public delegate void ApplicationEventHandler(object sender, ApplicationEventArgs e);
}
