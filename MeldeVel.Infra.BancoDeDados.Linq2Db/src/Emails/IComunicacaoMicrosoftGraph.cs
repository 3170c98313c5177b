/*
 * Microsoft Graph mail contract in two parts. ObterToken requests a token from a URL with the
 * given parameters. Enviar sends a Message with an access-token string.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Emails;
using Microsoft.Graph.Models;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails
{
    public interface IComunicacaoMicrosoftGraph
    {
        TokenResponse ObterToken(string url, Dictionary<string, string> parametros);
        void Enviar(Message mensagem, string tokenDeAcesso);
    }
}
