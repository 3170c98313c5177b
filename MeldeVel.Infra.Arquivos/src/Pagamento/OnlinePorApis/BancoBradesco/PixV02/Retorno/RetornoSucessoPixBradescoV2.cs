/*
 * Classes the bank's JSON responses are deserialized into: a Pix transfer success body with payer
 * and receiver, a general error body, a token error and a token. RetornoErroBradesco gathers
 * fields from several error formats at once, and the consumer reads them through fallbacks.
 */
using Newtonsoft.Json;
using RestSharp.Deserializers;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PixV02;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PixV02.Retorno
{
    public class RetornoErroBradesco
    {
        /// <summary>
        /// Lists start empty, so code can count or add messages on an error object built without a
        /// response body.
        /// </summary>
        public RetornoErroBradesco()
        {
            mensagens = new List<Mensagen>();
            errors = new List<Errors>();
        }

        public string error { get; set; }

        public string error_description { get; set; }

        public List<Mensagen> mensagens { get; set; }

        public string httpCode { get; set; }

        public string httpMessage { get; set; }

        public string moreInformation { get; set; }

        public string status { get; set; }

        public string type { get; set; }

        public string title { get; set; }

        public string detail { get; set; }

        public string correlationId { get; set; }

        public List<Errors> errors { get; set; }

        /// <summary>
        /// Not read from the response: set only for HTTP 401 and used to request a token renewal
        /// and one retry.
        /// </summary>
        public bool ErroToken { get; set; }
    }

    public class Mensagen
    {
        public string mensagem { get; set; }

        public string codigo { get; set; }
    }

    /// <summary>
    /// Only the first entry is recorded on the document, as code, title - detail.
    /// </summary>
    public class Errors
    {
        public string code { get; set; }

        public string title { get; set; }

        public string detail { get; set; }
    }

    /// <summary>
    /// Built when the token request fails; read as code followed by the trimmed message.
    /// </summary>
    public class RetornoErroTokenBradesco
    {
        public string code { get; set; }

        public string message { get; set; }

        public string details { get; set; }
    }

    public class RetornoSucessoPixBradescoV2
    {
        public PagadorRegistro pagador { get; set; }

        public RecebedorRegistro recebedor { get; set; }

        public decimal valor { get; set; }

        /// <summary>
        /// Stored as the document's authentication and as the second part of its protocol.
        /// </summary>
        public string e2e { get; set; }

        public string idTransacao { get; set; }

        public string descricao { get; set; }

        /// <summary>
        /// Kept as text and converted to DateTime when copied onto the document.
        /// </summary>
        public string dataCriacao { get; set; }

        public string dataEfetivacao { get; set; }

        /// <summary>
        /// Matched in upper case against TabelaStatusPagamentoBradescoV2 to set the document
        /// status.
        /// </summary>
        public string status { get; set; }

        public decimal valorTarifa { get; set; }

        public string mensagem { get; set; }
    }

    public class PagadorRegistro
    {
        public string cpfCnpj { get; set; }

        public string agencia { get; set; }

        public string conta { get; set; }

        public string tipoConta { get; set; }
    }

    public class RecebedorRegistro
    {
        public string cpfCnpj { get; set; }

        public string tipoChave { get; set; }

        public string chavePix { get; set; }

        public string tipoConta { get; set; }

        public string ispb { get; set; }

        public string agencia { get; set; }

        public string conta { get; set; }

        public string banco { get; set; }

        public string nomeFavorecido { get; set; }
    }

    public class TokenBradesco
    {
        public string access_token { get; set; }

        /// <summary>
        /// Lifetime in seconds, added to the current time to set the token's validity.
        /// </summary>
        public int expires_in { get; set; }

        public string token_type { get; set; }
    }
}
