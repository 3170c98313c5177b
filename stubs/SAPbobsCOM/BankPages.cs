// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface BankPages
    {
        int BankMatch { get; }

        string AccountCode { get; set; }

        int Sequence { get; }

        string Reference { get; set; }

        string Memo { get; set; }

        string ExternalCode { get; set; }

        System.DateTime DueDate { get; set; }

        int StatementNumber { get; set; }

        string InvoiceNumberEx { get; set; }

        double DebitAmount { get; set; }

        double CreditAmount { get; set; }

        int Add();

        int Remove();

        bool GetByKey(string accountCode, int sequence);
    }
}
