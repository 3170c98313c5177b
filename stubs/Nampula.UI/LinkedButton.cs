// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.Drawing;

namespace Nampula.UI
{
    /// <summary>
    /// The small arrow beside a field that opens the SAP object named in it.
    /// </summary>
    public class LinkedButton : System.Windows.Forms.Button
    {
        public LinkedButton()
        {
            Size = new Size(20, 20);
            ForeColor = Color.DarkOrange;
            Text = "->";
        }

        public System.Windows.Forms.Control LinkedTo { get; set; }
        public BoLinkedObject LinkedObject { get; set; }
    }
}
