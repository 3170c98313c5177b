// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the menu-event handler.
namespace SAPbouiCOM
{
    public delegate void _IApplicationEvents_MenuEventEventHandler(ref MenuEvent pVal, out bool BubbleEvent);
}
