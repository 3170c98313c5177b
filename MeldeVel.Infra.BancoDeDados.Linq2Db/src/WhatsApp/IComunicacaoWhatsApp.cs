/*
 * REST contract over RestSharp: authenticate with a JSON body, then send messages with a token, an
 * HTTP method and a body.
 */
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.WhatsApp
{
    public interface IComunicacaoWhatsApp
    {
        IRestResponse Autenticar(string url, JsonObject corpo);
        IRestResponse EnviarMensagem(string url, Method metodo, string token, object corpo);
    }
}
