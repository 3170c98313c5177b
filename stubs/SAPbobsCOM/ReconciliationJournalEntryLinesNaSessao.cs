// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// journal-entry lines of an external reconciliation, one line each Add.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class ReconciliationJournalEntryLinesNaSessao : ReconciliationJournalEntryLines
    {
        private readonly List<Dictionary<string, object>> _linhas;

        internal ReconciliationJournalEntryLinesNaSessao(List<Dictionary<string, object>> linhas)
        {
            _linhas = linhas;
        }

        public ReconciliationJournalEntryLine Add() => new ReconciliationJournalEntryLineNaSessao(LinhaDoSap.Nova(_linhas));
    }
}
