// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a credit
// card's definition (OCRC); none is added here, so GetByKey finds none kept in the session.
namespace SAPbobsCOM
{
    internal class CreditCardsNaSessao : ObjetoDoSap, CreditCards
    {
        internal CreditCardsNaSessao(Company company) : base(company, BoObjectTypes.oCreditCards)
        {
        }

        protected override string Cabecalho => "CreditCards";

        protected override string CampoObrigatorio => "CreditCardName";

        protected override string CampoDaChave => "CreditCardCode";

        public string GLAccount { get => Ler<string>(); set => Gravar(value); }

        public bool GetByKey(int creditCard) => Carregar(creditCard);
    }
}
