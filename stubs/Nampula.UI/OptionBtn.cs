// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    public class OptionBtn : System.Windows.Forms.RadioButton
    {
        public string DataSourceInformation { get; set; }
    }
}
