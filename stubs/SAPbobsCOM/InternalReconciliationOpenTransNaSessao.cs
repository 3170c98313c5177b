// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the open
// journal-entry lines read for an internal reconciliation (its group
// InternalReconciliationOpenTransRows); added, it keeps its selected rows in the session
// (ObjetoDoSap) under its ReconNum, and needs one.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class InternalReconciliationOpenTransNaSessao : ObjetoDoSap, InternalReconciliationOpenTrans, InternalReconciliationOpenTransRows
    {
        private const string Linhas = "InternalReconciliationOpenTransRows";

        internal InternalReconciliationOpenTransNaSessao(Company company) : base(company, ServiceTypes.InternalReconciliationsService)
        {
        }

        protected override string Cabecalho => "InternalReconciliationOpenTrans";

        protected override string CampoObrigatorio => Linhas + ".TransId";

        protected override string CampoDaChave => "ReconNum";

        internal int ReconNum => Ler<int>();

        public InternalReconciliationOpenTransRows InternalReconciliationOpenTransRows => this;

        public int Count => Grupo(Linhas, false).Count;

        public InternalReconciliationOpenTransRow Item(object index) => new InternalReconciliationOpenTransRowNaSessao(Grupo(Linhas, false)[System.Convert.ToInt32(index)]);

        /// <summary>
        /// Appends an open row and gives its index.
        /// </summary>
        internal int Nova()
        {
            LinhaDoSap.Nova(Grupo(Linhas, false));
            return Count - 1;
        }

        /// <summary>
        /// The reconciliation keeps the selected rows only.
        /// </summary>
        internal new int Add()
        {
            Grupo(Linhas, false).RemoveAll(linha => !(linha.TryGetValue("Selected", out var marcada) && Equals(marcada, BoYesNoEnum.tYES)));
            return base.Add();
        }

        internal bool GetByKey(int reconNum) => Carregar(reconNum);
    }
}
