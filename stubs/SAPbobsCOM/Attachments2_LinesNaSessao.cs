// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the files
// of an attachment (its group Attachments2_Lines).
namespace SAPbobsCOM
{
    internal class Attachments2_LinesNaSessao : LinhasDoSap, Attachments2_Lines
    {
        internal Attachments2_LinesNaSessao(ObjetoDoSap anexo) : base(anexo, "Attachments2_Lines")
        {
        }

        public string FileName { get => Ler<string>(); set => Gravar(value); }

        public string SourcePath { get => Ler<string>(); set => Gravar(value); }

        public string FileExtension { get => Ler<string>(); set => Gravar(value); }
    }
}
