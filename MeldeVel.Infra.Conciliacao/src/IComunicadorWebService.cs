/*
 * Contract for a web-service caller that is configured with a base URI, API path, RestSharp data
 * format, headers and parameters, and then asked for a response or a token.
 */
using System.Collections.Generic;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{

	public interface IComunicadorWebService
	{
		string WsBaseUri { get; set; }
		string WsApi { get; set; }
		DataFormat WsFormat { get; set; }
		Dictionary<string, string> WsHeaders { get; set; }
		Dictionary<string, object> WsParams { get; set; }
		object ObtenhaResposta();

		object ObterToken(object corpo = null);
	}
}
