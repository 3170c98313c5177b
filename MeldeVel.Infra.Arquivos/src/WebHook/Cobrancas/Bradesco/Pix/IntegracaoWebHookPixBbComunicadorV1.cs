/*
 * Keeps the connection settings for the Pix webhook relay and sends requests to it through
 * RestSharp. Every request goes to WsBaseUri joined with an optional path suffix.
 * ExecutarRequisicao returns the RestSharp response to the caller, and MarcarComoLida sends a
 * bodyless PUT and returns nothing. No credentials or certificate from the properties are attached
 * to either request. ObterToken makes no call, so nothing has to run before the two request
 * methods.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Bradesco.Pix
{
    public class IntegracaoWebHookPixBbComunicadorV1 : IIntegracaoWebHookComunicador
    {
        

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

        /// <summary>
        /// Makes no request and returns a fresh empty object, leaving Token as the caller set it.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new Object();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // This assignment changes a process-wide setting, so it also restricts all later
            // connections in the process to TLS 1.2, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
           
            // A missing suffix is replaced by an empty string so the base address is used
            // unchanged. A null WsBaseUri makes Path.Combine throw, and a suffix beginning with a
            // slash replaces the base address.
            var rest = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            // Built as a GET carrying only the JSON format, with nothing from the other arguments
            // added.
            var request = new RestRequest
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json,
            };

            var response = rest.Execute(request);

            // No status check happens here, so HTTP errors reach the caller inside the returned
            // response object.
            return response; ;
        }

        public void MarcarComoLida(string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var rest = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            var request = new RestRequest
            {
                Method = Method.PUT,
                RequestFormat = DataFormat.Json,
            };

          
            rest.Execute(request);
        }
    }
}
