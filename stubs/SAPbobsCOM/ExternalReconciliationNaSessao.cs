// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): an
// external reconciliation of statement lines with journal-entry lines as the add-on fills it, held in
// the object (ObjetoDoSap) until the service writes it (ExternalReconciliationsServiceNoBanco.Reconcile).
namespace SAPbobsCOM
{
    internal class ExternalReconciliationNaSessao : ObjetoDoSap, ExternalReconciliation
    {
        internal ExternalReconciliationNaSessao(Company company) : base(company, ServiceTypes.ExternalReconciliationsService)
        {
        }

        protected override string Cabecalho => "ExternalReconciliation";

        protected override string CampoObrigatorio => "ReconciliationJournalEntryLines.TransactionNumber";

        public ReconciliationAccountTypeEnum ReconciliationAccountType { get => Ler<ReconciliationAccountTypeEnum>(); set => Gravar(value); }

        public ReconciliationBankStatementLines ReconciliationBankStatementLines => new ReconciliationBankStatementLinesNaSessao(Grupo("ReconciliationBankStatementLines", false));

        public ReconciliationJournalEntryLines ReconciliationJournalEntryLines => new ReconciliationJournalEntryLinesNaSessao(Grupo("ReconciliationJournalEntryLines", false));
    }
}
