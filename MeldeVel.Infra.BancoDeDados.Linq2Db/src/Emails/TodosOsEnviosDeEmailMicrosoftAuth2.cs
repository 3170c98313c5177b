/*
 * Sends e-mail through Microsoft Graph using an OAuth2 refresh token. EnviarEmail requires a
 * refresh token. PreencherDadosTokenSeNecessario then reuses the stored access token while it has
 * not expired; otherwise it trades the refresh token for a new one at the token endpoint and saves
 * the results on the ParametroEmailOAuth2 object. CriarEmail converts the message into a Graph
 * Message, with recipients and attachments built by the helpers, and the message is sent with the
 * access token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Auth.OAuth2;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Emails;
using MimeKit;
using Microsoft.Graph;
using Microsoft.Graph.Models;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails
{
    public sealed class TodosOsEnviosDeEmailMicrosoftAuth2 : ITodosOsEnvioDeEmail
    {
        private const string Scope = "https://graph.microsoft.com/Mail.Send offline_access";
        private const string UrlBase = "https://login.microsoftonline.com";
        private readonly IComunicacaoMicrosoftGraph _comunicacaoMicrosoftGraph;
        public TodosOsEnviosDeEmailMicrosoftAuth2(IComunicacaoMicrosoftGraph comunicacaoMicrosoftGraph)
        {
            _comunicacaoMicrosoftGraph = comunicacaoMicrosoftGraph;
        }

        public void EnviarEmail(ParametroEmail parametroEmail)
        {
            // Without a refresh token no access token can be obtained, so the call fails before
            // any network request is made.
            if (string.IsNullOrWhiteSpace(parametroEmail.ParamOAuth2.RefreshToken))
                throw new InvalidOperationException("Necessário autenticação para obter refresh token!");

            PreencherDadosTokenSeNecessario(parametroEmail.ParamOAuth2);
            _comunicacaoMicrosoftGraph.Enviar(CriarEmail(parametroEmail), parametroEmail.ParamOAuth2.TokenAcesso);
        }

        private void PreencherDadosTokenSeNecessario(ParametroEmailOAuth2 paramOAuth2)
        {
            // MinValue marks a token that was never obtained; any other value still in the future
            // means the stored TokenAcesso is reused and no request is made.
            if (paramOAuth2.ValidadeTokenAcesso != DateTime.MinValue &&
                paramOAuth2.ValidadeTokenAcesso > DateTime.Now)
            {
                // Token ainda válido
                return;
            }

            // Comunicacao1 goes into the path of the v2.0 token endpoint, and Comunicacao2 and
            // Comunicacao3 are sent as the client id and secret.
            string urlToken = $"{UrlBase}/{paramOAuth2.Comunicacao1}/oauth2/v2.0/token";
            var parametros = new Dictionary<string, string>
            {
                ["client_id"] = paramOAuth2.Comunicacao2,
                ["client_secret"] = paramOAuth2.Comunicacao3,
                ["grant_type"] = "refresh_token",
                ["refresh_token"] = paramOAuth2.RefreshToken,
                ["scope"] = Scope
            };

            var tokenResponse = _comunicacaoMicrosoftGraph.ObterToken(urlToken, parametros);

            // The server may issue a new refresh token; it replaces the stored one only when
            // present, otherwise the old one is kept for the next refresh.
            if (!string.IsNullOrWhiteSpace(tokenResponse.refresh_token))
                paramOAuth2.RefreshToken = tokenResponse.refresh_token;

            if (string.IsNullOrWhiteSpace(tokenResponse.access_token))
                throw new InvalidOperationException("Access token não retornado.");

            paramOAuth2.TokenAcesso = tokenResponse.access_token;
            // Expiry is counted from now: an expires_in of 3600 keeps the token valid for one
            // hour, and because paramOAuth2 is updated in place, a caller that reuses it skips the
            // refresh until then.
            paramOAuth2.ValidadeTokenAcesso = DateTime.Now.AddSeconds(tokenResponse.expires_in);
        }

        private static Message CriarEmail(ParametroEmail parametroEmail)
        {
            var mensagemEmail = parametroEmail.Mensagem;
            var mensagem = new Message
            {
                Subject = mensagemEmail.Assunto,
                Body = new Microsoft.Graph.Models.ItemBody
                {
                   ContentType = BodyType.Html, // html
                   Content = mensagemEmail.CorpoDaMensagem
                },
                ToRecipients = mensagemEmail.Para?.Select(x => CriarDestinatario(x.Nome, x.Email)).ToList()
                               ?? new List<Recipient>(),
                CcRecipients = mensagemEmail.Copia?.Select(x => CriarDestinatario(x.Nome, x.Email)).ToList()
                               ?? new List<Recipient>(),
                BccRecipients = mensagemEmail.CopiaOculta?.Select(x => CriarDestinatario(x.Nome, x.Email)).ToList()
                                ?? new List<Recipient>()
            };

            // Attachments are set only when there is at least one; otherwise the property is left
            // unset.
            if (mensagemEmail.Anexos?.Any() == true)
                mensagem.Attachments = CriarAnexos(mensagemEmail.Anexos);

            return mensagem;
        }

        private static Recipient CriarDestinatario(string nome, string email)
        {
            return new Recipient
            {
                EmailAddress = new EmailAddress
                {
                    Name = nome,
                    Address = email
                }
            };
        }

        private static List<Attachment> CriarAnexos(IEnumerable<string> anexos)
        {
            return anexos.Select(anexo =>
            {
                // A missing file raises FileNotFoundException, and ToList forces every path to be
                // checked and read before the message is returned, so one bad path stops the whole
                // send.
                if (!File.Exists(anexo))
                    throw new FileNotFoundException($"Anexo não encontrado: {anexo}");

                byte[] conteudoBytes = File.ReadAllBytes(anexo);
                string nomeArquivo = Path.GetFileName(anexo);
                // The MIME type is chosen from the file name's extension.
                string mimeType = MimeKit.MimeTypes.GetMimeType(nomeArquivo);

                return (Attachment)new Microsoft.Graph.Models.FileAttachment
                {
                    Name = nomeArquivo,
                    ContentBytes = conteudoBytes,
                    ContentType = mimeType
                };
            }).ToList();
        }
    }
}
