/*
 * Defines the messaging payloads. ParametroMensagem carries credentials, a token and a list of
 * Mensagem, each with a base phone, text, contacts and attachment strings. WhatsAppRetornoApi and
 * WhatsAppToken hold API responses.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.WhatsApp
{
    public class Anexo
    {
        public string Nome { get; set; }
        public string Base64 { get; set; }
    }

    public class Contato
    {
        public string Nome { get; set; }
        public string Telefone { get; set; }
    }

    public class Mensagem
    {
        /// <summary>
        /// Both lists start empty, so callers can Add without checking for null.
        /// </summary>
        public Mensagem()
        {
            Contatos = new List<Contato>();
            Anexos = new List<string>();
        }
        public string TelefoneBase { get; set; }
        public string TextoMensagem { get; set; }
        public List<Contato> Contatos { get; set; }
        /// <summary>
        /// This is a list of string, while Anexo pairs a Nome with Base64 content; the two are
        /// separate types.
        /// </summary>
        public List<string> Anexos { get; set; }
        public bool AnexoAgrupado { get; set; }

    }

    public class ParametroMensagem
    {
        public ParametroMensagem()
        {
            Mensagens = new List<Mensagem>();
        }
        public string ApiChaveSecreta { get; set; }
        public string ApiUsuarioNome { get; set; }
        public WhatsAppToken WhatsAppToken { get; set; }
        public List<Mensagem> Mensagens { get; set; }
    }

    public class WhatsAppRetornoApi
    {
        public string title { get; set; }
        public int status { get; set; }
        public string detail { get; set; }
        public string instance { get; set; }
        public string stack { get; set; }

    }

    public class WhatsAppTipoDeAmbienteApi : BaseParaEnumerador<WhatsAppTipoDeAmbienteApiEnum>
    {
    }

    public class WhatsAppToken
    {
        public string token { get; set; }
        public long expiresIn { get; set; }
        public string tokenType { get; set; }
        /// <summary>
        /// Nothing here computes this from expiresIn, so it stays DateTime.MinValue until set.
        /// </summary>
        public System.DateTime DataExpiracao { get; set; }
    }

}
