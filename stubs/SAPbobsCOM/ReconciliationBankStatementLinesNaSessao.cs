// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// statement lines of an external reconciliation, one line each Add.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class ReconciliationBankStatementLinesNaSessao : ReconciliationBankStatementLines
    {
        private readonly List<Dictionary<string, object>> _linhas;

        internal ReconciliationBankStatementLinesNaSessao(List<Dictionary<string, object>> linhas)
        {
            _linhas = linhas;
        }

        public ReconciliationBankStatementLine Add() => new ReconciliationBankStatementLineNaSessao(LinhaDoSap.Nova(_linhas));
    }
}
