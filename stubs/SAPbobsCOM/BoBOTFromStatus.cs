// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public enum BoBOTFromStatus
    {
        btfs_Generated,
        btfs_Deposit,
        btfs_Paid,
    }
}
