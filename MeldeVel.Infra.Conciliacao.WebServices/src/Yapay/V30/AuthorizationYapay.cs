using System.Xml.Serialization;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30
{
    /// <summary>
    /// The XML answer of the authorisation endpoints: the message ("success" or "error"), the
    /// granted tokens with their expiry, or the error that refused them.
    /// </summary>
    [XmlRoot("authorization")]
    public class AuthorizationYapay
    {
        [XmlElement("message_response")]
        public MessageResponseYapay MessageResponse { get; set; }

        [XmlElement("data_response")]
        public DataResponseYapay DataResponse { get; set; }

        [XmlElement("error_response")]
        public ErrorResponseYapay ErrorResponse { get; set; }
    }

    public class MessageResponseYapay
    {
        [XmlElement("message")]
        public string Message { get; set; }
    }

    public class DataResponseYapay
    {
        [XmlElement("authorization")]
        public DadosDaAutorizacaoYapay Authorization { get; set; }
    }

    public class DadosDaAutorizacaoYapay
    {
        [XmlElement("access_token")]
        public string AccessToken { get; set; }

        [XmlElement("access_token_expiration")]
        public TextoYapay AccessTokenExpiration { get; set; }

        [XmlElement("refresh_token")]
        public string RefreshToken { get; set; }

        [XmlElement("refresh_token_expiration")]
        public TextoYapay RefreshTokenExpiration { get; set; }
    }

    /// <summary>
    /// An element whose text is the value, such as a date sent with a type attribute.
    /// </summary>
    public class TextoYapay
    {
        [XmlText]
        public string Text { get; set; }
    }

    public class ErrorResponseYapay
    {
        [XmlElement("general_errors")]
        public GeneralErrorsYapay GeneralErrors { get; set; }
    }

    public class GeneralErrorsYapay
    {
        [XmlElement("general_error")]
        public GeneralErrorYapay GeneralError { get; set; }
    }

    public class GeneralErrorYapay
    {
        [XmlElement("code")]
        public string Code { get; set; }

        [XmlElement("message")]
        public string Message { get; set; }
    }
}
