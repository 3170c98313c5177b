// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the item-event handler.
namespace SAPbouiCOM
{
    public delegate void _IApplicationEvents_ItemEventEventHandler(string FormUID, ref ItemEvent pVal, out bool BubbleEvent);
}
