// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// instalments of a document (its group Document_Installments).
using System;

namespace SAPbobsCOM
{
    internal class Document_InstallmentsNaSessao : LinhasDoSap, Document_Installments
    {
        internal Document_InstallmentsNaSessao(ObjetoDoSap documento) : base(documento, "Document_Installments")
        {
        }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }
    }
}
