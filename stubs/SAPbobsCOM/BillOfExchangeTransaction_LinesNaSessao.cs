// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the bills
// a bill of exchange transaction moves (its group BillOfExchangeTransaction_Lines).
namespace SAPbobsCOM
{
    internal class BillOfExchangeTransaction_LinesNaSessao : LinhasDoSap, BillOfExchangeTransaction_Lines
    {
        internal BillOfExchangeTransaction_LinesNaSessao(ObjetoDoSap transacao) : base(transacao, "BillOfExchangeTransaction_Lines")
        {
        }

        public int BillOfExchangeNo { get => Ler<int>(); set => Gravar(value); }
    }
}
