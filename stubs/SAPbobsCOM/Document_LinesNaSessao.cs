// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// item lines of a document (its group Document_Lines).
namespace SAPbobsCOM
{
    internal class Document_LinesNaSessao : LinhasDoSap, Document_Lines
    {
        internal Document_LinesNaSessao(ObjetoDoSap documento) : base(documento, "Document_Lines")
        {
        }

        public string ItemCode { get => Ler<string>(); set => Gravar(value); }

        public double Quantity { get => Ler<double>(); set => Gravar(value); }

        public double LineTotal { get => Ler<double>(); set => Gravar(value); }
    }
}
