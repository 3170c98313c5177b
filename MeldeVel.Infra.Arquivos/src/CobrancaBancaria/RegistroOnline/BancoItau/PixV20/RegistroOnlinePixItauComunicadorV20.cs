/*
 * Talks to a remote HTTP API over a client certificate: it fetches an access token with client
 * credentials and sends JSON requests that carry a token. All calls share the settings held in the
 * properties: WsBaseUri, Certificado and, for requests, Token. ExecutarRequisicao sends whatever
 * Token holds, so the caller must set it first. When Simulacao is set, fetching a token throws and
 * requests are answered by the simulation instead of the network.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

// ReSharper disable once CheckNamespace
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20
{
    public class RegistroOnlinePixItauComunicadorV20 : IRegistroOnlineCobrancaComunicador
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
            // In simulation a token cannot be fetched; the exception comes from SimulacaoDeApi.
            if (Simulacao != null) { throw SimulacaoDeApi.ErroDeObtencaoDeToken(); }

            var client = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509Certificate2Collection()
            };

            var request = new RestRequest(Method.POST);

            client.ClientCertificates.Add(Certificado);
            // ChaveAutenticacao1 acts as the client id and ChaveAutenticacao3 as the secret.
            var cleintId = ChaveAutenticacao1;
            var clientSecret = ChaveAutenticacao3;
            // Joins the credentials as id:secret, then UTF-8 encodes and Base64s them, so "a:b"
            // becomes "YTpi".
            var code = Encoding.UTF8.GetBytes(string.Concat(cleintId, ":", clientSecret));
            var authorization = Convert.ToBase64String(code);
            request.AddHeader("Authorization", authorization);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The same credentials are also added as request fields, alongside the header.
            request.AddObject(new { grant_type = "client_credentials" });
            request.AddObject(new { client_id = cleintId });
            request.AddObject(new { client_secret = clientSecret });
            request.RequestFormat = WsFormat;
            var response = client.Execute(request);
            // Any status other than 200 returns an error string instead of throwing, so callers
            // get either a string or a TokenItauApi and must check which.
            if (response.StatusCode != HttpStatusCode.OK)
            { 
                return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), response.Content.RemovaSimbolos().Replace("\"", " ")); 
            }
            else
            {
                var deserializer = new RestSharp.Deserializers.JsonDeserializer();
                return deserializer.Deserialize<TokenItauApi>(response);
            }           
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl)
        {
            // A null or empty complement leaves the base URI unchanged.
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : Path.Combine(WsBaseUri, complementoUrl);
            // The request is built before the simulation check, so a simulation receives the same
            // headers and body a real call would send.
            var request = CriarRequisicao(method, corpo);



            if (Simulacao != null) { return Simulacao.Responder(request); }

            var client = new RestClient(url)
            {
                ClientCertificates = new X509Certificate2Collection()
            };
            client.ClientCertificates.Add(Certificado);
            IRestResponse resposta = client.Execute(request);
            return resposta;
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var req = new RestRequest()
            {
                Method = method,
                RequestFormat = DataFormat.Json
            };
            // Each request gets a new correlation id.
            var correlationId = ObterCorrelationId();

            req.AddHeader("Authorization", this.Token);
            req.AddHeader("x-correlationID", correlationId);
            req.AddHeader("Content-Type", "application/json");
            req.AddJsonBody(corpo);
            return req;
        }

        private string ObterCorrelationId()
        {
            // Takes the GUID text, passes it through RemovaSimbolos and uppercases the result.
            return Guid.NewGuid().ToString().RemovaSimbolos().ToUpper();
        }

      
    }
}
