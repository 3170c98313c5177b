/*
 * Holds one email's subject, body, sender, recipient lists, attachments and footer.
 */
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Emails
{
    public class MensagemEmail
    {
        /// <summary>
        /// Creates the sender and every list up front, so callers can add recipients and
        /// attachments without null checks. EmHtml starts false and the strings start null.
        /// </summary>
        public MensagemEmail()
        {
            De = new EnderecoEmail();
            Para = new List<EnderecoEmail>();
            Copia = new List<EnderecoEmail>();
            CopiaOculta = new List<EnderecoEmail>();
            Anexos = new List<string>();
        }

        public string Assunto { get; set; }
        public string CorpoDaMensagem { get; set; }
        public bool EmHtml { get; set; }
        public EnderecoEmail De { get; set; }
        public List<EnderecoEmail> Para { get; set; }
        public List<EnderecoEmail> Copia { get; set; }
        public List<EnderecoEmail> CopiaOculta { get; set; }
        public List<string> Anexos { get; set; }
        public string Rodape { get; set; }
    }
}
