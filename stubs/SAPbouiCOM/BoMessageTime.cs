// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// how long a status-bar message stays.
namespace SAPbouiCOM
{
    public enum BoMessageTime
    {
        bmt_Short = 0,
        bmt_Medium = 1,
        bmt_Long = 2,
    }
}
