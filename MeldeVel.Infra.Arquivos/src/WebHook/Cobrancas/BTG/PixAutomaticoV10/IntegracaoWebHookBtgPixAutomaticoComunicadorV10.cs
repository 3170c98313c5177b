/*
 * Holds the connection settings for a webhook relay and makes two HTTP calls to it. Both calls
 * build their address by joining WsBaseUri with an optional path suffix. ExecutarRequisicao sends
 * a read and returns the raw RestSharp response, while MarcarComoLida sends a PUT with no body.
 * The caller fills the settings as plain properties before any call. Neither request attaches
 * Token, the three keys or Certificado, and ObterToken does no network work, so the two requests
 * can be called in any order.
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

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BTG.PixAutomaticoV10
{
    public class IntegracaoWebHookBtgPixAutomaticoComunicadorV10 : IIntegracaoWebHookComunicador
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
        /// Returns a new empty object and makes no request, so Token is never filled by this class.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new Object();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The protocol set on ServicePointManager applies to the whole process, so every
            // connection opened afterwards is also limited to TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
           
            // A null suffix becomes an empty string, so the base address is used alone. WsBaseUri
            // must be set, because Path.Combine throws on null, and a suffix starting with a slash
            // is rooted, so Path.Combine returns it alone and the base is dropped.
            var rest = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            // The request is built as a GET with only the JSON format set and no body or
            // parameters added.
            var request = new RestRequest
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json,
            };

            var response = rest.Execute(request);

            // The response goes back without its status being checked, so the caller must read the
            // status code and any error on the returned object.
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
