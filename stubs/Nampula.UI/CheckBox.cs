// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        public string DataSourceInformation { get; set; }
    }
}
