using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau
{
	/// <summary>
	/// Polls unread instant transfer messages and creates one settled collection record per
	/// transfer entry.
	/// </summary>
	public class ProcessamentoWebHookPixItauV1 : BaseIntegracaoWebHook
	{

		/// <summary>
		/// Compared against the upper-cased parameter name, so its case in configuration does not
		/// matter.
		/// </summary>
		private const string ParametroIdWebHook = "ID DO WEBHOOK";

		public ProcessamentoWebHookPixItauV1()
		{
			ComunicadorWebService = new IntegracaoWebHookPixItauComunicadorV1();
			IntegracaoWebHookApi = new IntegracaoWebHookPixItauApiV1();
		}

		protected override object TestarComunicacaoComunicacao()
		{
			throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
		}

		protected internal override object ProcessarNoWebService()
		{
			if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
				throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");

			IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorTxId;

			PreencherDadosParaComunicacao();

			ConsultarWebHook();

			return DocumentosWebHook;
		}

		private void ConsultarWebHook()
		{
			// The relay id is required; a missing or empty value stops processing before any
			// request is sent.
			var idWebHook = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";

			if (string.IsNullOrEmpty(idWebHook))
				throw new Exception("O parametro [ID DO WEBHOOK] é obrigatório no paramentro Api " + IntegracaoWebHookApi.CodigoApi + "-" +
									IntegracaoWebHookApi.DescricaoApi);

			var caminhoMsgNaoLida = "receive/"+idWebHook + "/" + "messages" + "/" + "nao_lidas";
			var retorno = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, caminhoMsgNaoLida);

			List<RetornoErroWebHook> erroWebHooks;
			switch (retorno.StatusCode)
			{
				case System.Net.HttpStatusCode.OK:
					{
						var jsonDeserializer = new JsonDeserializer();
						var webHooks = jsonDeserializer.Deserialize<List<RetornoWebHook>>(retorno);
						var mensagensLidas = new List<string>();
						foreach (var webHook in webHooks)
						{
							var retornoItauWebHookPix = JsonConvert.DeserializeObject<RetornoItauWebHookPix>(webHook.body, new JsonSerializerSettings
							{
								DateFormatHandling = DateFormatHandling.IsoDateFormat,
								DateTimeZoneHandling = DateTimeZoneHandling.Local
							});

							// One message can carry several transfers, and each one becomes its
							// own document.
							foreach (var pix in retornoItauWebHookPix.pix)
							{
								var documentoWebHook = new DocumentoWebHook();

								documentoWebHook.JsonRetorno = webHook.body;

								// Occurrence and credit dates both come from the transfer time.
								var dataIdaBanco = pix.horario;
								var dataCredito = pix.horario;

								var valorPago = pix.valor;
								var valorDesconto = decimal.Zero;
								var valorJuros = default(decimal);
								var valorMulta = default(decimal);

								// Amounts stay zero unless the payload breaks the value into its
								// components.
								PreencherJurosMultaDescontoSeNecessario(pix, ref valorDesconto, valorPago, ref valorJuros, ref valorMulta);

								var ocorrenciaCobranca = new OcorrenciaCobranca
								{
									OcorrenciaCodigo = "00",
									HistoricoDiario = "CR Boleto API PIX [" + pix.txid + "] Aprovado",
									ValorCredito = valorPago,
									DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
									DataOcorrencia = dataIdaBanco.ConverteDataParaString("dd/MM/yyyy"),
									Banco = IntegracaoWebHook.BancoCodigo,
									Pagamento = true,
									ValorDesconto = valorDesconto,
									ValorJurosPago = valorJuros,
									ValorMultaPaga = valorMulta,

								};

								documentoWebHook.Id = pix.txid;
								documentoWebHook.RecorrenciaId = pix.txid;
								documentoWebHook.StatusRegistro = StatusDeBoletoEnum.Baixado;
								documentoWebHook.Observacoes = ocorrenciaCobranca.HistoricoDiario;
								documentoWebHook.OcorrenciaCobranca = ocorrenciaCobranca;

								// Marks the message read once for each transfer entry, so a
								// message with N entries gets N PUTs, only after the whole batch
								// is read.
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
						erroWebHooks = jsonDeserializer.Deserialize<List<RetornoErroWebHook>>(retorno);
						// Throws if the error list is empty.
						erroWebHooks.FirstOrDefault().status = retorno.StatusCode.ToString();
						throw new Exception("Erro [" + retorno.StatusCode + "] ao consultar WebHook: " + retorno.Content);
					}
			}
		}

		/// <summary>
		/// Discount is original minus paid when the original is larger: original 100.00, paid 95.00
		/// gives 5.00. Interest and fine are taken as sent, or zero when absent.
		/// </summary>
		private static void PreencherJurosMultaDescontoSeNecessario(Pix retornoItauWebHookPix, ref decimal valorDesconto,
			decimal valorPago, ref decimal valorJuros, ref decimal valorMulta)
		{
			if (retornoItauWebHookPix.componentesValor == null) return;

			// Assumes original is present whenever componentesValor is.
			var valorOriginal = retornoItauWebHookPix.componentesValor.original.valor;

			valorDesconto = valorOriginal > valorPago ? valorOriginal - valorPago : decimal.Zero;
			valorJuros = retornoItauWebHookPix.componentesValor.juros?.valor ?? decimal.Zero;
			valorMulta = retornoItauWebHookPix.componentesValor.multa?.valor ?? decimal.Zero;
		}

		private void MarcarComoLida(string messageId)
		{
			// The id is looked up again on every mark, with the same requirement as the query.
			var idWebHook = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";

			if (string.IsNullOrEmpty(idWebHook))
				throw new Exception("O parametro [ID DO WEBHOOK] é obrigatório no paramentro Api");

			var caminhoMsgNaoLida = "receive/" + idWebHook + "/" + "messages" + "/" + "nao_lidas" + "/" + messageId;

			ComunicadorWebService.MarcarComoLida(caminhoMsgNaoLida);
		}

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
			throw new Exception("API não possuir credecimento!");
		}
	}
}
