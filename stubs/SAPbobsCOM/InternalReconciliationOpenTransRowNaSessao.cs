// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): one open
// journal-entry line of an internal reconciliation: whether it is selected, and its amount.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class InternalReconciliationOpenTransRowNaSessao : LinhaDoSap, InternalReconciliationOpenTransRow
    {
        internal InternalReconciliationOpenTransRowNaSessao(Dictionary<string, object> valores) : base(valores)
        {
        }

        public BoYesNoEnum Selected { get => Ler<BoYesNoEnum>(); set => Gravar(value); }

        public int TransId { get => Ler<int>(); set => Gravar(value); }

        public int TransRowId { get => Ler<int>(); set => Gravar(value); }

        public double ReconcileAmount { get => Ler<double>(); set => Gravar(value); }
    }
}
