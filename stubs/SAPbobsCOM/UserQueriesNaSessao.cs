// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a saved
// user query (OUQR), kept in the session (ObjetoDoSap) under its InternalKey; it needs its query.
namespace SAPbobsCOM
{
    internal class UserQueriesNaSessao : ObjetoDoSap, UserQueries
    {
        internal UserQueriesNaSessao(Company company) : base(company, BoObjectTypes.oUserQueries)
        {
        }

        protected override string Cabecalho => "UserQueries";

        protected override string CampoObrigatorio => "Query";

        protected override string CampoDaChave => "InternalKey";

        public int QueryCategory { get => Ler<int>(); set => Gravar(value); }

        public string QueryDescription { get => Ler<string>(); set => Gravar(value); }

        public string Query { get => Ler<string>(); set => Gravar(value); }
    }
}
