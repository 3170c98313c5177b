// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a category
// of user queries (OQCN), kept in the session (ObjetoDoSap) under its Code; it needs its name.
namespace SAPbobsCOM
{
    internal class QueryCategoriesNaSessao : ObjetoDoSap, QueryCategories
    {
        internal QueryCategoriesNaSessao(Company company) : base(company, BoObjectTypes.oQueryCategories)
        {
        }

        protected override string Cabecalho => "QueryCategories";

        protected override string CampoObrigatorio => "Name";

        protected override string CampoDaChave => "Code";

        public string Name { get => Ler<string>(); set => Gravar(value); }
    }
}
