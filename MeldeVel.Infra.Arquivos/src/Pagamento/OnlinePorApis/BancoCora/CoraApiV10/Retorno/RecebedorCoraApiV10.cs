/*
 * Shapes for the destination account of a transfer: bank, branch and account with its digit,
 * account type, and a holder with a name and an identity document.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoCora.CoraApiV10.Retorno
{
    /// <summary>
    /// Document and Holder are nested inside RecebedorCoraApiV10 and have no attributes, so their
    /// lower-case names are what a name-based JSON deserializer matches.
    /// </summary>
    public class Document
    {
        public string identity { get; set; }
        public string type { get; set; }
    }

    public class Holder
    {
        public string name { get; set; }
        public Document document { get; set; }
    }

    public class RecebedorCoraApiV10
    {
        public string bank_code { get; set; }
        public string account_number { get; set; }
        public string account_number_digit { get; set; }
        public string branch_number { get; set; }
        public Holder holder { get; set; }
        public string account_type { get; set; }
    }
}
