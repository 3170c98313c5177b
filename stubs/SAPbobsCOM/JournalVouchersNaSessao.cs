// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a journal
// voucher: its journal entry, added to the session under the voucher's type (JournalEntriesNaSessao).
namespace SAPbobsCOM
{
    internal class JournalVouchersNaSessao : JournalVouchers
    {
        private readonly JournalEntriesNaSessao _lancamento;

        internal JournalVouchersNaSessao(Company company)
        {
            _lancamento = new JournalEntriesNaSessao(company, BoObjectTypes.oJournalVouchers);
        }

        public JournalEntries JournalEntries => _lancamento;

        public int Add() => _lancamento.Add();
    }
}
