// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the bank
// deposit of a bill of exchange transaction (its group BillOfExchangeTrans_Deposits, one line).
namespace SAPbobsCOM
{
    internal class BillOfExchangeTrans_DepositsNaSessao : LinhasDoSap, BillOfExchangeTrans_Deposits
    {
        internal BillOfExchangeTrans_DepositsNaSessao(ObjetoDoSap transacao) : base(transacao, "BillOfExchangeTrans_Deposits")
        {
        }

        public string BankBranch { get => Ler<string>(); set => Gravar(value); }

        public string BankAccount { get => Ler<string>(); set => Gravar(value); }

        public string BankDepositAccount { get => Ler<string>(); set => Gravar(value); }

        public string BankCountry { get => Ler<string>(); set => Gravar(value); }
    }
}
