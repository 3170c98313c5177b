// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// The button that opens a choose-from-list beside a field.
    /// </summary>
    public class ChooseButton : System.Windows.Forms.Button
    {
        public ChooseButton()
        {
            Size = new System.Drawing.Size(20, 20);
            Text = "...";
        }
    }
}
