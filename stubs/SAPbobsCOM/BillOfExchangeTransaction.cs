// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface BillOfExchangeTransaction
    {
        BoBOTFromStatus StatusFrom { get; set; }

        BoBOTToStatus StatusTo { get; set; }

        BoYesNoEnum IsBoeReconciled { get; set; }

        BillOfExchangeTransaction_Lines Lines { get; }

        BillOfExchangeTrans_Deposits Deposits { get; }

        int Add();
    }
}
