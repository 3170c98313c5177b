// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;

namespace Nampula.UI
{
    /// <summary>
    /// What the application hands to its handlers: the SAP menu event, when there is one.
    /// </summary>
    public class ApplicationEventArgs : EventArgs
    {
        public ApplicationEventArgs()
        {
        }

        public ApplicationEventArgs(SAPbouiCOM.MenuEvent menuEvent)
        {
            MenuEvent = menuEvent;
        }

        public SAPbouiCOM.MenuEvent MenuEvent { get; }

        /// <summary>
        /// Cleared by a handler to stop the client's own handling of the event.
        /// </summary>
        public bool BubbleEvent { get; set; } = true;
    }
}
