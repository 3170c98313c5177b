// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface ExternalReconciliationParams
    {
        string AccountCode { get; set; }

        int ReconciliationNo { get; set; }
    }
}
