// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the key
// of an external reconciliation: the statement's account and the reconciliation's number.
namespace SAPbobsCOM
{
    internal class ExternalReconciliationParamsNaSessao : ExternalReconciliationParams
    {
        public string AccountCode { get; set; }

        public int ReconciliationNo { get; set; }
    }
}
