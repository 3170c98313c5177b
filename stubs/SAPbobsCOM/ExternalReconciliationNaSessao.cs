// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): an
// external reconciliation (OMTH) of statement lines with journal-entry lines, kept in the session
// (ObjetoDoSap) under its ReconciliationNo; it needs a journal-entry line.
using System.Linq;

namespace SAPbobsCOM
{
    internal class ExternalReconciliationNaSessao : ObjetoDoSap, ExternalReconciliation
    {
        internal ExternalReconciliationNaSessao(Company company) : base(company, ServiceTypes.ExternalReconciliationsService)
        {
        }

        protected override string Cabecalho => "ExternalReconciliation";

        protected override string CampoObrigatorio => "ReconciliationJournalEntryLines.TransactionNumber";

        protected override string CampoDaChave => "ReconciliationNo";

        internal int ReconciliationNo => Ler<int>();

        internal string AccountCode => Grupo("ReconciliationBankStatementLines", false)
            .Select(linha => linha.TryGetValue("BankStatementAccountCode", out var conta) ? Texto(conta) : null).FirstOrDefault();

        public ReconciliationAccountTypeEnum ReconciliationAccountType { get => Ler<ReconciliationAccountTypeEnum>(); set => Gravar(value); }

        public ReconciliationBankStatementLines ReconciliationBankStatementLines => new ReconciliationBankStatementLinesNaSessao(Grupo("ReconciliationBankStatementLines", false));

        public ReconciliationJournalEntryLines ReconciliationJournalEntryLines => new ReconciliationJournalEntryLinesNaSessao(Grupo("ReconciliationJournalEntryLines", false));

        internal bool GetByKey(int reconciliationNo) => Carregar(reconciliationNo);
    }
}
