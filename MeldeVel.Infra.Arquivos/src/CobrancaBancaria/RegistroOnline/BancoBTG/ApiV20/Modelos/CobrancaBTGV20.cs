/*
 * Models for the JSON used by BTG API version 2.0: a paged list of charges with next and previous
 * links, an error body with field-level errors, and an OAuth token response. Each charge carries
 * its amounts, its dates as text, a detail block with the boleto and PIX identifiers, its interest
 * and a list of discounts. Lowercase member names mirror the JSON keys so a name-based
 * deserializer can fill them, and every type is internal sealed, so it can be used only inside
 * this assembly.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20.Modelos
{
    internal sealed class ListaCobrancasBtgV20
    {
        public List<CobrancaBtgV20> data { get; set; }
        /// <summary>
        /// Page links; each one carries an href, an HTTP method and a type.
        /// </summary>
        public LinksCobrancasBtgV20 _links { get; set; }
    }

    internal sealed class LinksCobrancasBtgV20
    {
        public LinkCobrancasBtgV20 next { get; set; }
        public LinkCobrancasBtgV20 previous { get; set; }
    }

    internal sealed class LinkCobrancasBtgV20
    {
        public string href { get; set; }
        public string method { get; set; }
        public string type { get; set; }
    }

    internal sealed class CobrancaBtgV20
    {
        public string collectionId { get; set; }
        public string correlationId { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Money is held as decimal, so values such as 10.10 keep their exact cents instead of
        /// picking up binary floating-point error.
        /// </summary>
        public decimal amount { get; set; }
        public decimal amountPaid { get; set; }
        /// <summary>
        /// Dates stay as raw strings, so parsing and any time-zone handling are left to whatever
        /// code reads them.
        /// </summary>
        public string dueDate { get; set; }
        public string overDueDate { get; set; }
        public string paidAt { get; set; }
        public string settledAt { get; set; }
        public DetalheCobrancaBtgV20 detail { get; set; }
        public JurosCobrancaBtgV20 interest { get; set; }
        public List<DescontoCobrancaBtgV20> discounts { get; set; }
    }

    internal sealed class DetalheCobrancaBtgV20
    {
        public string documentNumber { get; set; }
        public string externalId { get; set; }
        public string correlationId { get; set; }
        public string ourNumber { get; set; }
        public string barCode { get; set; }
        public string digitableLine { get; set; }
        /// <summary>
        /// The PIX copy-and-paste payload and the PIX transaction id, returned together with the
        /// barcode and the digitable line.
        /// </summary>
        public string emv { get; set; }
        public string txId { get; set; }
    }

    internal sealed class JurosCobrancaBtgV20
    {
        public string type { get; set; }
        /// <summary>
        /// What this number means depends on the type string beside it.
        /// </summary>
        public decimal value { get; set; }
        public string startDate { get; set; }
    }

    internal sealed class DescontoCobrancaBtgV20
    {
        public string type { get; set; }
        public decimal value { get; set; }
        public string limitDate { get; set; }
    }

    internal sealed class ErroBtgV20
    {
        public string code { get; set; }
        public string message { get; set; }
        public string error { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        /// <summary>
        /// Nullable, so an error body with no status reads as null rather than 0.
        /// </summary>
        public int? status { get; set; }
        public List<ErroCampoBtgV20> errors { get; set; }
        /// <summary>
        /// Unlike the other members, this name is PascalCase and does not mirror an API key; it
        /// flags errors tied to the token.
        /// </summary>
        public bool ErroToken { get; set; }
    }

    internal sealed class ErroCampoBtgV20
    {
        public string id { get; set; }
        public string field { get; set; }
        public string message { get; set; }
    }

    internal sealed class TokenBtgV20
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public string scope { get; set; }
        public string id_token { get; set; }
        /// <summary>
        /// Lifetime of the access token, in seconds as OAuth 2.0 defines it.
        /// </summary>
        public int expires_in { get; set; }
    }
}
