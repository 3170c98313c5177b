/*
 * Calls a REST API through RestSharp in two steps. ObterToken posts the credentials and client
 * keys as a password grant to WsBaseUri. ExecutarRequisicao sends JSON requests with the Token
 * property as the Authorization header. Neither method assigns Token, so it must be set before
 * ExecutarRequisicao is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Extensions;
// ReSharper disable UnusedAutoPropertyAccessor.Local
// ReSharper disable UnusedMember.Local
// ReSharper disable InconsistentNaming
#pragma warning disable 649
#pragma warning disable 219
#pragma warning disable 67

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10
{
    public class RegistroOnlineBolePixBancoABCBrasilComunicadorV10 : IRegistroOnlineCobrancaComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            RestClient client = new RestClient(WsBaseUri);
            RestRequest request = new RestRequest(Method.POST);
            // A null ParametrosApi is treated as empty, so each lookup below yields null and the
            // request is still sent.
            List<IParametroApi> ListaDeParametros = ParametrosApi ?? new List<IParametroApi>();

            // Names match exactly; if a name appears twice, the first entry wins.
            string usuario = ListaDeParametros.FirstOrDefault(p => p.Nome == "USUARIO")?.Valor;
            string senha = ListaDeParametros.FirstOrDefault(p => p.Nome == "SENHA")?.Valor;
            string codEmpresa = ListaDeParametros.FirstOrDefault(p => p.Nome == "CODIGO_EMPRESA")?.Valor;

            request.AddParameter("username", usuario, ParameterType.GetOrPost);
            request.AddParameter("password", senha, ParameterType.GetOrPost);
            request.AddParameter("codigoEmpresa", codEmpresa, ParameterType.GetOrPost);
            request.AddParameter("client_id", ChaveAutenticacao1, ParameterType.GetOrPost);
            request.AddParameter("client_secret", ChaveAutenticacao2, ParameterType.GetOrPost);
            request.AddParameter("grant_type", "password", ParameterType.GetOrPost);

            IRestResponse response = client.Execute(request);
            // On HTTP 200 the body is deserialized into a TokenBancoABCBrasilApiV10. Any other
            // status returns an error string with the numeric status and the body after
            // RemovaSimbolos and quote stripping, so callers must check the returned type.
            return response.StatusCode == System.Net.HttpStatusCode.OK ? new JsonDeserializer().Deserialize<TokenBancoABCBrasilApiV10>(response) : (object)$"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content.RemovaSimbolos().Replace("\"", " ")}]";
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The suffix is appended with no separator, so "api" plus "/boletos" gives
            // "api/boletos".
            string url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : $"{WsBaseUri}{complementoUrl}";

            RestClient client = new RestClient(url);
            RestRequest request = new RestRequest
            {
                Method = method,
                RequestFormat = WsFormat
            };
            // Token is sent verbatim, so any scheme prefix must already be part of it.
            request.AddHeader("Authorization", Token);

            // GET requests carry no body, so corpo is ignored for them.
            if (method != Method.GET)
            {
                request.AddHeader("Content-Type", "application/json");
                request.AddBody(corpo);
            }

            IRestResponse response = client.Execute(request);
            // The raw response is returned unchecked, leaving status handling to the caller.
            return response;
        }
    }
}
