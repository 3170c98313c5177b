// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    public interface InternalReconciliationOpenTransParams
    {
        DateTime ReconDate { get; set; }

        string AccountNo { get; set; }

        CardOrAccountEnum CardOrAccount { get; set; }
        InternalReconciliationBPs InternalReconciliationBPs { get; }
    }
}
