// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the kinds of menu entry, as the batch XML's Type attribute numbers them.
namespace SAPbouiCOM
{
    public enum BoMenuType
    {
        mt_STRING = 1,
        mt_POPUP = 2,
        mt_SEPERATOR = 3,
    }
}
