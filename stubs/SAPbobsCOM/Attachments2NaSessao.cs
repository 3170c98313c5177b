// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// attachments of a document (OATC / ATC1), kept in the session (ObjetoDoSap) under its
// AbsoluteEntry; it needs a line naming a file.
namespace SAPbobsCOM
{
    internal class Attachments2NaSessao : ObjetoDoSap, Attachments2
    {
        private Attachments2_Lines _linhas;

        internal Attachments2NaSessao(Company company) : base(company, BoObjectTypes.oAttachments2)
        {
        }

        protected override string Cabecalho => "Attachments2";

        protected override string CampoObrigatorio => "Attachments2_Lines.FileName";

        protected override string CampoDaChave => "AbsoluteEntry";

        public Attachments2_Lines Lines => _linhas ?? (_linhas = new Attachments2_LinesNaSessao(this));

        public bool GetByKey(int absEntry) => Carregar(absEntry);
    }
}
