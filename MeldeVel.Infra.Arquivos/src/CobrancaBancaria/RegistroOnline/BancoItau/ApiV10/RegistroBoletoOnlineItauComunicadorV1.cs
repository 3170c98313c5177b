/*
 * Calls the bank's boleto registration service through RestSharp in two steps: ObterToken trades
 * keys 1 and 3 for a token, and ExecutarRequisicao sends a JSON body whose headers CriarRequisicao
 * builds from key 2, Token and Identificador. All settings are public properties the caller fills
 * first. WsBaseUri is the target of both calls, so it has to hold the token address for the first
 * and the registration address for the second. When Simulacao is set, token requests throw and
 * other requests are answered by the simulation.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using StatusState = System.Net.HttpStatusCode;
using System.Text;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV10
{
    public class RegistroBoletoOnlineItauComunicadorV1 : IRegistroOnlineCobrancaComunicador,
        IComunicadorComSimulacao
    {
        public SimulacaoDeApi Simulacao { get; set; }
        public string WsBaseUri { get; set; }

        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }

        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }

        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            // A simulation cannot issue tokens, so under simulation this throws before anything is
            // sent.
            if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var client = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            // Key 1 and key 3 are joined by a colon, then UTF-8 and Base64 encoded: "abc:xyz"
            // becomes "YWJjOnh5eg==", which is sent as the Authorization value.
            var usuarioChave = ChaveAutenticacao1 + ":" + ChaveAutenticacao3;
            var credenciais = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(usuarioChave));
            request.AddHeader("Authorization", credenciais);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // Each AddObject call adds the anonymous object's property as a request parameter, so
            // the POST carries four form fields.
            request.AddObject(new { grant_type = "client_credentials" });
            request.AddObject(new { scope = "readonly" });
            request.AddObject(new { client_id = ChaveAutenticacao1 });
            request.AddObject(new { client_secret = ChaveAutenticacao3 });

            request.RequestFormat = WsFormat;
            var responseIntarget = client.Execute(request);
            // On 200 OK this is a TokenItauApi. Otherwise it is a string starting with "Erro:"
            // that holds the numeric status and the response text with symbols and quotes removed,
            // so callers must check the type.
            var retorno =
                responseIntarget.StatusCode != StatusState.OK
                    ? (object)$"Erro: na tentativa de obtenção do Token [{responseIntarget.StatusCode.To<int>()} - {responseIntarget.Content.RemovaSimbolos().Replace("\"", " ")}]"
                    : new JsonDeserializer().Deserialize<TokenItauApi>(responseIntarget);


            return retorno;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // complementoUrl is appended with no separator, so it has to carry any slash it needs.
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

            // The request is built before the simulation check so the simulation sees the same
            // headers and body the network would get.
            var request = CriarRequisicao(method, corpo);

            if (Simulacao != null) return Simulacao.Responder(request);

            var client = new RestClient(url);
            return client.Execute(request);
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            const string emptyOrWhiteSpace = "RAW";
            var request = new RestRequest
            {
                Method = method,
                RequestFormat = WsFormat
            };
            request.AddHeader("Accept", "application/vnd.itau");
            /* 
             * Para cada requisição, são necessários cinco parâmetros no Header da mesma.
             * Accept: "application/vnd.itau"
             * itau-chave: chave estática fornecida pelo Itaú (CHAVE_ACESSO)
             * access_token: token de autenticação
             * identificador: ((CNPJ || CPF) + prefixo de id do documento)
             * Content-Type: "RAW"
             */

            request.AddHeader("itau-chave", ChaveAutenticacao2);
            // Token and Identificador are read at build time and are not fetched here, so they
            // must be set before ExecutarRequisicao.
            request.AddHeader("access_token", Token);
            request.AddHeader("identificador", Identificador);
            request.AddHeader("Content-Type", emptyOrWhiteSpace);
            request.AddJsonBody(corpo);
            request.RequestFormat = WsFormat;


            return request;
        }

        internal string ObterMensagemErro(IRestResponse resposta)
        {
            // Expects non-empty Content. Any "#" becomes a space so the only "#" left stand for
            // "<p>". The text then starts after the first "<p>", or at index 0 without one, and
            // loses its last character: "<html><p>Erro X</p></html>" becomes "Erro X</p></html".
            var mensagemBruta = resposta.Content.Replace("#", " ");
            mensagemBruta = mensagemBruta.Replace("<p>", "#");
            var posicao = mensagemBruta.IndexOf("#", StringComparison.Ordinal) + 1;
            var tamanhoCadeia = mensagemBruta.Length - 1;
            mensagemBruta = mensagemBruta.Substring(posicao, tamanhoCadeia - posicao);
            mensagemBruta = mensagemBruta.Replace("</p>", "#");
            posicao = mensagemBruta.IndexOf("#", StringComparison.Ordinal);
            // Keeps the text up to "</p>". For "<p>Erro X</p></body>" the result is "Erro X".
            // Without "</p>" the remaining text is kept whole.
            mensagemBruta = mensagemBruta.Substring(0, posicao < 0 ? mensagemBruta.Length : posicao);
            return mensagemBruta;
        }
    }
}
