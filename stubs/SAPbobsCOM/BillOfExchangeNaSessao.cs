// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// bill of exchange that a payment pays (its group Payments_BillOfExchange, one line).
using System;

namespace SAPbobsCOM
{
    internal class BillOfExchangeNaSessao : LinhasDoSap, BillOfExchange
    {
        internal BillOfExchangeNaSessao(ObjetoDoSap pagamento) : base(pagamento, "Payments_BillOfExchange")
        {
        }

        public DateTime BillOfExchangeDueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public string PaymentMethodCode { get => Ler<string>(); set => Gravar(value); }

        public string Remarks { get => Ler<string>(); set => Gravar(value); }

        public string BPBankCountry { get => Ler<string>(); set => Gravar(value); }

        public string BPBankCode { get => Ler<string>(); set => Gravar(value); }

        public string BPBankAct { get => Ler<string>(); set => Gravar(value); }
    }
}
