/*
 * Fetches bank statement entries from an OAuth-protected REST API and turns them into
 * ExtratoTransacao records for bank reconciliation. ProcessarNoWebService first makes sure a valid
 * access token exists. It then copies the connection settings into the shared
 * ComunicadorWebService, lists the accounts, and requests statements for each configured account,
 * adding the parsed transactions to ExtratoTransacoes. Each HTTP response becomes either a success
 * object or a RetornoErroBancoBtgExtratoV14; a 401 forces a new token and the same account request
 * is repeated. Credenciamento runs the authorization-code flow: it returns an authorize URL when
 * nothing is stored, or exchanges the code from a pasted redirect URL for tokens. Token requests
 * point WsBaseUri at the token endpoint, so PreencherDadosParaComunicacao must run after them and
 * before any statement call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV14
{
	public class RetornoExtratoBancarioApiBancoBtgV14 : BaseExtratoBancarioOnline
	{
		/// <summary>
		/// Counts token refreshes after 401 responses. It is reset once per ConsultarExtrato run,
		/// not per account, so every account in a run shares the same count.
		/// </summary>
		private int NumeroTentativa = 0;

		/// <summary>
		/// Checked with &lt;=, so with 3 the counter passes through 0, 1, 2 and 3 and up to four
		/// refreshes happen in one run.
		/// </summary>
		private int MaximoTentativa = 3;

		public RetornoExtratoBancarioApiBancoBtgV14()
		{
			ComunicadorWebService = new ExtratoBancarioApiBancoBtgComunicadorV14();
			ExtratoBancarioOnlineApi = new ExtratoBancarioApiBancoBtgV14();
		}

		/// <summary>
		/// Only ConsultarExtratoBancario is handled; every other process type reaches the exception
		/// below. The token comes first because that call leaves WsBaseUri on the token endpoint,
		/// and PreencherDadosParaComunicacao then restores the statement endpoint and the new
		/// token.
		/// </summary>
		protected internal override object ProcessarNoWebService()
		{
			switch (ProcessoWebService)
			{
				case EnumTipoProcessoWebService.ConsultarExtratoBancario:
				{
					string mensagemRetornoAutenticacao = ObterEPreencherTokenSeNecessario();
					if (!string.IsNullOrEmpty(mensagemRetornoAutenticacao))
						throw new Exception(mensagemRetornoAutenticacao);

					// Reset here so the list holds only the raw success bodies of this run;
					// ConverteRetornoEmResposta appends to it.
					ExtratoBancarioOnline.JsonsRetorno = new List<string>();
					PreencherDadosParaComunicacao();
					ConsultarExtrato();
					return ExtratoTransacoes;
				}
			}

			throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + ExtratoBancarioOnlineApi.BancoCodigo + "]!");
		}

		private void ConsultarExtrato()
		{
			// https://developers.empresas.btgpactual.com/reference/getmycheckings2
			var dataInicial = ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString("yyyyMMdd").TrimStart('0');
			var dataFinal = ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString("yyyyMMdd").TrimStart('0');

			// This call has no path, so it hits the base URI, whose response is the account list
			// used to resolve account IDs.
			var response = ComunicadorWebService.ExecutarRequisicao(Method.GET);
			CoverteRespostaDeAccountsEmArrayCasoNecessario(response);
			var contasBancariaBtg = ConverteRetornoEmRespostaContaBtg(response);

			NumeroTentativa = 0;
			foreach (var contaApi in ExtratoBancarioOnline.ContasApi)
			{
				ConsultaExtrato(dataInicial, dataFinal, contasBancariaBtg, contaApi);
			}
		}

		/// <summary>
		/// Builds "/{accountId}/statements?startDate=..&amp;endDate=.." relative to WsBaseUri. It
		/// can re-enter itself through PreencherDadosDaRespostaConsulta after a token refresh.
		/// </summary>
		private void ConsultaExtrato(string dataInicial, string dataFinal, List<ContaBtgId> contasBancariaBtg, ContasApi contaApi)
		{
			var contaId = ObterContaId(contaApi, contasBancariaBtg);
			var url = "/" + contaId + "/statements?startDate=" + dataInicial + "&endDate=" + dataFinal;

			var response = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, url);

			PreencherDadosDaRespostaConsulta(response, contaApi, dataInicial, dataFinal, contasBancariaBtg);
		}

		/// <summary>
		/// In Teste the account list is ignored and the ID is composed from the local account data.
		/// </summary>
		private string ObterContaId(ContasApi contaApi, List<ContaBtgId> contasBancariaBtg)
		{
			return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
				? ObteAccountIdPadrao(contaApi)
				: ObteAccountIdApartirContasbtg(contaApi, contasBancariaBtg);
		}

		/// <summary>
		/// Only for 200 responses: the body is unwrapped if it is a JSON string, and when it is
		/// non-empty and neither starts with '[' nor ends with ']' it becomes "[...]". This lets a
		/// single account object deserialize as a one-item list. Responses that are not
		/// IRestResponse are left unchanged.
		/// </summary>
		private static void CoverteRespostaDeAccountsEmArrayCasoNecessario(object retorno)
		{
			if (retorno is IRestResponse response)
			{
				if (response.StatusCode != HttpStatusCode.OK)
					return;

				// A body sent as a JSON string is unescaped into plain JSON.
				string responseBase64 = response.Content.StartsWith("\"") ? JsonConvert.DeserializeObject<string>(response.Content) : response.Content;

				if (responseBase64?.Length > 0 && !responseBase64.StartsWith("[") && !responseBase64.EndsWith("]"))
				{
					response.Content = "[" + responseBase64 + "]";
				}
			}
		}

		/// <summary>
		/// Matches on bank code, branch, account number without leading zeros, status ACTIVE and
		/// type TRANSACTIONAL, comparing status and type in upper case. Example: Agencia "0050-1"
		/// splits to "0050" and trims to "50". If nothing matches, the ID composed by
		/// ObteAccountIdPadrao is used; on the Teste branch the first listed account is taken.
		/// </summary>
		private string ObteAccountIdApartirContasbtg(ContasApi contaApi, List<ContaBtgId> contasBtg)
		{
			string agenciaSemDv = contaApi.Agencia.Split('-')[0].TrimStart('0')?.Trim()?.RemovaSimbolos();
			string numeroDaContaComDv = contaApi.Conta.TrimStart('0').RemovaSimbolos();
			string numeroBanco = "208".Trim().RemovaSimbolos();

			string contaBancariaBtg = ComunicadorWebService.TipoDeAmbiente != EnumTipoAmbienteProcessoApi.Teste
				? contasBtg.FirstOrDefault(c =>
					  c.bankCode == numeroBanco &&
					  c.branchCode == agenciaSemDv &&
					  c.number?.TrimStart('0') == numeroDaContaComDv &&
					  c.status?.EmMaiusculo() == "ACTIVE" &&
					  c.type?.EmMaiusculo() == "TRANSACTIONAL")?.accountId ??
				  ObteAccountIdPadrao(contaApi)
				: contasBtg.FirstOrDefault().accountId;

			return contaBancariaBtg;
		}

		/// <summary>
		/// Composes cnpj-bank-branch-account, with the account padded to 9 characters with zeros
		/// and cut to 9. Example: Conta "0012345" trims to "12345" and pads to "000012345". In
		/// Teste a fixed ID is returned instead.
		/// </summary>
		private string ObteAccountIdPadrao(ContasApi contaApi)
		{
			// 30306294000145-208-50-009886650
			string cnpj = contaApi.CpfCnpjDaFilial.Trim().RemovaSimbolos();
			string banco = "208".Split('-')[0].Trim().RemovaSimbolos();
			string agencia = contaApi.Agencia.Split('-')[0].TrimStart('0')?.Trim()?.RemovaSimbolos();
			string conta = (contaApi.Conta.TrimStart('0').RemovaSimbolos() ?? "").PadLeft(9, '0').MaxLength(9);
			return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
				? "30306294000145-208-50-009886650"
				: cnpj + "-" + banco + "-" + agencia + "-" + conta;
		}

		/// <summary>
		/// On success, each transaction becomes one ExtratoTransacao. On error, the code either
		/// refreshes the token and repeats the request for the same account, or throws with the
		/// first error's code and message.
		/// </summary>
		private void PreencherDadosDaRespostaConsulta(object retorno, ContasApi contaApi, string dataInicial, string dataFinal, List<ContaBtgId> contasBancariaBtg)
		{
			var resposta = ConverteRetornoEmResposta<RetornoSucessoBancoBtgExtratoV14>(retorno);

			if (resposta is RetornoSucessoBancoBtgExtratoV14 retornoSucesso)
			{
				retornoSucesso.transactions.ForEach(extrato =>
				{
					// dateTime wins over date when present, and the same value goes to both
					// DataContabil and DataLancamento.
					var dataTransacao = extrato.dateTime ?? extrato.date;
					// The CNPJ is the part of accountId before the first '-', matching the
					// composed cnpj-bank-branch-account format.
					var cnpjContaBancaria = retornoSucesso.accountId.Split('-')[0];
					// Documento uses the counterparty taxId, capped at 50 characters, and falls
					// back to transactionId. Historico and Ocorrencia both carry the description.
					ExtratoTransacao transacao = new ExtratoTransacao
					{
						CnpjExtrato = cnpjContaBancaria,
						DataContabil = dataTransacao,
						DataLancamento = dataTransacao,
						Documento = extrato.relatedParty?.taxId?.MaxLength(50) ?? extrato.transactionId,
						ValorLancamento = extrato.amount,
						Banco = ExtratoBancarioOnline.BancoCodigo,
						Historico = extrato.description,
						Agencia = contaApi.Agencia,
						Conta = contaApi.Conta,
						Ocorrencia = extrato.description,
						TipoLancamento = ObterTipoLancamento(extrato.creditDebitIndicator),
						TipoOcorrencia = extrato.creditDebitIndicator,
						Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().RemovaEspacos()
					};

					ExtratoTransacoes.Add(transacao);
				});

				// Runs after each successful account, but the name and date depend only on
				// DataInicial and the API settings, so every account writes the same values.
				PreencherNomeEDataDoArquivo();
			}
			else if (resposta is RetornoErroBancoBtgExtratoV14 retornoErro)
			{
				// Only a 401 (ErroToken) retries; 429, 500 and the other errors throw.
				if (retornoErro.ErroToken && NumeroTentativa <= MaximoTentativa)
				{
					NumeroTentativa++;
					// Setting the expiry to MinValue stops ObterEPreencherTokenSeNecessario from
					// returning early, so a new token is requested.
					ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
					string mensagemRetornoAutenticacao = ObterEPreencherTokenSeNecessario();
					if (!string.IsNullOrEmpty(mensagemRetornoAutenticacao))
						throw new Exception(mensagemRetornoAutenticacao);
					// The token call left WsBaseUri on the token endpoint and the new token only
					// in ExtratoBancarioOnline, so the settings are copied again before the
					// repeat.
					PreencherDadosParaComunicacao();
					ConsultaExtrato(dataInicial, dataFinal, contasBancariaBtg, contaApi);
				}
				else
				{
					// With no errors list the message is just " - ".
					string mensagemErro = retornoErro.erros?.FirstOrDefault()?.codigo + " - " + retornoErro.erros?.FirstOrDefault()?.mensagem;
					throw new Exception(mensagemErro);
				}
			}
		}

		/// <summary>
		/// A non-empty indicator starting with "D" in any case is a debit, and every other
		/// non-empty value, e.g. "CREDIT", is a credit. Null or empty gives NaoInformado.
		/// </summary>
		private int ObterTipoLancamento(string extratoIndicadorTipoLancamento)
		{
			if (string.IsNullOrEmpty(extratoIndicadorTipoLancamento))
				return ((int)ExtratoTipoDebitoCreditoEnum.NaoInformado).To<int>();

			return extratoIndicadorTipoLancamento.ToUpper().StartsWith("D")
				? ((int)ExtratoTipoDebitoCreditoEnum.Debito).To<int>()
				: ((int)ExtratoTipoDebitoCreditoEnum.Credito).To<int>();
		}

		/// <summary>
		/// Fills the {BancoCodigo}, {Layout} and {DataOperacao} placeholders, the last with
		/// DataInicial as yyyyMMdd.
		/// </summary>
		private void PreencherNomeEDataDoArquivo()
		{
			var templateNomeDoArquivo = ExtratoBancarioOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo);
			templateNomeDoArquivo = templateNomeDoArquivo.Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi);
			templateNomeDoArquivo = templateNomeDoArquivo.Replace("{DataOperacao}", ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"));
			ExtratoBancarioOnline.PreencherNomeDoArquivo(templateNomeDoArquivo);
			ExtratoBancarioOnline.PreecherDataDoArquivo(ExtratoBancarioOnline.DataInicial);
		}

		/// <summary>
		/// 200 and 201 bodies, unwrapped if they are JSON strings, are deserialized. Any other
		/// status gives an empty list, so the production lookup falls back to ObteAccountIdPadrao.
		/// </summary>
		private List<ContaBtgId> ConverteRetornoEmRespostaContaBtg(object retorno)
		{
			var response = (IRestResponse)retorno;

			switch ((int)response.StatusCode)
			{
				case 200:
				case 201:
					string responseBase64 = response.Content.StartsWith("\"") ? JsonConvert.DeserializeObject<string>(response.Content) : response.Content;
					var resultJson = JsonConvert.DeserializeObject<List<ContaBtgId>>(responseBase64);
					return resultJson;
				default:
					return new List<ContaBtgId>();
			}
		}

		/// <summary>
		/// Maps a response to T on 200 or 201, to an error flagged ErroToken on 401, and to fixed
		/// errors on 429 and 500. Any other status gives the parsed error body, with its first code
		/// replaced by the HTTP status.
		/// </summary>
		private object ConverteRetornoEmResposta<T>(object retorno)
		{
			var response = (IRestResponse)retorno;

			switch ((int)response.StatusCode)
			{
				case 200:
				case 201:
					string responseBase64 = response.Content.StartsWith("\"") ? JsonConvert.DeserializeObject<string>(response.Content) : response.Content;
					var resultJson = JsonConvert.DeserializeObject<T>(responseBase64);
					// Only successful bodies are recorded in JsonsRetorno.
					ExtratoBancarioOnline.JsonsRetorno.Add(responseBase64);
					return resultJson;

				case 401:
					var erro_401 = ConverteRespostaEmErro<T>(response);

					if (erro_401.erros != null && erro_401.erros.Any())
						erro_401.erros.FirstOrDefault().codigo = ((int)response.StatusCode).ToString();
					// PreencherDadosDaRespostaConsulta checks this flag to decide on a token
					// refresh.
					erro_401.ErroToken = true;
					return erro_401;

				case 429:
					// 429 always gets a fixed message asking for one-day queries, whatever the
					// body says.
					RetornoErroBancoBtgExtratoV14 erro_429 = new RetornoErroBancoBtgExtratoV14
					{
						erros = new List<Erro>
						{
							new Erro
							{
								codigo = ((int)response.StatusCode).To<int>().ToString(),
								mensagem = "A API de Extrato Bancário do Banco BTG não permite consultas simultâneas para vários dias. Por favor, realize a consulta de um dia por vez."
							}
						}
					};
					return erro_429;

				// 500 uses the transport error message when there is one, otherwise the raw body.
				case 500:
					RetornoErroBancoBtgExtratoV14 erro_500 = new RetornoErroBancoBtgExtratoV14
					{
						erros = new List<Erro>
						{
							new Erro
							{
								codigo = ((int)response.StatusCode).To<int>().ToString(),
								mensagem = response.ErrorMessage ?? response.Content
							}
						}
					};
					return erro_500;

			}

			var erro_default = ConverteRespostaEmErro<T>(response);
			if (erro_default.erros != null && erro_default.erros.Any())
				erro_default.erros.FirstOrDefault().codigo = ((int)response.StatusCode).ToString();

			return erro_default;
		}

		/// <summary>
		/// Points the communicator at the statement endpoint with the trailing '/' removed, since
		/// request paths start with '/'. It also copies credentials, environment, token, parameters
		/// and certificate.
		/// </summary>
		private void PreencherDadosParaComunicacao()
		{
			ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriRegistro.TrimEnd('/');
			ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
			ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
			ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
			ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
			ComunicadorWebService.Token = ExtratoBancarioOnline.Token;
			ComunicadorWebService.ParametrosApi = ExtratoBancarioOnline.ParametrosApi;
			ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)ExtratoBancarioOnline.Certificado;
		}

		/// <summary>
		/// The result depends only on the token step; a still-valid token is reused and shown in
		/// the success message.
		/// </summary>
		protected override object TestarComunicacaoComunicacao()
		{
			var mensagemRetornoAutenticacao = ObterEPreencherTokenSeNecessario();

			return string.IsNullOrEmpty(mensagemRetornoAutenticacao)
				? "Teste de comunicação realizado com sucesso! Token Gerado:[" + ExtratoBancarioOnline.Token + "]"
				: mensagemRetornoAutenticacao;
		}

		/// <summary>
		/// Reads the "code" query parameter from the redirect URL stored in ChaveAutenticacao3; it
		/// is null if the parameter is absent.
		/// </summary>
		private string ObterCodeDaUrl(string url)
		{
			var uri = new Uri(url);
			var query = HttpUtility.ParseQueryString(uri.Query);
			return query["code"];
		}

		/// <summary>
		/// Only absolute http or https URLs count, which is how Credenciamento tells a pasted
		/// redirect URL from a stored refresh token.
		/// </summary>
		private bool ehUmaUrlValida(string url)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out var resultado)
				&& (resultado.Scheme == Uri.UriSchemeHttp || resultado.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// Returns null when a token exists and has not expired. Otherwise it requests a token from
		/// WsUriToken, passing ChaveAutenticacao3, which holds the last refresh_token. Any response
		/// that is not a TokenBtgApiV14 is returned as its ToString text, and callers treat that as
		/// an error.
		/// </summary>
		private string ObterEPreencherTokenSeNecessario()
		{
			if (!string.IsNullOrEmpty(ExtratoBancarioOnline.Token) && ExtratoBancarioOnline.ValidadeToken > DateTime.Now)
				return null;

			ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriToken;
			ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
			ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
			ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
			ComunicadorWebService.Token = ExtratoBancarioOnline.Token;

			var resposta = ComunicadorWebService.ObterToken(null);
			var tipoDaResposta = resposta.GetType();
			if (tipoDaResposta != typeof(TokenBtgApiV14))
			{
				return resposta.ToString();
			}

			var tokenBtg = (TokenBtgApiV14)resposta;
			ExtratoBancarioOnline.Token = tokenBtg.access_token;
			// Example: expires_in 3600 makes the token valid for one hour from now.
			ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenBtg.expires_in);
			ExtratoBancarioOnline.ChaveAutenticacao3 = tokenBtg.refresh_token;
			return null;
		}

		/// <summary>
		/// ChaveAutenticacao3 has three states. Empty returns the authorize URL for the user to
		/// open. An http(s) URL is read as the redirect, whose code is exchanged for tokens.
		/// Anything else counts as already credentialed and throws.
		/// </summary>
		protected internal override object Credenciamento()
		{
			if (!string.IsNullOrEmpty(ExtratoBancarioOnline.ChaveAutenticacao3) && !ehUmaUrlValida(ExtratoBancarioOnline.ChaveAutenticacao3))
				throw new Exception("API já credenciada, para credenciar novamente apague o Code e clique em Credenciar");


			if (string.IsNullOrEmpty(ExtratoBancarioOnline.ChaveAutenticacao3))
			{
				// The authorize endpoint is derived from the token URI by replacing "/token" with
				// "/authorize".
				return ExtratoBancarioOnline.WsUriToken.Replace("/token", "/authorize")
					+ "?client_id=" + ExtratoBancarioOnline.ChaveAutenticacao1
					+ "&response_type=code"
					+ "&redirect_uri=https://redirect.example/callback"
					+ "&scope=openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly"
					+ "&prompt=consent";
			}

			ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriToken;
			ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
			ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
			ComunicadorWebService.ChaveAutenticacao3 = ObterCodeDaUrl(ExtratoBancarioOnline.ChaveAutenticacao3);
			ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)ExtratoBancarioOnline.Certificado;
			ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;

			var resposta = ComunicadorWebService.ObterToken(null);
			if (resposta is TokenBtgApiV14 retornoSucesso)
			{
				ExtratoBancarioOnline.ChaveAutenticacao3 = retornoSucesso.refresh_token;
				ExtratoBancarioOnline.Token = retornoSucesso.access_token;
				ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(retornoSucesso.expires_in);
				return retornoSucesso.access_token;
			}
			else
			{
				throw new Exception(resposta.ToString());
			}
		}

		/// <summary>
		/// Results are already accumulated in ExtratoBancarioOnline, so the raw response is
		/// ignored.
		/// </summary>
		protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
		{
			return ExtratoBancarioOnline;
		}

		/// <summary>
		/// If the body, with quotes and backslashes stripped, contains '{', JsonDeserializer parses
		/// the original response as a list. Otherwise one error is built from the status code and
		/// the stripped body, or from ErrorMessage or StatusDescription when the body is empty.
		/// </summary>
		internal static RetornoErroBancoBtgExtratoV14 ConverteRespostaEmErro<T>(IRestResponse restResponse)
		{
			var errorList = new List<RetornoErroBancoBtgExtratoV14>();

			string responseBase64 = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\", "");
			if (!string.IsNullOrEmpty(responseBase64) && responseBase64.Contains("{"))
			{
				errorList = new JsonDeserializer()
					.Deserialize<List<RetornoErroBancoBtgExtratoV14>>(restResponse);
			}
			else
			{
				errorList.Add(
					new RetornoErroBancoBtgExtratoV14()
					{
						erros = new List<Erro>
						{
							new Erro()
							{
								codigo = ((int)restResponse.StatusCode).To<int>().ToString(),
								mensagem = string.IsNullOrEmpty(responseBase64) ? (restResponse.ErrorMessage ?? restResponse.StatusDescription) : responseBase64
							}
						}
					});
			}


			// Null when the deserialized list is empty.
			return errorList.FirstOrDefault();
		}
	}
}
