// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): one
// partner whose open journal-entry lines an internal reconciliation reads.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class InternalReconciliationBPNaSessao : InternalReconciliationBP
    {
        private readonly List<string> _parceiros;
        private readonly int _indice;

        internal InternalReconciliationBPNaSessao(List<string> parceiros)
        {
            _parceiros = parceiros;
            _indice = parceiros.Count;
            parceiros.Add(null);
        }

        public string BPCode
        {
            get => _parceiros[_indice];
            set => _parceiros[_indice] = value;
        }
    }
}
