// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): one
// statement line of an external reconciliation: the statement's account and the line's sequence.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class ReconciliationBankStatementLineNaSessao : LinhaDoSap, ReconciliationBankStatementLine
    {
        internal ReconciliationBankStatementLineNaSessao(Dictionary<string, object> valores) : base(valores)
        {
        }

        public int Sequence { get => Ler<int>(); set => Gravar(value); }

        public string BankStatementAccountCode { get => Ler<string>(); set => Gravar(value); }
    }
}
