// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;

namespace Nampula.UI
{
    /// <summary>
    /// The add-on's link to the running SAP client: its UI API object and its menu events.
    /// </summary>
    public class ApplicationSAP
    {
        private static ApplicationSAP _instance;

        private ApplicationSAP(SAPbouiCOM.Application sapApp)
        {
            SAPApp = sapApp;
            SAPApp.MenuEvent += OnSapMenuEvent;
        }

        public static ApplicationSAP GetInstance() => _instance ?? (_instance = new ApplicationSAP(new SAPbouiCOM.Application()));

        public SAPbouiCOM.Application SAPApp { get; }

        public event ApplicationEventHandler MenuEvent;

        private void OnSapMenuEvent(ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent)
        {
            var args = new ApplicationEventArgs(pVal);
            MenuEvent?.Invoke(this, args);
            bubbleEvent = args.BubbleEvent;
        }

        public void StatusBar(string text, BoMessageTime time = BoMessageTime.bmt_Short,
            BoStatusBarMessageType type = BoStatusBarMessageType.smt_Error)
        {
            SAPApp.SetStatusBarMessage(text, (SAPbouiCOM.BoMessageTime)time, type == BoStatusBarMessageType.smt_Error);
        }

        public SAPbouiCOM.MenuItem GetMenu(string uniqueId) => SAPApp.Menus.Item(uniqueId);
    }
}
