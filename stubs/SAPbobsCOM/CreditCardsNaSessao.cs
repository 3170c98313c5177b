// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a credit
// card's definition (OCRC), which the add-on only reads: GetByKey of a connected session reads the
// company's card (LerDaEmpresa), its GLAccount the card's AcctCode; a code that OCRC lacks is not found
// (the company's last error), and a session that never connected finds none.
using System.Linq;

namespace SAPbobsCOM
{
    internal class CreditCardsNaSessao : ObjetoDoSap, CreditCards
    {
        internal CreditCardsNaSessao(Company company) : base(company, BoObjectTypes.oCreditCards)
        {
        }

        protected override string Cabecalho => "CreditCards";

        protected override string CampoObrigatorio => "CreditCardName";

        public string GLAccount { get => Ler<string>(); set => Gravar(value); }

        public bool GetByKey(int creditCard) => Carregar(creditCard);

        /// <summary>
        /// The card's row (OCRC, by its CreditCard code): its GL account.
        /// </summary>
        protected override ValoresDoObjeto LerDaEmpresa(string chave)
        {
            var cartao = BancoDaEmpresa.Linhas(Company, "SELECT \"AcctCode\" FROM \"OCRC\" WHERE \"CreditCard\" = ?", int.Parse(chave)).FirstOrDefault();
            return cartao == null ? null : new ValoresDoObjeto { Cabecalho = { [nameof(GLAccount)] = cartao["AcctCode"] } };
        }
    }
}
