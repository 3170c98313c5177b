// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the number
// of an internal reconciliation.
namespace SAPbobsCOM
{
    internal class InternalReconciliationParamsNaSessao : InternalReconciliationParams
    {
        public int ReconNum { get; set; }
    }
}
