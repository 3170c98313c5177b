// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// how an item is clicked.
namespace SAPbouiCOM
{
    public enum BoCellClickType
    {
        ct_Regular = 0,
        ct_Double = 1,
    }
}
