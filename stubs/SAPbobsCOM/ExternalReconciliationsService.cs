// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface ExternalReconciliationsService
    {
        object GetDataInterface(ExternalReconciliationsServiceDataInterfaces dataInterface);

        ExternalReconciliationParams Reconcile(ExternalReconciliation externalReconciliation);
        void CancelReconciliation(ExternalReconciliationParams reconciliationParams);
    }
}
