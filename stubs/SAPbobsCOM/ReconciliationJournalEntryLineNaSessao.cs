// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): one
// journal-entry line of an external reconciliation: the entry's number and the line's.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class ReconciliationJournalEntryLineNaSessao : LinhaDoSap, ReconciliationJournalEntryLine
    {
        internal ReconciliationJournalEntryLineNaSessao(Dictionary<string, object> valores) : base(valores)
        {
        }

        public int TransactionNumber { get => Ler<int>(); set => Gravar(value); }

        public int LineNumber { get => Ler<int>(); set => Gravar(value); }
    }
}
