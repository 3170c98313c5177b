// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a formatted
// search (CSHS): a query that fills a form's field, kept in the session (ObjetoDoSap) under its
// IndexID; it needs its form.
namespace SAPbobsCOM
{
    internal class FormattedSearchesNaSessao : ObjetoDoSap, FormattedSearches
    {
        internal FormattedSearchesNaSessao(Company company) : base(company, BoObjectTypes.oFormattedSearches)
        {
        }

        protected override string Cabecalho => "FormattedSearches";

        protected override string CampoObrigatorio => "FormID";

        protected override string CampoDaChave => "IndexID";

        public string FormID { get => Ler<string>(); set => Gravar(value); }

        public string ItemID { get => Ler<string>(); set => Gravar(value); }

        public string ColumnID { get => Ler<string>(); set => Gravar(value); }

        public BoFormattedSearchActionEnum Action { get => Ler<BoFormattedSearchActionEnum>(); set => Gravar(value); }

        public int QueryID { get => Ler<int>(); set => Gravar(value); }

        public bool GetByKey(int index) => Carregar(index);
    }
}
