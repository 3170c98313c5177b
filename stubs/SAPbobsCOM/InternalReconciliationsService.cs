// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface InternalReconciliationsService
    {
        object GetDataInterface(InternalReconciliationsServiceDataInterfaces dataInterface);

        InternalReconciliationOpenTrans GetOpenTransactions(InternalReconciliationOpenTransParams openTransParams);

        InternalReconciliationParams Add(InternalReconciliationOpenTrans openTrans);

        void Cancel(InternalReconciliationParams reconParams);
    }
}
