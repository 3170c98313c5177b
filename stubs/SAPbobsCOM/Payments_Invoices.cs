// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface Payments_Invoices
    {
        int Count { get; }

        int DocEntry { get; set; }

        int DocLine { get; set; }

        int InstallmentId { get; set; }

        BoRcptInvTypes InvoiceType { get; set; }

        double SumApplied { get; set; }

        double AppliedFC { get; set; }

        double DiscountPercent { get; set; }

        double TotalDiscount { get; set; }

        string DistributionRule { get; set; }

        string DistributionRule2 { get; set; }

        string DistributionRule3 { get; set; }

        string DistributionRule4 { get; set; }

        string DistributionRule5 { get; set; }

        UserFields UserFields { get; }

        void Add();

        void SetCurrentLine(int lineNum);
    }
}
