/*
 * Sends e-mail through Gmail by building a complete MIME message with MimeKit and passing it,
 * base64url-encoded, to IComunicacaoGmail along with the original parameters. CreateEmail fills in
 * the sender, the three recipient lists, the subject, the HTML body and any file attachments. It
 * then writes the message to bytes, and Base64UrlEncode turns those bytes into the URL-safe text
 * form.
 */
using System;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Emails;
using MimeKit;
using FileAccess = System.IO.FileAccess;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails
{
    public class TodosOsEnvioDeEmailGoogleOAuth2 : ITodosOsEnvioDeEmail
    {
        private readonly IComunicacaoGmail _comunicacaoGmail;

        public TodosOsEnvioDeEmailGoogleOAuth2(IComunicacaoGmail comunicacaoGmail)
        {
            _comunicacaoGmail = comunicacaoGmail;
        }

        public void EnviarEmail(ParametroEmail parametroEmail)
        {
            _comunicacaoGmail.Enviar(CreateEmail(parametroEmail), parametroEmail);
        }

        private static string CreateEmail(ParametroEmail parametroEmail)
        {
            var emailMessage = new MimeMessage();

            emailMessage.From.Add(new MailboxAddress((parametroEmail.Mensagem.De.Nome),
                parametroEmail.Mensagem.De.Email));

            parametroEmail.Mensagem.Para.ForEach(email =>
            {
                emailMessage.To.Add(new MailboxAddress(email.Nome, email.Email));
            });

            parametroEmail.Mensagem.Copia.ForEach(email =>
            {
                emailMessage.Cc.Add(new MailboxAddress(email.Nome, email.Email));
            });

            parametroEmail.Mensagem.CopiaOculta.ForEach(email =>
            {
                emailMessage.Bcc.Add(new MailboxAddress(email.Nome, email.Email));
            });

            emailMessage.Subject = parametroEmail.Mensagem.Assunto;

            var bodyBuilder = new BodyBuilder
            {
                HtmlBody = parametroEmail.Mensagem.CorpoDaMensagem
            };

            parametroEmail.Mensagem.Anexos.ForEach(anexo =>
            {
                // Each attachment path is opened for reading, and its content is added under the
                // bare file name, so '/tmp/boleto.pdf' is attached as 'boleto.pdf'.
                using (var stream = new FileStream(anexo, FileMode.Open))
                {
                    string nomeDoArquivo = Path.GetFileName(anexo);
                    bodyBuilder.Attachments.Add(nomeDoArquivo, stream);
                }
            });

            emailMessage.Body = bodyBuilder.ToMessageBody();

            var memory = new MemoryStream();
            emailMessage.WriteTo(memory);
            var bytes = memory.ToArray();

            return Base64UrlEncode(bytes);
        }

        private static string Base64UrlEncode(byte[] input)
        {
            string convertedString = Convert.ToBase64String(input);

            // Base64 padding appears only at the end, so keeping the text before the first '='
            // strips it: one byte encodes as four characters ending in '==', leaving two.
            convertedString = convertedString.Split('=')[0];
            // Swapping '+' for '-' and '/' for '_' gives the URL-safe alphabet.
            convertedString = convertedString.Replace('+', '-');
            convertedString = convertedString.Replace('/', '_');
            return convertedString;
        }
    }
}
