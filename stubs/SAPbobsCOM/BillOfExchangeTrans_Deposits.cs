// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface BillOfExchangeTrans_Deposits
    {
        string BankBranch { get; set; }

        string BankAccount { get; set; }

        string BankDepositAccount { get; set; }

        string BankCountry { get; set; }
    }
}
