// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// one entry of the client's menu tree.
using System.Collections.Generic;

namespace SAPbouiCOM
{
    public class MenuItem
    {
        internal MenuItem(Application application, string uid, string text, BoMenuType type)
        {
            Application = application;
            UID = uid;
            String = text;
            Type = type;
            Enabled = true;
        }

        internal Application Application { get; }
        public string UID { get; }
        public string String { get; set; }
        public BoMenuType Type { get; }
        public bool Enabled { get; set; }
        public bool Checked { get; set; }
        public string Image { get; set; }
        public MenuItem Father { get; internal set; }
        public List<MenuItem> SubMenus { get; } = new List<MenuItem>();

        /// <summary>
        /// Runs the entry as a click in the client would.
        /// </summary>
        public void Activate() => Application.ActivateMenuItem(UID);
    }
}
