// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the tax
// data of a document (its group Document_TaxExtension, one line).
namespace SAPbobsCOM
{
    internal class TaxExtensionNaSessao : LinhasDoSap, TaxExtension
    {
        internal TaxExtensionNaSessao(ObjetoDoSap documento) : base(documento, "Document_TaxExtension")
        {
        }

        public int MainUsage { get => Ler<int>(); set => Gravar(value); }
    }
}
