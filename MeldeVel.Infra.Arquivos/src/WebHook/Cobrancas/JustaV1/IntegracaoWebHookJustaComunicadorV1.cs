/*
 * Sends HTTP calls for the Justa webhook through RestSharp in the same way as the Itau
 * communicator. Each call opens a fresh client on WsBaseUri plus an optional suffix.
 * ExecutarRequisicao returns the raw response, and MarcarComoLida issues a PUT whose result is
 * dropped. ObterToken performs no request.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.JustaV1
{
	public class IntegracaoWebHookJustaComunicadorV1 : IIntegracaoWebHookComunicador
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
		/// Always returns a new empty object, since this integration declares no token.
		/// </summary>
		public object ObterToken(object obj = null)
		{
			return new object();
		}
		public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
		{
			// Applies TLS 1.2 to the whole process before each request.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			// WsBaseUri must be non-null, and a null suffix falls back to the base address alone.
			var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
			var request = new RestRequest { Method = Method.GET, RequestFormat = WsFormat };

			return client.Execute(request);
		}
		/// <summary>
		/// Builds a PUT with no body, and any error status in the response goes unread.
		/// </summary>
		public void MarcarComoLida(string complementoUrl = null)
		{

			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
			var request = new RestRequest { Method = Method.PUT, RequestFormat = WsFormat };
			client.Execute(request);
		}

	}
}
