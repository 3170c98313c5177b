/*
 * Talks to the Sicoob Pix API over HTTPS, presenting Certificado as a client certificate.
 * ObterToken posts a client-credentials form to WsBaseUri and returns either a token object or an
 * error object. ExecutarRequisicao builds a JSON request that carries Token and the client id as
 * headers. It then either passes that request to Simulacao or sends it and returns the raw
 * response. WsBaseUri, ChaveAutenticacao1 and Certificado are needed by both methods, and Token
 * must be filled before ExecutarRequisicao.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20
{	
	public class RegistroOnlinePixSicoobComunicadorV20 : IRegistroOnlineCobrancaComunicador, IComunicadorComSimulacao
	{
		/// <summary>
		/// Space-separated scope list requested in the single token call, covering charges,
		/// due-date charges, batches, Pix, webhooks and payload locations.
		/// </summary>
		public const string Escopo = "cob.read cob.write cobv.write cobv.read lotecobv.write lotecobv.read pix.write pix.read webhook.read webhook.write payloadlocation.write payloadlocation.read";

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
			// Simulation has no token exchange, so the method throws instead of returning.
			if (Simulacao != null)
				throw SimulacaoDeApi.ErroDeObtencaoDeToken();

			var Cliente = new RestClient(WsBaseUri)
			{
				ClientCertificates = new X509Certificate2Collection(Certificado)
			};

			var request = new RestRequest(Method.POST);
			request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			// On a POST these parameters go into the form-encoded body, not the query string.
			request.AddParameter("grant_type", "client_credentials");
			request.AddParameter("client_id", ChaveAutenticacao1);
			request.AddParameter("scope", Escopo);
			request.RequestFormat = WsFormat;

			var response = Cliente.Execute(request);

			// Returns one of two unrelated types, the token type on 200 OK and the error type for
			// any other status, so callers must check the runtime type.
			return response.StatusCode == HttpStatusCode.OK
				? (object)new RestSharp.Deserializers.JsonDeserializer().Deserialize<TokenSicoobPixV20>(response)
				: new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroSicoobPixV20>(response);
		}

		public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
		{
			// Plain concatenation with no separator added: a base ending in /v2 plus /cobv/abc
			// yields .../v2/cobv/abc.
			var wsUrl = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

			// Built before the simulation check, so Simulacao.Responder receives the same headers
			// and body a real call would send.
			var request = CriarRequisicao(method, corpo);			

			if (Simulacao != null)
				return Simulacao.Responder(request);
			
			var Cliente = new RestClient(wsUrl)
			{
				ClientCertificates = new X509Certificate2Collection(Certificado)
			};
			// The raw RestSharp response is returned undeserialized, unlike in ObterToken, so
			// parsing is left to the caller.
			var response = Cliente.Execute(request);

			return response;
		}

		private RestRequest CriarRequisicao(Method method, object corpo)
		{
			var request = new RestRequest(method)
			{
				RequestFormat = WsFormat
			};

			request.AddHeader("Content-Type", "application/json");
			request.AddHeader("x-sicoob-clientid", ChaveAutenticacao1);
			// Token is concatenated as is, so if it is unset the header is just "Bearer ".
			request.AddHeader("Authorization", "Bearer " + Token);
			request.AddHeader("Accept", "application/json");

			// A null corpo sends no body.
			if (corpo != null)
				request.AddJsonBody(corpo);

			return request;
		}
	}
}
