// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public enum BoBOTToStatus
    {
        btts_Canceled,
        btts_Deposit,
        btts_Paid,
        btts_Generated,
    }
}
