// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface IDepositsService
    {
        object GetDataInterface(DepositsServiceDataInterfaces dataInterface);

        DepositParams AddDeposit(Deposit deposit);

        void CancelDeposit(DepositParams depositParams);
    }
}
