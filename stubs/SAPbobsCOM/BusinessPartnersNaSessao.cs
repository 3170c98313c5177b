// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a business
// partner (OCRD), kept in the session (ObjetoDoSap) under its own CardCode, which it needs.
namespace SAPbobsCOM
{
    internal class BusinessPartnersNaSessao : ObjetoDoSap, BusinessPartners
    {
        private ContactEmployees _contatos;

        internal BusinessPartnersNaSessao(Company company) : base(company, BoObjectTypes.oBusinessPartners)
        {
        }

        protected override string Cabecalho => "BusinessPartners";

        protected override string CampoObrigatorio => "CardCode";

        protected override string CampoDaChave => "CardCode";

        protected override bool ChaveDoProprioObjeto => true;

        public string ContactPerson { get => Ler<string>(); set => Gravar(value); }

        public ContactEmployees ContactEmployees => _contatos ?? (_contatos = new ContactEmployeesNaSessao(this));

        public bool GetByKey(string cardCode) => Carregar(cardCode);
    }
}
