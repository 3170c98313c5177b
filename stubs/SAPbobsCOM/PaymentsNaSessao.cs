// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): an
// incoming or outgoing payment (ORCT / OVPM), kept in the session (ObjetoDoSap); it needs its
// partner (CardCode), or an account line when it is a payment to accounts (DocType rAccount).
using System;

namespace SAPbobsCOM
{
    internal class PaymentsNaSessao : ObjetoDoSap, Payments
    {
        private Payments_Invoices _invoices;

        internal PaymentsNaSessao(Company company, BoObjectTypes tipo) : base(company, tipo)
        {
        }

        protected override string Cabecalho => "Payments";

        protected override string CampoObrigatorio => Ler<string>("DocType") == "rAccount" ? "Payments_Accounts.AccountCode" : "CardCode";

        public int DocEntry => Ler<int>();

        public DateTime DocDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime TaxDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public string CardCode { get => Ler<string>(); set => Gravar(value); }

        public string CardName { get => Ler<string>(); set => Gravar(value); }

        public string Address { get => Ler<string>(); set => Gravar(value); }

        public string Remarks { get => Ler<string>(); set => Gravar(value); }

        public string JournalRemarks { get => Ler<string>(); set => Gravar(value); }

        public string ProjectCode { get => Ler<string>(); set => Gravar(value); }

        public string CashAccount { get => Ler<string>(); set => Gravar(value); }

        public double CashSum { get => Ler<double>(); set => Gravar(value); }

        public int BPLID { get => Ler<int>(); set => Gravar(value); }

        public BoRcptTypes DocType { get => Ler<BoRcptTypes>(); set => Gravar(value); }

        public BoPaymentsObjectType DocObjectCode { get => Ler<BoPaymentsObjectType>(); set => Gravar(value); }

        public double BillOfExchangeAmount { get => Ler<double>(); set => Gravar(value); }

        public BillOfExchange BillOfExchange => new BillOfExchangeNaSessao(this);

        public Payments_Invoices Invoices => _invoices ?? (_invoices = new Payments_InvoicesNaSessao(this));

        public bool GetByKey(int docEntry) => Carregar(docEntry);
    }
}
