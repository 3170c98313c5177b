// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface InternalReconciliationOpenTransRow
    {
        BoYesNoEnum Selected { get; set; }

        int TransId { get; set; }

        int TransRowId { get; set; }

        double ReconcileAmount { get; set; }
    }
}
