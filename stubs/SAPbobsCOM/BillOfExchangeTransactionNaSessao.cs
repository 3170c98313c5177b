// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a bill of
// exchange transaction (OBOT), which moves bills from one status to another, kept in the session
// (ObjetoDoSap) under its AbsEntry; it needs a line naming a bill.
namespace SAPbobsCOM
{
    internal class BillOfExchangeTransactionNaSessao : ObjetoDoSap, BillOfExchangeTransaction
    {
        private BillOfExchangeTransaction_Lines _linhas;

        internal BillOfExchangeTransactionNaSessao(Company company) : base(company, BoObjectTypes.oBillOfExchangeTransactions)
        {
        }

        protected override string Cabecalho => "BillOfExchangeTransaction";

        protected override string CampoObrigatorio => "BillOfExchangeTransaction_Lines.BillOfExchangeNo";

        protected override string CampoDaChave => "AbsEntry";

        public BoBOTFromStatus StatusFrom { get => Ler<BoBOTFromStatus>(); set => Gravar(value); }

        public BoBOTToStatus StatusTo { get => Ler<BoBOTToStatus>(); set => Gravar(value); }

        public BoYesNoEnum IsBoeReconciled { get => Ler<BoYesNoEnum>(); set => Gravar(value); }

        public BillOfExchangeTransaction_Lines Lines => _linhas ?? (_linhas = new BillOfExchangeTransaction_LinesNaSessao(this));

        public BillOfExchangeTrans_Deposits Deposits => new BillOfExchangeTrans_DepositsNaSessao(this);
    }
}
