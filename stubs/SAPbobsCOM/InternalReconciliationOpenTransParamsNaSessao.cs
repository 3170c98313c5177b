// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): what the
// open journal-entry lines of an internal reconciliation are read by: the date, and the account or
// the partners.
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    internal class InternalReconciliationOpenTransParamsNaSessao : InternalReconciliationOpenTransParams, InternalReconciliationBPs
    {
        internal readonly List<string> Parceiros = new List<string>();

        public DateTime ReconDate { get; set; }

        public string AccountNo { get; set; }

        public CardOrAccountEnum CardOrAccount { get; set; }

        public InternalReconciliationBPs InternalReconciliationBPs => this;

        public InternalReconciliationBP Add() => new InternalReconciliationBPNaSessao(Parceiros);
    }
}
