using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.JustaV1
{
	/// <summary>
	/// Polls unread card payment-link messages, turns approved ones into card collection records
	/// and refused ones into rejected records, marking each handled message as read.
	/// </summary>
	public class ProcessamentoWebHookJustaV1 : BaseIntegracaoWebHook
	{

		private const string IdJusta = "JUSTA_WEBHOOK_ID_PLACEHOLDER";
		/// <summary>
		/// Card expiry is not in the payload, so a fixed placeholder fills the required field.
		/// </summary>
		private const string ValidadeFicticiaCartao = "01/99";

		public ProcessamentoWebHookJustaV1()
		{

			ComunicadorWebService = new IntegracaoWebHookJustaComunicadorV1();
			IntegracaoWebHookApi = new IntegracaoWebHookJustaApiV1();
		}

		protected override object TestarComunicacaoComunicacao()
		{
			throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
		}

		protected internal override object ProcessarNoWebService()
		{
			// Only webhook consultation is supported; any other process type throws before any
			// request is made.
			if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
				throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");

			// Records are matched to titles by transaction id, which is why TxIdPix carries the
			// payment id below.
			IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorTxId;

			// Must run before ConsultarWebHook so the communicator has its base URI.
			PreencherDadosParaComunicacao();

			ConsultarWebHook();

			return DocumentosWebHook;
		}

		private void ConsultarWebHook()
		{
			// Relative path "receive/{id}/messages/nao_lidas" under the registration URI.
			var caminhoMsgNaoLida = "receive/" + IdJusta + "/" + "messages" + "/" + "nao_lidas";
			var retorno = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, caminhoMsgNaoLida);

			RetornoErroWebHook erroWebHook;
			switch (retorno.StatusCode)
			{
				case HttpStatusCode.OK:
					{
						var jsonDeserializer = new JsonDeserializer();
						var webHooks = jsonDeserializer.Deserialize<List<RetornoWebHook>>(retorno);
						var mensagensLidas = new List<string>();
						foreach (var webHook in webHooks)
						{
							// The message body is itself a JSON string and needs a second
							// deserialization.
							var sucesso = JsonConvert.DeserializeObject<RetornoJustaWebHook>(webHook.body, new JsonSerializerSettings
							{
								DateFormatHandling = DateFormatHandling.IsoDateFormat,
								DateTimeZoneHandling = DateTimeZoneHandling.Local
							});


							var documentoWebHook = new DocumentoWebHook
							{
								JsonRetorno = webHook.body
							};

							// Statuses other than APPROVED and REFUSED map to NaoAlterar and fall
							// through both branches, so they are neither recorded nor marked read
							// and will be fetched again.
							if (ObterStatusRetorno(sucesso) == StatusDeBoletoEnum.Rejeitado)
							{
								documentoWebHook.Id = sucesso.id;
								documentoWebHook.StatusRegistro = ObterStatusRetorno(sucesso);
								documentoWebHook.ErrosRegistro.Add("Link de Pagamento com Status: [" + sucesso.status + "] - [" + sucesso.acquirerMessage + "]");

								// Message ids look like "x/y"; the part after the first slash is
								// the id used in the read path. An id without a slash throws here.
								// Messages are marked read only after the whole batch is read.
								mensagensLidas.Add(webHook.id.Split('/')[1]);

								DocumentosWebHook.Add(documentoWebHook);

							}
							else if (ObterStatusRetorno(sucesso) == StatusDeBoletoEnum.BaixaNoCartao)
							{

								// Optional parameter; if absent, the null value goes to To<int>()
								// for IdMetodoPagamentoCartao.
								var idMetodoPagamentoCartao = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == "ID DO METODO DE PAGAMENTO CARTAO")?.Valor;

								// Keeps only the date part: "2024-03-05T10:20:30.123" becomes
								// "2024-03-05 102030123", split on the space, giving "2024-03-05".
								var dataTrasacao = sucesso.dateTransaction.Replace(".", "").Replace("T", " ").Split(' ')[0];
								// Credit and due dates reuse the transaction date because the
								// payload has no separate values.
								var dataCredito = sucesso.dateTransaction.Replace(".", "").Replace("T", " ").Split(' ')[0];
								var dataDeVencimento = sucesso.dateTransaction.Replace(".", "").Replace("T", " ").Split(' ')[0];
								var totalLiquidValue = sucesso.totalLiquidValueCents;
								var totalValue = sucesso.totalValueCents;

								// Net below gross is booked as a discount: gross 10000, net 9700
								// gives discount 300 and interest 0.
								var valorDesconto = totalValue > totalLiquidValue ? totalValue - totalLiquidValue : decimal.Zero;
								// Net above gross is booked as interest; at most one of discount
								// and interest is nonzero.
								var juros = totalValue < totalLiquidValue ? totalLiquidValue - totalValue : decimal.Zero;

								var ocorrenciaCobrancaCartao = new OcorrenciaCobrancaCartao
								{
									NumeroDoCartao = sucesso.cardNumber,
									Comprovante = sucesso.nsu,
									ValidadeCartao = ValidadeFicticiaCartao,
									ValorTotalTransacao = totalValue,
									Parcelas = sucesso.installments.To<int>(),
									IdMetodoPagamentoCartao = idMetodoPagamentoCartao.To<int>()
								};

								// ValorCredito is the net amount, so the credit matches what
								// actually reaches the account.
								var ocorrenciaCobranca = new OcorrenciaCobranca
								{
									OcorrenciaCodigo = "00",
									HistoricoDiario = "Pagamento do Link Aprovado - Codigo de autorização [" + sucesso.authorizationCode + "]",
									ValorCredito = totalLiquidValue,
									DataCredito = dataCredito.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
									DataOcorrencia = dataTrasacao.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
									Banco = IntegracaoWebHook.BancoCodigo,
									Pagamento = sucesso.status == EnumStatusBoletoJustaV1.Aprovado.GetDescription(),
									ValorDesconto = valorDesconto,
									ValorJurosPago = juros,
									TxIdPix = sucesso.id,
									OcorrenciaCobrancaCartao = ocorrenciaCobrancaCartao,
									EhCartao = true,
									DataVencimentoTitulo = dataDeVencimento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy")
								};

								documentoWebHook.Id = sucesso.id;
								documentoWebHook.StatusRegistro = ObterStatusRetorno(sucesso);
								documentoWebHook.Observacoes = sucesso.description + " - " + sucesso.acquirerMessage;
								documentoWebHook.OcorrenciaCobranca = ocorrenciaCobranca;
								// Replaces the error list with the acquirer message even on
								// approval.
								documentoWebHook.ErrosRegistro = new List<string> { sucesso.acquirerMessage };

								mensagensLidas.Add(webHook.id.Split('/')[1]);

								DocumentosWebHook.Add(documentoWebHook);
							}
						}
						foreach (var mensagemId in mensagensLidas)
							MarcarComoLida(mensagemId);
						break;
					}
				default:
					{
						if (string.IsNullOrEmpty(retorno.Content))
						{
							throw new Exception("Erro [" + retorno.ErrorMessage + "] ao consultar WebHook");
						}

						var jsonDeserializer = new JsonDeserializer();
						erroWebHook = jsonDeserializer.Deserialize<RetornoErroWebHook>(retorno);
						erroWebHook.status = retorno.StatusCode.ToString();
						throw new Exception("Erro [" + erroWebHook.status + "] ao consultar WebHook: " + retorno.Content);
					}
			}
		}

		/// <summary>
		/// Marks one message read under the same unread path used for the query.
		/// </summary>
		private void MarcarComoLida(string messageId)
		{
			var caminhoMsgNaoLida = "receive/" + IdJusta + "/" + "messages" + "/" + "nao_lidas" + "/" + messageId;

			ComunicadorWebService.MarcarComoLida(caminhoMsgNaoLida);
		}

		private StatusDeBoletoEnum ObterStatusRetorno(RetornoJustaWebHook sucesso)
		{
			switch (sucesso.status)
			{
				case "APPROVED":
					{
						return StatusDeBoletoEnum.BaixaNoCartao;
					}
				case "REFUSED":
					{
						return StatusDeBoletoEnum.Rejeitado;
					}
				default:
					{
						return StatusDeBoletoEnum.NaoAlterar;
					}
			}
		}

		/// <summary>
		/// Base URI comes from the configured registration URL, which may be the test or production
		/// one.
		/// </summary>
		private void PreencherDadosParaComunicacao()
		{
			ComunicadorWebService.WsBaseUri = IntegracaoWebHook.WsUriRegistro;
		}

		protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
		{
			return IntegracaoWebHook;
		}
		protected internal override object Credenciamento()
		{
			// Credentialing is not offered for this API, so calling it always throws.
			throw new Exception("API não possuir credecimento!");
		}
	}
}
