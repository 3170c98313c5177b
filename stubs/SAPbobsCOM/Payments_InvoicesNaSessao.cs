// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// documents a payment settles (its group Payments_Invoices), one a line (LinhasDoSap).
namespace SAPbobsCOM
{
    internal class Payments_InvoicesNaSessao : LinhasDoSap, Payments_Invoices
    {
        internal Payments_InvoicesNaSessao(ObjetoDoSap pagamento) : base(pagamento, "Payments_Invoices")
        {
        }

        public int DocEntry { get => Ler<int>(); set => Gravar(value); }

        public int DocLine { get => Ler<int>(); set => Gravar(value); }

        public int InstallmentId { get => Ler<int>(); set => Gravar(value); }

        public BoRcptInvTypes InvoiceType { get => Ler<BoRcptInvTypes>(); set => Gravar(value); }

        public double SumApplied { get => Ler<double>(); set => Gravar(value); }

        public double AppliedFC { get => Ler<double>(); set => Gravar(value); }

        public double DiscountPercent { get => Ler<double>(); set => Gravar(value); }

        public double TotalDiscount { get => Ler<double>(); set => Gravar(value); }

        public string DistributionRule { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule2 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule3 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule4 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule5 { get => Ler<string>(); set => Gravar(value); }
    }
}
