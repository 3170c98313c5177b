/*
 * Sends HTTP calls for the Itau PIX webhook through RestSharp, building a new client each time
 * from WsBaseUri joined with an optional path suffix. ExecutarRequisicao hands the raw RestSharp
 * response back as object for the caller to read. MarcarComoLida sends a PUT and discards the
 * response. No token is fetched, and neither request carries the keys, token or certificate held
 * in the properties.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau
{
	public class IntegracaoWebHookPixItauComunicadorV1 : IIntegracaoWebHookComunicador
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
		/// Returns a new empty object on every call and makes no request, which matches the Api
		/// description where token fields are disabled.
		/// </summary>
		public object ObterToken(object obj = null)
		{
			return new object();
		}

		public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
		{
			// ServicePointManager.SecurityProtocol is process-wide, so setting TLS 1.2 here also
			// affects other connections opened in the same process.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			// A null complementoUrl becomes an empty string, so the call targets WsBaseUri alone.
			// WsBaseUri must be set first, since Path.Combine throws on null.
			var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
			// Built as a GET in JSON format, with no body added to the request.
			var request = new RestRequest { Method = Method.GET, RequestFormat = WsFormat };

			return client.Execute(request);
		}

		public void MarcarComoLida(string complementoUrl = null)
		{

			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
			var request = new RestRequest { Method = Method.PUT, RequestFormat = WsFormat };
			client.Execute(request);
		}
	}
}
