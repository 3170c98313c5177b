/*
 * Registers, consults, reschedules and writes off bank slips that carry a Pix QR code, and
 * consults Pix charges through a REST API. Each DocumentoCobranca becomes a JSON body, and the
 * HTTP reply is written back onto that same document as status, occurrence and log entries.
 * ProcessarNoWebService picks the flow by ProcessoWebService and makes sure an access token is
 * cached. For each document it then points the shared ComunicadorWebService at the right base
 * address and sends the request. On an unauthorized reply the reply handlers drop the token, fetch
 * a new one and resend once, guarded by _repetindoAposRenovarToken.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC.Retornos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using Method = RestSharp.Method;
#pragma warning disable 1591
/// <summary>
///     Implementação base para Registro Boleto Online Itaú.<br></br>
///     Para saber sobre implementação de API de Boleto Net Empresa acesse<a
///         href="../../api_boletos/cobranca_boleto_cash_v2.0.2.0.html">Registro Boleto Net Empresa API V2</a>
/// </summary>
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiBoletoPixV10
{
	/// <summary>
	/// Serves both sending and previewing, since ObterCorpoParaVisualizacao reuses the same body
	/// builders. State kept between calls lives in RegistroOnlineCobranca (documents, token, token
	/// validity, credentials) and in ComunicadorWebService. Every flow reconfigures the
	/// communicator before each request, so the order of the configuring calls matters.
	/// </summary>
	public class RemessaRegistroBoletoItauBoletoPixV10 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
	{
		// Abrange tanto a geração/registro de cobrança quanto o QrCode PIX
		private const string TipoCobrancaImediata = "cob";
		/// <summary>
		/// True only while a request is being resent after a token renewal. A second unauthorized
		/// reply is then handled as an ordinary error instead of starting another renewal. Each
		/// retry sets it just before the resend and clears it in a finally block.
		/// </summary>
		private bool _repetindoAposRenovarToken;
		/// <summary>
		/// Base address used only by ConsultarPixOuQrCode. It assigns this after
		/// PreencherDadosParaComunicacao has chosen another one, so this address wins for Pix
		/// consultations.
		/// </summary>
		private readonly string urlConsultaPix = "https://pix-pj.api.itau.com/regulatorio-pix/v2";
		/// <summary>
		/// Base address PreencherDadosParaComunicacao picks for ConsultarBoleto. ConsultarCobranca
		/// appends the query string with beneficiary, wallet and nosso número.
		/// </summary>
		private readonly string urlConsultaBoleCode = "https://secure.api.cloud.itau.com.br/boletoscash/v2/boletos";
		/// <summary>
		/// Base address PreencherDadosParaComunicacao falls back to for every process other than
		/// registration and slip consultation. That covers due-date change and write-off, and also
		/// Pix consultation until ConsultarPixOuQrCode replaces it.
		/// </summary>
		private readonly string urlAlteracaoBoleCode = "https://api.gateway.itau.com.br/cash_management/v2/boletos";
		/// <summary>
		/// Only the keys of this table are read. ObterEspecieTitulo returns the trimmed key that
		/// equals TipoDocumento, so the padded descriptions never reach the request body.
		/// </summary>
		private readonly Dictionary<string, string> _listaEspecieTitulo = new Dictionary<string, string>
		                                                                  {
			                                                                  //@formatter:off
			                                                                  {"01", "DM Duplicata Mercantil                                                           "},
			                                                                  {"02", "NP Nota Promissoria                                                              "},
			                                                                  {"03", "NS Nota de Seguro                                                                "},
			                                                                  {"04", "ME Mensalidade Escolar                                                           "},
			                                                                  {"05", "RC Recibo                                                                        "},
			                                                                  {"06", "CT Contrato                                                                      "},
			                                                                  {"07", "Cosseguros                                                                       "},
			                                                                  {"08", "DS Duplicata de Serviço                                                          "},
			                                                                  {"09", "LC Letra de Câmbio                                                               "},
			                                                                  {"13", "Nota de débitos                                                                  "},
			                                                                  {"15", "DD Documento de Dívida                                                           "},
			                                                                  {"16", "EC Encargos condominiais                                                         "},
			                                                                  {"17", "Prestação de Serviços                                                            "},
			                                                                  {"18", "BDP Boleto proposta                                                              "},
			                                                                  {"88", "CBI Cedula de credito Bancario por Indicacao                                     "},
			                                                                  {"89", "CC Contrato de Cambio                                                            "},
			                                                                  {"90", "CCB Cedula de Credito Bancario                                                   "},
			                                                                  {"91", "CD Confissao de Divida apenas para falencia uma declaracao do devedor            "},
			                                                                  {"92", "CH Cheque 93 - CM Contrato de Mutuo                                              "},
			                                                                  {"94", "CPS Conta de Prestacao de Servicos de prof. liberal ou declaracao do profissional"},
			                                                                  {"95", "DMI Duplicata de venda Mercantil por Indicacao                                   "},
			                                                                  {"96", "DSI Duplicata de prestacao de Servicos por Indicacao de comprovante              "},
			                                                                  {"97", "RA Recibo de Aluguel para pessoa juridica (contrato aluguel e recibo)            "},
			                                                                  {"98", "TA Termo de Acordo - Ex. acao trabalhista \t                                   "},
			                                                                  {"99", "Diversos\t                                                                       "}
			                                                                  //@formatter:on
		                                                                  };

		/// <summary>
		/// Wires the communicator that performs HTTP and token calls and the API descriptor object.
		/// Both are set here once and reused for every document in every flow.
		/// </summary>
		public RemessaRegistroBoletoItauBoletoPixV10()
		{
			ComunicadorWebService = new ApiV20BC.RegistroBoletoOnlineItauComunicadorV20Bc();
			RegistroOnlineCobrancaApi =  new RegistroBoletoOnlineItauApiBoletoPixV10();
		} 

		/// <summary>
		/// Returns the body that would be sent, without sending it. Registration uses the
		/// registration builder, while due-date change and write-off share the alteration builder.
		/// Every other process throws the error built by VisualizacaoDeJson.
		/// </summary>
		public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
		{
			switch (ProcessoWebService)
			{
				case EnumTipoProcessoWebService.RegistroBoleto:
					return ObterJsonCorpoApi(documento);
				case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
				case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
					return ObterJsonCorpoApiAlteracao(documento);
				default:
					throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
			}
		}

		/// <summary>
		/// Entry point for every flow, and it returns the same document list it processed, now
		/// carrying statuses and messages. Each case runs the token step once for the whole batch.
		/// If that step fails, every document gets the token message and no request is sent at all.
		/// </summary>
		protected internal override object ProcessarNoWebService()
		{
			switch (ProcessoWebService)
			{
				case EnumTipoProcessoWebService.RegistroBoleto:
					var erroToken = ObterEPreencherTokenSeNecessario();
					if (!string.IsNullOrEmpty(erroToken))
						RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
					else
					{
						foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
						{
							// Order matters here. The body is built and stored first.
							// PreencherDadosParaComunicacao must then run after the token step,
							// because ObterEPreencherTokenSeNecessario leaves the communicator
							// pointed at the token address.
							var objCorpo = ObterJsonCorpoApi(documentoCobranca);
							documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
							PreencherDadosParaComunicacao(documentoCobranca);
							RegistrarBoleto(objCorpo, documentoCobranca);
						}
					}

					return RegistroOnlineCobranca.DocumentosDeCobranca;
				case EnumTipoProcessoWebService.ConsultarBoleto:
				case EnumTipoProcessoWebService.ConsultarPixCobranca:
					// Slip and Pix consultations share this path, and ConsultarBoleto splits them.
					// No body is stored here; the Pix branch stores its own body after the
					// request.
					var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
					if (!string.IsNullOrEmpty(erroTokenConsulta))
						RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsulta));
					else
					{
						foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
						{
							PreencherDadosParaComunicacao(documentoCobranca);
							ConsultarBoleto(documentoCobranca);
						}
					}

					return RegistroOnlineCobranca.DocumentosDeCobranca;
				case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
				case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
					var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
					if (!string.IsNullOrEmpty(erroTokenAlteracao))
						RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
					else
					{
						foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
						{
							// Due-date change and write-off share one loop. The body builder and
							// the PATCH suffix in AlteracaoBoleto both branch on
							// ProcessoWebService.
							var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);
							documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
							PreencherDadosParaComunicacao(documentoCobranca);
							AlteracaoBoleto(objCorpo, documentoCobranca);
						}
					}

					return RegistroOnlineCobranca.DocumentosDeCobranca;
				default:
					// Any process without a case here, including credentialing, stops the whole
					// batch with an exception rather than marking documents.
					throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
			}
		}


		/// <summary>
		/// Sends a PATCH whose path is the client title number plus a suffix chosen by process.
		/// Agency 0123, account 0012345 with digit 6, wallet 109 and nosso número 12345678 give the
		/// path /01230012345610912345678/baixa for a write-off.
		/// </summary>
		private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
		{
			var endPoint = "";
			var metodo = Method.PATCH;
			switch (ProcessoWebService)
			{
				case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
					endPoint = "/baixa";
					break;
				case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
					endPoint = "/data_vencimento";
					break;
			}

			var numeroTituloCliente = "/" + ObterNumeroTituloCliente(documentoCobranca) + endPoint;
			var retorno = ComunicadorWebService.ExecutarRequisicao(metodo, objCorpo, numeroTituloCliente);
			// The raw reply text is stored on the document before it is parsed, so it remains
			// visible even when the parsed result is an error.
			var resposta = ((IRestResponse)retorno)?.Content ?? string.Empty;
			documentoCobranca.JsonRetornoApi = resposta;

			PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
		}

		/// <summary>
		/// Builds the title key as four agency characters, account plus check digit, three wallet
		/// characters and eight nosso número characters. The alteration path is built from this key
		/// and nothing else.
		/// </summary>
		private string ObterNumeroTituloCliente(DocumentoCobranca documentoCobranca)
		{
			// PadLeft followed by Substring keeps exactly three characters: 9 becomes 009, and
			// 1090 is cut to 109.
			var carteira = documentoCobranca.Carteira.PadLeft(3, '0').Substring(0, 3);
			// Only the first eight characters of the RemovaSimbolos form are kept. A null
			// NossoNumero adds nothing to the concatenation.
			var nossoNumero = documentoCobranca.NossoNumero?.RemovaSimbolos().PadLeft(8, '0').Substring(0, 8);
			// Anything after the first hyphen is discarded. 0123-4 gives 0123, and 123 is padded
			// to 0123.
			var agencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(4, '0').Substring(0, 4);
			var conta = ObterContaBancaria(documentoCobranca);
			return agencia + conta + carteira + nossoNumero;
		}

		/// <summary>
		/// Chooses which account number goes into the title key. ContaVinculadaRetorno replaces the
		/// cedent account only for a Vinculado slip during a write-off, and only when it is not
		/// empty.
		/// </summary>
		private string ObterContaBancaria(DocumentoCobranca documentoCobranca)
		{
			var ehBaixaViaPedidoDeBaixa = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Vinculado &&
			                              ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca;
			var ehPossivelConta = !string.IsNullOrEmpty(documentoCobranca.ContaVinculadaRetorno);
			var numeroDaConta = ehBaixaViaPedidoDeBaixa && ehPossivelConta
				                    ? documentoCobranca.ContaVinculadaRetorno
				                    : documentoCobranca.ContaCorrenteCedente.NumeroDaConta;
			// The part before any hyphen is padded or cut to seven characters, and the cedent's
			// check digit field is appended as it is. For example, 12345-6 with digit 6 gives
			// 00123456.
			var conta = numeroDaConta.Split('-')[0].PadLeft(7, '0').Substring(0, 7);
			conta += documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
			return conta;
		}

		/// <summary>
		/// Interprets the PATCH reply. A 204 also counts as success, because
		/// ConverteRetornoEmResposta turns it into an empty success object.
		/// </summary>
		private void PreencherDadosDaRespostaAlteracao(object objCorpo,
		                                               DocumentoCobranca documentoCobranca,
		                                               object retorno)
		{
			var resposta = ConverteRetornoEmResposta(retorno);
			switch (resposta)
			{
				case RetornoSucessoItauApiV20Bc retornoSucesso:

                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // A successful write-off marks the document Cancelado and adds a
                            // timestamped note. ErrosRegistro serves as a message log in this
                            // flow, not only as an error list.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            // A successful due-date change leaves the document Confirmado and logs
                            // a timestamped note, and the sent body is stored again.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            break;
                        default:
                            // Any other process reaching a success reply throws instead of being
                            // recorded.
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }

                    break;

				case RetornoErroItauApiV20Bc itauError:
					// Only the first unauthorized reply triggers a renewal. An unauthorized reply
					// to the resent request, or any other error, goes to the else branch.
					if (itauError.ErroToken && !_repetindoAposRenovarToken)
					{
						// After a 401, the cached token is dropped and the token step runs again.
						// Only when it reports no error is the same body sent again, once, to the
						// same operation.
						RegistroOnlineCobranca.Token = null;
						var erroToken = ObterEPreencherTokenSeNecessario();
						if (string.IsNullOrEmpty(erroToken))
						{
							PreencherDadosParaComunicacao(documentoCobranca);
							_repetindoAposRenovarToken = true;
							try { AlteracaoBoleto(objCorpo, documentoCobranca); }
							finally { _repetindoAposRenovarToken = false; }
						}
                        else
                        {
                            // When renewal itself fails, the token message is logged and the sent
                            // body kept. StatusRegistro is left as it was.
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
					}
                    else
					{
						// Logs the top-level code and message, then one entry for each field error
						// listed in campos, if that list is present.
						documentoCobranca.ErrosRegistro.Add($"{itauError.codigo}-{itauError.mensagem}");
						itauError.campos?.ForEach(c => { documentoCobranca.ErrosRegistro.Add($"{c.campo}-{c.mensagem}"); });
						documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
					}

					break;

				default:
					// A converted reply of neither known type is logged through string
					// interpolation, along with the body that was sent.
					documentoCobranca.ErrosRegistro.Add($"{resposta}");
					documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
					break;
			}
		}

		/// <summary>
		/// Returns the exception instead of throwing it, so callers can use it in a throw statement
		/// inside a switch.
		/// </summary>
		private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
		{
			return new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para " +
			                    $"alteraçao de cobrança nesse banco/Layout");
		}

		/// <summary>
		/// A due-date change sends only the new due date in yyyy-MM-dd form. A write-off sends an
		/// empty JSON object, because the /baixa suffix alone identifies the operation.
		/// </summary>
		private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
		{
			var objCorpo = new JsonObject();
			switch (ProcessoWebService)
			{
				case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:

					objCorpo.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
					break;
				case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:

					break;
				default:
					throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
			}

			return objCorpo;
		}

		/// <summary>
		/// Also called by the Pix reply handler when it retries after a token renewal.
		/// ProcessoWebService is unchanged at that point, so the retry lands back in the Pix
		/// branch.
		/// </summary>
		private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
		{
			if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarPixCobranca)
				ConsultarPixOuQrCode(documentoCobranca);
			else
				ConsultarCobranca(documentoCobranca);
		}

		/// <summary>
		/// Looks the slip up by query string rather than by path, using the same beneficiary id
		/// that registration sends.
		/// </summary>
		private void ConsultarCobranca(DocumentoCobranca documentoCobranca)
		{
			var id_benficiario = ObterIdBeneficiario(documentoCobranca);

			// Uses the first eight characters of NossoNumero as stored, without RemovaSimbolos,
			// unlike ObterNumeroTituloCliente. The wallet is sent without padding.
			var nossoNumero = documentoCobranca.NossoNumero?.Substring(0, 8);
			var idTituloBeneficiario = "?id_beneficiario=" + id_benficiario + "&codigo_carteira=" + documentoCobranca.Carteira
			                           + "&nosso_numero=" + nossoNumero;
			// The GET carries an empty object as body; everything the lookup needs is in the query
			// string.
			var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), idTituloBeneficiario);
			var resposta = ((IRestResponse)retorno)?.Content ?? string.Empty;
			// Carriage returns and line feeds are stripped from the stored reply text; the parsing
			// below works on the response object itself.
			documentoCobranca.JsonRetornoApi = resposta
				.Replace("\n", string.Empty)
				.Replace("\r", string.Empty);

			PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
		}


		/// <summary>
		/// Overrides the base address and identifier chosen by PreencherDadosParaComunicacao, so
		/// this method must run after it.
		/// </summary>
		private void ConsultarPixOuQrCode(DocumentoCobranca documentoCobranca)

		{
			ComunicadorWebService.WsBaseUri = urlConsultaPix;
			ComunicadorWebService.Identificador = ((int)EnumTipoProcessoWebService.ConsultarPixCobranca).ToString();

			var objCorpo = ObterJsonCorpoApiConsultaPix(documentoCobranca);
			// With no QR code stored yet, the charge itself is fetched. Once QrCodePix is filled,
			// the /qrcode sub-resource of the same txid is requested instead.
			var urlTxidOuQrCode = (string.IsNullOrEmpty(documentoCobranca.QrCodePix))
				                      ? "/cob/" + documentoCobranca.TxIdPix
				                      : "/cob/" + documentoCobranca.TxIdPix + "/qrcode";
			var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, objCorpo, urlTxidOuQrCode);
			var resposta = ((IRestResponse)retorno)?.Content ?? string.Empty;
			documentoCobranca.JsonRetornoApi = resposta;
			documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
			PreencherDadosDaRespostaConsultaPix(objCorpo, documentoCobranca, retorno);
		}

		/// <summary>
		/// Maps the first slip found in a consultation reply onto the document. For paid slips it
		/// also fills OcorrenciaCobranca with dates, amounts and identifiers.
		/// </summary>
		private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
		{
			var resposta = ConverteRetornoConsultaEmResposta(retorno);
			switch (resposta)
			{
				case RetornoSucessoConsultaItauApiV20BC retornoSucesso:
					// Only the first data entry and its first individual slip are read. When
					// either is missing, dadosBoleto is null and both the payment block and the
					// confirmation block below are skipped.
					var primeiroDado = retornoSucesso.data?.FirstOrDefault();
					var dadosBoleto = primeiroDado?.dado_boleto?.dados_individuais_boleto?.FirstOrDefault();
					var complementoStatus = primeiroDado?.dado_boleto?.baixa?.motivo_baixa ?? string.Empty;
					var dataDeInclusao = ObterDataDeInclusaoSeNecessario(primeiroDado);
					var dataVcto = dadosBoleto?.data_vencimento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
					// The occurrence date prefers the first payment's inclusion date, then a date
					// from the history, then the due date. A reply with no payments and no
					// matching history entry therefore reports the due date for both occurrence
					// and credit.
					var dataOcorrencia = string.IsNullOrEmpty(dataDeInclusao) ?
						                     ObterDataOcorrencia(primeiroDado) ?? dataVcto :
						                     dataDeInclusao;
					var dataCredito = ObterDataCredito(primeiroDado) ?? dataVcto;
					var ehBaixaPorPix = VerificarBaixaPorPix(complementoStatus);
					// The status text is matched exactly by ObterStatusRetornoBoleto. A Baixada
					// slip whose motivo_baixa equals the Pix phrase maps to Liquidado instead of
					// Cancelado.
					documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(dadosBoleto?.situacao_geral_boleto, ehBaixaPorPix);

                    // Cancelado and NaoAlterar results keep the raw status text in the log, so the
                    // reason is visible without opening the JSON.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado || documentoCobranca.StatusRegistro == StatusDeBoletoEnum.NaoAlterar) {
                        documentoCobranca.ErrosRegistro.Add("Status do boleto: " + dadosBoleto?.situacao_geral_boleto);
                    }

					// Baixado comes only from the EF and Paga status texts. The first block of
					// assignments here runs for every such slip.
					if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado && dadosBoleto != null)
					{
						var pagamentosCobranca = primeiroDado.dado_boleto.pagamentos_cobranca ?? new List<PagamentoCobranca>();

						documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
						documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
						documentoCobranca.OcorrenciaCobranca.Pagamento = true;
						documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito;
						documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrencia;
						documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
						documentoCobranca.OcorrenciaCobranca.ValorPago = dadosBoleto.valor_titulo;
						documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
						documentoCobranca.OcorrenciaCobranca.NossoNumero = dadosBoleto.numero_nosso_numero;
						documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
						documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
						// The credit value is the sum of every returned payment's total; an absent
						// payment list counts as empty, giving zero.
						documentoCobranca.OcorrenciaCobranca.ValorCredito = pagamentosCobranca.Sum(p => p.valor_pago_total_cobranca);
						documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
						documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX";

						// A Pix write-off takes its discount, interest and fine from the slip's
						// configured values through PreencherBaixaPorPix. Any other write-off sums
						// the paid amounts of each payment.
						if (ehBaixaPorPix)
						{
							PreencherBaixaPorPix(primeiroDado, documentoCobranca, pagamentosCobranca, dadosBoleto);
						}
						else
						{
							documentoCobranca.OcorrenciaCobranca.ValorDesconto = pagamentosCobranca.Sum(p => p.valor_pago_desconto_cobranca);
							documentoCobranca.OcorrenciaCobranca.ValorJurosPago = pagamentosCobranca.Sum(p => p.valor_pago_juro_cobranca);
							documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = pagamentosCobranca.Sum(p => p.valor_pago_multa_cobranca);
							documentoCobranca.OcorrenciaCobranca.ValorAbatimento = pagamentosCobranca.Sum(p => p.valor_pago_abatimento_cobranca);
						}
					}

					// A confirmed slip refreshes the digitable line and barcode only when the bank
					// sent a different, non-empty value. A barcode starting with < is ignored.
					if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado && dadosBoleto != null)
					{
						if (documentoCobranca.LinhaDigitavel != dadosBoleto.numero_linha_digitavel && !string.IsNullOrEmpty(dadosBoleto.numero_linha_digitavel)) documentoCobranca.LinhaDigitavel = dadosBoleto.numero_linha_digitavel;
						if (documentoCobranca.CodigoDeBarras != dadosBoleto.codigo_barras && !string.IsNullOrEmpty(dadosBoleto.codigo_barras) && !dadosBoleto.codigo_barras.StartsWith("<")) documentoCobranca.CodigoDeBarras = dadosBoleto.codigo_barras;
						documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
					}

					break;

				// Any error reply rejects the document. JsonRetornoApi is replaced by the response
				// object's ToString, overwriting the cleaned text stored by ConsultarCobranca.
				case RetornoErroItauApiV20Bc itauError:
					var erroStr = $"{itauError.codigo} - {itauError.mensagem}]";
					documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
					documentoCobranca.ErrosRegistro.Add(erroStr);
					documentoCobranca.JsonRetornoApi = retorno.ToString();
					break;
			}
		}

		/// <summary>
		/// Reads the first payment's inclusion date with DateTime.TryParse, which uses the current
		/// culture. It returns an empty string when the value is absent or unparseable, which tells
		/// the caller to fall back.
		/// </summary>
		private string ObterDataDeInclusaoSeNecessario(Datum primeiroDado)
		{
			var data = primeiroDado?.dado_boleto?.pagamentos_cobranca?.FirstOrDefault()?.data_inclusao_pagamento;
			return DateTime.TryParse(data, out var resultado) ? resultado.ToString("dd/MM/yyyy") : string.Empty;
		}

		/// <summary>
		/// Fills discount, credit, interest and fine for a Pix write-off from the slip's own
		/// settings, not from the payment list.
		/// </summary>
		private void PreencherBaixaPorPix(Datum primeiroDado,
		                                  DocumentoCobranca documentoCobranca,
		                                  List<PagamentoCobranca> pagamentosCobranca,
		                                  DadosIndividuaisBoleto dadosBoleto)
		{
			var desconto = primeiroDado.dado_boleto?.desconto;
			var juros = primeiroDado.dado_boleto?.juros;
			var multa = primeiroDado.dado_boleto?.multa;
			// Sums the configured discount values; when the reply has no discount section the
			// result is zero.
			documentoCobranca.OcorrenciaCobranca.ValorDesconto = desconto?.descontos?.Sum(d => d.valor_desconto) ?? decimal.Zero;
			PreencherValorDeCreditoBaixaPorPix(pagamentosCobranca, dadosBoleto, documentoCobranca);
			// For a slip reported as A vencer the method stops before interest and fine, leaving
			// those two fields untouched.
			if (dadosBoleto.status_vencimento == "A vencer") return;
			documentoCobranca.OcorrenciaCobranca.ValorJurosPago = juros?.valor_juros ?? decimal.Zero;
			documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = multa?.valor_multa ?? decimal.Zero;
		}

		/// <summary>
		/// The title value is used as the credit only when the payment list is empty. Otherwise the
		/// sum set by the caller stays.
		/// </summary>
		private void PreencherValorDeCreditoBaixaPorPix(List<PagamentoCobranca> pagamentosCobranca,
		                                                DadosIndividuaisBoleto dadosBoleto,
		                                                DocumentoCobranca documentoCobranca)
		{
			if (pagamentosCobranca.Any()) return;
			documentoCobranca.OcorrenciaCobranca.ValorCredito = dadosBoleto.valor_titulo;
		}

		/// <summary>
		/// Upper-cases text, removes accents and symbols, and turns null into an empty string. This
		/// makes the history phrase searches below ignore case and accents.
		/// </summary>
		private string LimparTexto(string texto)
			=> texto?.ToUpperInvariant().RemoverAcentos().RemovaSimbolos() ?? string.Empty;

		/// <summary>
		/// Picks the occurrence date from the history by priority: an entry containing PAGAMENTO
		/// RECEBIDO AGUARDANDO CONFIRMACAO wins. Otherwise TITULO LIQUIDADO is used, then BAIXAR E
		/// DEVOLVER. The yyyy-MM-dd date is returned as dd/MM/yyyy, or null when nothing matches.
		/// </summary>
		private string ObterDataOcorrencia(Datum primeiroDado)
		{
			if (primeiroDado?.dado_boleto?.historico == null ||
			    !primeiroDado.dado_boleto.historico.Any())
				return null;
			var historico = primeiroDado.dado_boleto.historico
			                            .FirstOrDefault(x => LimparTexto(x.operacao).Contains(
				                                            "PAGAMENTO RECEBIDO AGUARDANDO CONFIRMACAO")) ??
			                primeiroDado.dado_boleto.historico
			                            .FirstOrDefault(x => LimparTexto(x.operacao).Contains("TITULO LIQUIDADO")) ??
			                primeiroDado.dado_boleto.historico
			                            .FirstOrDefault(x => LimparTexto(x.operacao).Contains("BAIXAR E DEVOLVER"));

			return historico?.data?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
		}

		/// <summary>
		/// Picks the credit date from the history. TITULO LIQUIDADO is searched before the broader
		/// LIQUIDADO, so the exact phrase wins when both occur. BAIXAR E DEVOLVER is the last
		/// resort, and null is returned when nothing matches.
		/// </summary>
		private string ObterDataCredito(Datum primeiroDado)
		{
			if (primeiroDado?.dado_boleto?.historico == null ||
			    !primeiroDado.dado_boleto.historico.Any())
				return null;
			var historico = primeiroDado.dado_boleto.historico
			                            .FirstOrDefault(x => LimparTexto(x.operacao).Contains("TITULO LIQUIDADO")) ??
			                primeiroDado.dado_boleto.historico
			                            .FirstOrDefault(x => LimparTexto(x.operacao).Contains("LIQUIDADO")) ??
			                primeiroDado.dado_boleto.historico
			                            .FirstOrDefault(x => LimparTexto(x.operacao).Contains("BAIXAR E DEVOLVER"));
			return historico?.data?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
		}

		/// <summary>
		/// Builds the JSON sent with the Pix consultation GET from calendar, debtor, receiver,
		/// amounts and key. The amount parts reuse the registration builders for discount, interest
		/// and fine.
		/// </summary>
		private object ObterJsonCorpoApiConsultaPix(DocumentoCobranca documentoCobranca)
		{
			var objCorpo = new JsonObject();
			PreencherCalendario(objCorpo, documentoCobranca);
			PreencherDevedor(objCorpo, documentoCobranca);
			PreencherRecebedor(objCorpo, documentoCobranca);
			PreencherValor(objCorpo, documentoCobranca);
			var chavePix = documentoCobranca.ChavePix;
			//1-int CPF| 3 - int CNPJ
			if (documentoCobranca.TipoChavePix == 1 || documentoCobranca.TipoChavePix == 3)
			{
				chavePix = chavePix.RemovaSimbolos();
			}

			objCorpo.Add("chave", chavePix);
			// The payer request text comes from Demonstrativo with HTML tags, line breaks and
			// symbols removed, upper-cased and limited to 140 characters. It is omitted entirely
			// when Demonstrativo is empty.
			if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
			{
				objCorpo.Add("solicitacaoPagador",
				             documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n", " ").Replace("\r", "")
				                              .RemovaSimbolos().RemovaQuebraDeLinha().EmMaiusculo().MaxLength(140));
			}

			return objCorpo;
		}

		/// <summary>
		/// validadeAposVencimento is the same day count that registration uses to compute
		/// data_limite_pagamento.
		/// </summary>
		private void PreencherCalendario(JsonObject objCorpo,
		                                 DocumentoCobranca documentoCobranca)
		{
			var calendario = new JsonObject
			                 {
				                 {"dataDeVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")},
				                 {"validadeAposVencimento", documentoCobranca.DiaLimitePagamento}
			                 };
			objCorpo.Add("calendario", calendario);
		}

		/// <summary>
		/// The key is cpf when TipoDeInscricao is zero and cnpj otherwise. The name is limited to
		/// 200 characters, while the debtor address has no length limit here.
		/// </summary>
		private void PreencherDevedor(JsonObject objCorpo,
		                              DocumentoCobranca documentoCobranca)
		{
			var tipoInscricao = documentoCobranca.Sacado.TipoDeInscricao == 0 ? "cpf" : "cnpj";
			var devedor = new JsonObject
			              {
				              {tipoInscricao, ObterInscricaoPagador(documentoCobranca)},
				              {"nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(200)},
				              {"logradouro", ObterEnderecoSacado(documentoCobranca).EmMaiusculo()},
				              {"cidade", documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo()},
				              {"cep", documentoCobranca.Sacado.Cep.RemovaSimbolos()},
				              {"uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo()}
			              };
			objCorpo.Add("devedor", devedor);
		}

		/// <summary>
		/// Same layout as the debtor, built from the cedent, except that the address is also cut to
		/// 200 characters.
		/// </summary>
		private void PreencherRecebedor(JsonObject objCorpo,
		                                DocumentoCobranca documentoCobranca)
		{
			var tipoInscricao = documentoCobranca.Cedente.TipoDeInscricao == 0 ? "cpf" : "cnpj";
			var recebedor = new JsonObject
			                {
				                {tipoInscricao, ObterInscricaoRecebedor(documentoCobranca)},
				                {"nome", documentoCobranca.Cedente.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(200)},
				                {
					                "logradouro",
					                ObterEnderecoCedente(documentoCobranca).EmMaiusculo().MaxLength(200)
				                },
				                {"cidade", documentoCobranca.Cedente.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo()},
				                {"cep", documentoCobranca.Cedente.Cep.RemovaSimbolos()},
				                {"uf", documentoCobranca.Cedente.Uf.RemovaSimbolos().EmMaiusculo()}
			                };
			objCorpo.Add("recebedor", recebedor);
		}

		/// <summary>
		/// Maps a Pix charge reply onto the document. A concluded charge fills OcorrenciaCobranca
		/// from the first Pix payment entry.
		/// </summary>
		private void PreencherDadosDaRespostaConsultaPix(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
		{
			var resposta = ConverteRetornoPixEmResposta(retorno);
			switch (resposta)
			{
				case RetornoSucessoItauPixV20 retornoSucesso:
					// Both fields are overwritten on every successful reply, even when the reply
					// leaves them empty.
					documentoCobranca.QrCodePix = retornoSucesso.Emv;
					documentoCobranca.LinkUrlPix = retornoSucesso.Pix_link;
					documentoCobranca.StatusRegistro = ObterStatusRetornoPix(retornoSucesso);
					// Date and value come from the first Pix payment only. With no payment entries
					// the dates are null and both paid and credit values are zero.
					if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
					{
						documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
						documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
						documentoCobranca.OcorrenciaCobranca.Pagamento = true;
						documentoCobranca.OcorrenciaCobranca.DataCredito = retornoSucesso.Pix?.FirstOrDefault()?.DataPagamento.ToString("dd/MM/yyyy");
						documentoCobranca.OcorrenciaCobranca.DataOcorrencia = retornoSucesso.Pix?.FirstOrDefault()
						                                                                     ?.DataPagamento.ToString("dd/MM/yyyy");
						documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
						documentoCobranca.OcorrenciaCobranca.ValorPago = retornoSucesso.Pix?.FirstOrDefault()?.Valor ?? 0;
						documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
						documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
						documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
						documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
						documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
						documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
						//V2 - Pix - Valor do pagamento
						documentoCobranca.OcorrenciaCobranca.ValorCredito = retornoSucesso.Pix?.FirstOrDefault()?.Valor ?? 0;
						documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
						documentoCobranca.OcorrenciaCobranca.HistoricoDiario =
							$"Liquidação PIX {documentoCobranca.TxIdPix}";
					}

					break;

				case RetornoErroItauPixV20 itauError:
					// The retry goes through ConsultarBoleto. PreencherDadosParaComunicacao sets
					// the alteration address, and ConsultarPixOuQrCode then replaces it with the
					// Pix address.
					if (itauError.ErroToken && !_repetindoAposRenovarToken)
					{
						RegistroOnlineCobranca.Token = null;
						var erroToken = ObterEPreencherTokenSeNecessario();
						if (string.IsNullOrEmpty(erroToken))
						{
							PreencherDadosParaComunicacao(documentoCobranca);
							_repetindoAposRenovarToken = true;
							try { ConsultarBoleto(documentoCobranca); }
							finally { _repetindoAposRenovarToken = false; }
						}
						else
						{
							documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
							documentoCobranca.ErrosRegistro.Add(erroToken);
							documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
						}
					}
					else if (itauError.Erros.Any())
					{
						// Each listed error adds one code-message entry. Status and sent body are
						// set on every iteration with the same values.
						itauError.Erros.ForEach(erro =>
						{
							var erroStr = $"{erro.Codigo} - {erro.Mensagem}";
							documentoCobranca.ErrosRegistro.Add(erroStr);
							documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
							documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
						});
					}
					else
					{
						// Without a list, the single code, message and parametro are logged.
						// codigo is always the HTTP status number set by
						// ConverteRetornoPixEmResposta.
						var erroStr = $"{itauError.codigo} - {itauError.mensagem}[{itauError.parametro}]";
						documentoCobranca.ErrosRegistro.Add(erroStr);
						documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
						documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
					}
					break;
			}
		}

		/// <summary>
		/// Matches the status text exactly and case-sensitively. Any other value, including null,
		/// maps to NaoAlterar, which leaves the document's status unchanged in meaning.
		/// </summary>
		private StatusDeBoletoEnum ObterStatusRetornoPix(RetornoSucessoItauPixV20 sucesso)
			=> sucesso.Status switch
			   {
				   // 1. Itau status = ATIVA 
				   // 2. Banco Central status = ATIVA Boleto em aberto, aguardando pagamento
				   "ATIVA" => StatusDeBoletoEnum.Confirmado,
				   // 1. Itau status = EM_PROCESSAMENTO
				   // 2. Banco Central status = ATIVA
				   "EM_PROCESSAMENTO" => StatusDeBoletoEnum.Confirmado,
				   // 1. Itau status = "CONCLUIDA"
				   // 2. Banco Central status = CONCLUIDA = Cobrança efetuada e crédito realizado na conta do recebedor
				   "CONCLUIDA" => StatusDeBoletoEnum.Baixado,
				   // 1. Itau status = "REMOVIDA_PELO_USUARIO_RECEBEDOR"
				   // 2. Banco Central status = REMOVIDA_PELO_USUARIO_RECEBEDOR - Cobrança removida pelo Recebedor
				   "REMOVIDA_PELO_USUARIO_RECEBEDOR" => StatusDeBoletoEnum.Cancelado,
				   // 1. Itau status = "REMOVIDA_PELO_PSP"
				   // 2. Banco Central status = REMOVIDA_PELO_PSP - Cobrança expirada ou removida pela instituição participante
				   "REMOVIDA_PELO_PSP" => StatusDeBoletoEnum.Cancelado,
				   // 1. Itau status = "DEVOLVIDO"
				   // 2. Banco Central status = não disponível / ws não retorna
				   "DEVOLVIDO" => StatusDeBoletoEnum.Cancelado,
				   // 1. Itau status = "NAO_REALIZADO"
				   // 2. Banco Central status = não disponível / ws não retorna
				   "NAO_REALIZADO" => StatusDeBoletoEnum.Cancelado,
				   _ => StatusDeBoletoEnum.NaoAlterar
			   };

		/// <summary>
		/// Each part is cleaned before joining, so the comma and hyphen separators are not passed
		/// through RemovaSimbolos. Trim removes only outer spaces, so a missing complement leaves a
		/// trailing hyphen.
		/// </summary>
		private string ObterEnderecoCedente(DocumentoCobranca documento)
		{
			return
				($"{documento.Cedente.TipoDeEndereco.RemoverAcentos().RemovaSimbolos()} {documento.Cedente.Endereco.RemoverAcentos().RemovaSimbolos()}, " +
				 $"{documento.Cedente.NumeroDoEndereco.RemoverAcentos().RemovaSimbolos()} - {documento.Cedente.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos()}")
					.Trim();
		}

		private static string ObterInscricaoRecebedor(DocumentoCobranca documentoCobranca)
		{
			return documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos();
		}

		/// <summary>
		/// The original amount uses FormatarValorConsulta. Discount, interest and fine are added
		/// with the registration builders, so the fine section is always present and interest only
		/// when positive.
		/// </summary>
		private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
		{
			var original = FormatarValorConsulta(documentoCobranca.ValorDocumento);
			var valor = new JsonObject
			            {
				            {"original", original}
			            };
			PreencherDescontos(valor, documentoCobranca);
			PreencherInstrucaoJuros(valor, documentoCobranca);
			PreencherInstrucaoMulta(valor, documentoCobranca);
			PreencherAbatimentoConsulta(valor, documentoCobranca);
			objCorpo.Add("valor", valor);
		}

		/// <summary>
		/// Sent only for a positive abatement, as valorPerc formatted with a decimal point and with
		/// modalidade fixed at 1.
		/// </summary>
		private void PreencherAbatimentoConsulta(JsonObject objValor, DocumentoCobranca documentoCobranca)
		{
			if (documentoCobranca.ValorAbatimento <= 0) return;
			var valorAbatimento = FormatarValorConsulta(documentoCobranca.ValorAbatimento);
			var abatimento = new JsonObject
			                 {
				                 {"valorPerc", valorAbatimento}
				                 //Só usar modalidade 1 -
				                 //W9 abatimento em valor (abatimentoOriginal) se estiver preenchido sem adicionar modalidade
				                 ,
				                 {"modalidade", 1}
			                 };
			objValor.Add("abatimento", abatimento);
		}

		private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
		{
			return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
		}


		/// <summary>
		/// Same construction as the cedent address, applied to the payer, with no length limit.
		/// </summary>
		private string ObterEnderecoSacado(DocumentoCobranca documento)
		{
			return
				($"{documento.Sacado.TipoDeEndereco.RemoverAcentos().RemovaSimbolos()} {documento.Sacado.Endereco.RemoverAcentos().RemovaSimbolos()}, " +
				 $"{documento.Sacado.NumeroDoEndereco.RemoverAcentos().RemovaSimbolos()} - {documento.Sacado.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos()}")
					.Trim();
		}

		/// <summary>
		/// Translates the slip status text into the local status; EF and Paga share one result
		/// through the case fall-through.
		/// </summary>
		private StatusDeBoletoEnum ObterStatusRetornoBoleto(string status, bool ehBaixaPorPix = false)
		{
			switch (status)
			{
				//Não e possível fazer as operações: Baixa, Instruções, Alteração, Protesto ou Negativação
				case "NE": // Não emitido / Aguardando registro
					return StatusDeBoletoEnum.Cancelado;
				case "Em Aberto": // Aguardando pagamento
					return StatusDeBoletoEnum.Confirmado;
				case "EF":
				// Dependendo do contexto, este código indica que:
				// a) A baixa foi efetivada e o boleto foi encerrado ou
				// b) O boleto foi liquidado via pix por valor parcial
				// Por enquanto, adota-se a seguinte convenção: 
				// a) Cobrança "Tradicional": EF técnico, logo o boleto está "Baixado" porque foi encerrado no Banco e pronto para desalocar o NN que ele ocupava
				// b) Cobrança "Híbrida": EV técnico, logo o boleto está "Liquidado" porque foi paga via pix pelo sacado. O processo local dará baixa em seguida.
				case "Paga": // Liquidada
					return StatusDeBoletoEnum.Baixado;
				case "Baixada":
					// Baixada means a Pix settlement only when VerificarBaixaPorPix matched
					// motivo_baixa; otherwise the slip is treated as cancelled.
					return ehBaixaPorPix ? StatusDeBoletoEnum.Liquidado : StatusDeBoletoEnum.Cancelado;
				default:
					// Unknown texts, null among them, return NaoAlterar.
					return StatusDeBoletoEnum.NaoAlterar; // Códigos: [MA, CE, RE, EX],
			}
		}

		/// <summary>
		/// Ordinal, case-sensitive comparison with a fixed phrase; a null or empty argument gives
		/// false.
		/// </summary>
		public bool VerificarBaixaPorPix(string complementoStatus)
		{
			return "Baixa por ter sido liquidado".Equals(complementoStatus);
		}

		/// <summary>
		/// Succeeds when a valid token is already cached or can be obtained. No document request is
		/// made.
		/// </summary>
		protected override object TestarComunicacaoComunicacao()
		{
			var erroToken = ObterEPreencherTokenSeNecessario();
			return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso!" : erroToken;
		}

		/// <summary>
		/// POSTs the registration body to /boletos-pix relative to WsUriRegistro.
		/// PreencherDadosParaComunicacao must have set that base address beforehand.
		/// </summary>
		private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
		{
			var endPoint = "/boletos-pix";
			var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, endPoint);
			var resposta = ((IRestResponse)retorno)?.Content ?? string.Empty;
			documentoCobranca.JsonRetornoApi = resposta;

			PreencherDadosDaResposta(objCorpo, documentoCobranca, retorno);
		}

		/// <summary>
		/// 200 and 204 are both deserialized as a consultation success. 401 is flagged as a token
		/// error, and every other code becomes an error object through ConverterErroConsulta.
		/// </summary>
		private object ConverteRetornoConsultaEmResposta(object retorno)
		{
			var response = (IRestResponse)retorno;
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
				case HttpStatusCode.NoContent:
					var dadosDeSucesso =
						new JsonDeserializer().Deserialize<RetornoSucessoConsultaItauApiV20BC>(response);
					return dadosDeSucesso;
				case HttpStatusCode.Unauthorized:
					var erroToken = ConverterErroConsulta(response);
					erroToken.ErroToken = true;
					return erroToken;
				default:
					var dadosDeFalha = ConverterErroConsulta(response);
					return dadosDeFalha;
			}
		}

		/// <summary>
		/// 200 and 201 are Pix successes. Every other code becomes an error object, deserialized
		/// from the body when there is one, or else carrying the response's ErrorMessage. 401
		/// additionally sets ErroToken.
		/// </summary>
		private object ConverteRetornoPixEmResposta(object retorno)
		{
			var response = (IRestResponse)retorno;
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
				case HttpStatusCode.Created:
					var dadosDeSucesso = new JsonDeserializer().Deserialize<RetornoSucessoItauPixV20>(response);
					return dadosDeSucesso;
				case HttpStatusCode.BadRequest:
				case HttpStatusCode.Forbidden:
					var dadosDeFalha = new RetornoErroItauPixV20();
					if (!string.IsNullOrEmpty(response.Content))
					{
	                    dadosDeFalha = new JsonDeserializer().Deserialize<RetornoErroItauPixV20>(response);
	                }
					else
	                {
		                dadosDeFalha.mensagem = response.ErrorMessage;
	                }
					// Foi criado as propriedades "codigo", "mensagem", "parametro" para compatibilização com o processo comum da base
					dadosDeFalha.codigo = ((int)response.StatusCode).ToString();
					return dadosDeFalha;
				case HttpStatusCode.Unauthorized:
					var dadosDeFalhaToken = new RetornoErroItauPixV20();
					if (!string.IsNullOrEmpty(response.Content))
					{
	                    dadosDeFalhaToken = new JsonDeserializer().Deserialize<RetornoErroItauPixV20>(response);
	                }
					else
	                {
		                dadosDeFalhaToken.mensagem = response.ErrorMessage;
	                }
					dadosDeFalhaToken.ErroToken = true;
					// Foi criado as propriedades "codigo", "mensagem", "parametro" para compatibilização com o processo comum da base
					dadosDeFalhaToken.codigo = ((int)response.StatusCode).ToString();
					return dadosDeFalhaToken;
				default:
					var dadosDeFalha2 = new RetornoErroItauPixV20();
					if (!string.IsNullOrEmpty(response.Content))
					{
	                    dadosDeFalha2 = new JsonDeserializer().Deserialize<RetornoErroItauPixV20>(response);
	                }
					else
	                {
		                dadosDeFalha2.mensagem = response.ErrorMessage;
	                }
					// Foi criado as propriedades "codigo", "mensagem", "parametro" para compatibilização com o processo comum da base
					dadosDeFalha2.codigo = ((int)response.StatusCode).ToString();
					return dadosDeFalha2;
			}
		}

		/// <summary>
		/// 200 and 201 are deserialized, and 204 yields an empty success object. 401 becomes a
		/// token error, and everything else goes through ConverterErroRegistro.
		/// </summary>
		private object ConverteRetornoEmResposta(object retorno)
		{
			var response = (IRestResponse)retorno;
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
				case HttpStatusCode.Created:
					var dadosDeSucesso = new JsonDeserializer().Deserialize<RetornoSucessoItauApiV20Bc>(response);
					return dadosDeSucesso;
				case HttpStatusCode.NoContent:
					var sucessoSemRegistros = new RetornoSucessoItauApiV20Bc();
					return sucessoSemRegistros;
				case HttpStatusCode.Unauthorized:
					var erroToken = ConverterErroRegistro(response);
					erroToken.ErroToken = true;
					return erroToken;
				default:
					var dadosDeFalha = ConverterErroRegistro(response);
					return dadosDeFalha;
			}
		}

		/// <summary>
		/// Applies a registration reply. Any success confirms the document, and values the bank
		/// returned replace local ones only when present and different.
		/// </summary>
		private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
		{
			var resposta = ConverteRetornoEmResposta(retorno);
			switch (resposta)
			{
				case RetornoSucessoItauApiV20Bc retornoSucesso:
					var dadosSucesso = retornoSucesso.data;
					var nossoNumeroRetornoRegistro = string.Empty;

					// The nosso número is taken from the reply only when the bank emits the slip
					// or generates the number. Otherwise the local number stays.
					if (documentoCobranca.BancoEmiteBoleto || documentoCobranca.BancoGeraNossoNumero)
					{
						nossoNumeroRetornoRegistro = ObterNossoNumeroRegistro(dadosSucesso);
					}

					var dadosQrCode = dadosSucesso?.dados_qrcode;
					var linhaDigitavel = ObterLinhaDigitavelRegistro(dadosSucesso);
					if (!string.IsNullOrEmpty(linhaDigitavel))
					{
						// The digitable line is updated only when the reply carries a non-empty
						// one.
						documentoCobranca.LinhaDigitavel = documentoCobranca.LinhaDigitavel != linhaDigitavel
							                                   ? linhaDigitavel
							                                   : documentoCobranca.LinhaDigitavel;
					}

					documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;

					if (!string.IsNullOrEmpty(nossoNumeroRetornoRegistro) &&
					    nossoNumeroRetornoRegistro != documentoCobranca.NossoNumero)
					{
						documentoCobranca.NossoNumero = nossoNumeroRetornoRegistro;
					}

					// Txid, QR code text and location are stored only when the reply has a QR code
					// section. They are what the Pix consultation later uses to build its path.
					if (dadosQrCode != null)
					{
						documentoCobranca.TxIdPix = dadosQrCode.txid;
						documentoCobranca.QrCodePix = dadosQrCode.emv;
						documentoCobranca.LinkUrlPix = dadosQrCode.location;
					}

					break;

				case RetornoErroItauApiV20Bc itauError:
					// After a renewal the document is reconfigured and registered again with the
					// same body. If renewal fails, only the token message is logged and the status
					// is left as it was.
					if (itauError.ErroToken && !_repetindoAposRenovarToken)
					{
						RegistroOnlineCobranca.Token = null;
						var erroToken = ObterEPreencherTokenSeNecessario();
						if (string.IsNullOrEmpty(erroToken))
						{
							PreencherDadosParaComunicacao(documentoCobranca);
							_repetindoAposRenovarToken = true;
							try { RegistrarBoleto(objCorpo, documentoCobranca); }
							finally { _repetindoAposRenovarToken = false; }
						}
						else
						{
							documentoCobranca.ErrosRegistro.Add(erroToken);
						}

						break;
					}

					// A rejection logs the top-level code and message followed by one entry for
					// each field error in campos.
					documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
					documentoCobranca.ErrosRegistro.Add($"{itauError.codigo}-{itauError.mensagem}");
					itauError.campos?.ForEach(c => { documentoCobranca.ErrosRegistro.Add($"{c.campo}-{c.mensagem}"); });

					break;

				default:
					documentoCobranca.ErrosRegistro.Add($"{resposta}");
					break;
			}
		}

		private string ObterLinhaDigitavelRegistro(RetornoSucessoItauApiV20Bc dadosSucesso)
		{
			var individual = ObterDadoIndividualBoleto(dadosSucesso);
			return individual?.numero_linha_digitavel;
		}

		/// <summary>
		/// Returns the first individual slip of the reply, or null when any level is missing.
		/// </summary>
		private RetornoSucessoDadoIndividualBoletoItauApiV20Bc ObterDadoIndividualBoleto(RetornoSucessoItauApiV20Bc dadosSucesso)
			=> dadosSucesso?.dado_boleto?.dados_individuais_boleto?.FirstOrDefault();

		/// <summary>
		/// Appends a check digit to the returned number, taken from dac_titulo or else from the
		/// barcode. With no individual slip the result is empty, and the caller keeps the existing
		/// NossoNumero.
		/// </summary>
		private string ObterNossoNumeroRegistro(RetornoSucessoItauApiV20Bc dadosSucesso)
		{
			var individual = ObterDadoIndividualBoleto(dadosSucesso);
			var nossoNumero = individual?.numero_nosso_numero;
			var digitoDoTitulo = string.IsNullOrEmpty(individual?.dac_titulo)
				                     ? ObterDacDoCodigoDeBarras(individual?.codigo_barras)
				                     : individual.dac_titulo;
			return nossoNumero + digitoDoTitulo;
		}

		/// <summary>
		/// Only a 44-character barcode is read, at zero-based position 30. Any other length, or
		/// null, gives an empty digit.
		/// </summary>
		private static string ObterDacDoCodigoDeBarras(string codigoDeBarras)
		{
			return codigoDeBarras?.Length == 44 ? codigoDeBarras.Substring(30, 1) : string.Empty;
		}

		/// <summary>
		/// Chooses the base address by process and copies the token, credentials, certificate and
		/// environment from RegistroOnlineCobranca. The identifier is the numeric value of
		/// ProcessoWebService.
		/// </summary>
		private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
		{
			ComunicadorWebService.WsBaseUri = (ProcessoWebService == EnumTipoProcessoWebService.RegistroBoleto
				                                   ? RegistroOnlineCobranca.WsUriRegistro
				                                   : ProcessoWebService == EnumTipoProcessoWebService.ConsultarBoleto
					                                   ? urlConsultaBoleCode
					                                   : urlAlteracaoBoleCode);
			ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
			ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
			ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
			ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
			ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
			ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
			ComunicadorWebService.Identificador = ((int)ProcessoWebService).ToString();
		}

		/// <summary>
		/// Returns null when a non-empty cached token has not yet expired, without any request.
		/// Otherwise it requests a new one, leaving the communicator pointed at the token address.
		/// </summary>
		private string ObterEPreencherTokenSeNecessario()
		{
			if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
				return null;

			ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
			ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
			ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
			ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
			ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
			ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

			// Any returned object that is not a TokenItauApi is treated as an error, and its
			// ToString becomes the message passed back to the caller.
			object tokenObjeto = ComunicadorWebService.ObterToken(null);
			Type tipoRetornado = tokenObjeto.GetType();
			if (tipoRetornado != typeof(TokenItauApi))
			{
				return tokenObjeto.ToString();
			}
			else
			{
				TokenItauApi token = (TokenItauApi)tokenObjeto;
				// The stored header value is type and token joined by a space. For example,
				// expires_in 300 sets the validity to five minutes after now.
				RegistroOnlineCobranca.Token = $"{token.token_type} {token.access_token}";
				RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
				return null;
			}
		}


		/// <summary>
		///     Seleciona qual objeto será preenchido para ser serializado no Corpo
		/// </summary>
		/// <returns></returns>
		private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
		{
			// The Teste environment sends simulacao and every other environment sends efetivacao.
			var objCorpo = new JsonObject();
			var tipoAmbiente = RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
				                   ? "simulacao"
				                   : "efetivacao";
			objCorpo.Add("etapa_processo_boleto", tipoAmbiente);
			PreencherBeneficiario(documentoCobranca, objCorpo);
			PreencherDadosBoleto(documentoCobranca, objCorpo);

			PreencherDadosQrCode(documentoCobranca, objCorpo);

			return objCorpo;
		}

		/// <summary>
		/// The Pix key is sent exactly as stored, unlike the consultation body, which strips
		/// symbols from CPF and CNPJ keys. The charge type is the fixed cob value.
		/// </summary>
		private void PreencherDadosQrCode(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
		{
			var dadosQrCode = new JsonObject();
			dadosQrCode.Add("chave", ObterChavePix(documentoCobranca));
			dadosQrCode.Add("tipo_cobranca", TipoCobrancaImediata);
			objCorpo.Add("dados_qrcode", dadosQrCode);
		}

		private object ObterChavePix(DocumentoCobranca documentoCobranca)
		{
			return documentoCobranca.ChavePix;
		}

		/// <summary>
		/// Instrument, slip type and due-type code are fixed values. Wallet, amount, species and
		/// issue date come from the document, and the helper calls each add their own section.
		/// </summary>
		private void PreencherDadosBoleto(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
		{
			var dadoIndividualBoleto = new JsonObject();
			var tipoBoleto = "a vista";
			dadoIndividualBoleto.Add("descricao_instrumento_cobranca", "boleto_pix");
			dadoIndividualBoleto.Add("tipo_boleto", tipoBoleto);
			dadoIndividualBoleto.Add("codigo_carteira", documentoCobranca.Carteira.PadLeft(3, '0'));
			dadoIndividualBoleto.Add("codigo_tipo_vencimento", "3");
			dadoIndividualBoleto.Add("valor_total_titulo", FormatarValor(documentoCobranca.ValorDocumento, 17));
			dadoIndividualBoleto.Add("codigo_especie", ObterEspecieTitulo(documentoCobranca));
			dadoIndividualBoleto.Add("data_emissao", documentoCobranca.DataDocumento.ToString("yyyy-MM-dd"));
			PreencherProtesto(documentoCobranca, dadoIndividualBoleto);
			PreencherNegativacao(documentoCobranca, dadoIndividualBoleto);
			PreencherDadosPagador(documentoCobranca, dadoIndividualBoleto);
			PreencherDadosSacadorAvalista(documentoCobranca, dadoIndividualBoleto);
			PreencherDadoIndividualBoleto(documentoCobranca, dadoIndividualBoleto);
			PreencherInstrucaoJuros(dadoIndividualBoleto, documentoCobranca);
			PreencherInstrucaoMulta(dadoIndividualBoleto, documentoCobranca);
			PreencherDescontos(dadoIndividualBoleto, documentoCobranca);
			PreencherMensagens(dadoIndividualBoleto, documentoCobranca);
			PreencherRecebimentoDivergente(dadoIndividualBoleto);
			PreencherAbatimento(documentoCobranca, dadoIndividualBoleto);
			objCorpo.Add("dado_boleto", dadoIndividualBoleto);
		}

		/// <summary>
		/// The N format writes the current culture's separators, and RemovaSimbolos is then
		/// applied. The result is left-padded with zeros to tamanhoCampo, and a longer value is not
		/// cut.
		/// </summary>
		private string FormatarValor(decimal valor, int tamanhoCampo, int casasDecimais = 2)
		{
			var formatador = $"N{casasDecimais}";
			return valor.ToString(formatador).RemovaSimbolos().PadLeft(tamanhoCampo, '0');
		}

		/// <summary>
		/// The value is formatted with the invariant culture, so 1234.5 gives "1234.50" under any
		/// server culture.
		/// </summary>
		private static string FormatarValorConsulta(decimal valorPerc, int decimais = 2)
			=> valorPerc.ToString($"F{decimais}", CultureInfo.InvariantCulture) /*Pix pede valor com ponto decimal em vez de vírgula*/;

		/// <summary>
		/// Only messages aimed at both slip and remittance are sent. HTML tags and accents are
		/// removed, and the list is omitted when none qualify.
		/// </summary>
		private void PreencherMensagens(JsonObject objDadoIndividualBoleto, DocumentoCobranca documentoCobranca)
		{
			var listaMensagensBoleto = documentoCobranca.Mensagens.Where(m => m.DestinoEnum == DestinoMensagenEnum.BoletoERemessa).ToList();
			if (!listaMensagensBoleto.Any()) return;
			var objListaMensagem = new JsonArray();
			listaMensagensBoleto.ForEach(m =>
			                             {
				                             var mensagem = m.Descricao.RemoverTagHtml().RemoverAcentos();
				                             var objMensagem = new JsonObject
				                                               {
					                                               {"mensagem", mensagem}
				                                               };
				                             objListaMensagem.Add(objMensagem);
			                             });
			objDadoIndividualBoleto.Add("lista_mensagem_cobranca", objListaMensagem);
		}

		/// <summary>
		/// Builds the single entry of dados_individuais_boleto: nosso número, due date, value,
		/// control number, seu número and the optional payment limit.
		/// </summary>
		private void PreencherDadoIndividualBoleto(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
		{
			var listaDadoIndividualBoleto = new JsonArray();
			var objDadoIndividualBoleto = new JsonObject();

			var nossoNumeroSemDig = "";
			// The local nosso número is sent without its final character, and only when neither
			// the bank emits the slip nor generates the number. If the cleaned form is 123456789,
			// then 12345678 is sent; otherwise an empty string is sent.
			if (!documentoCobranca.BancoEmiteBoleto && !documentoCobranca.BancoGeraNossoNumero)
			{
				nossoNumeroSemDig = documentoCobranca.NossoNumero?.RemovaSimbolos()
				                                     .Substring(0, documentoCobranca.NossoNumero.RemovaSimbolos().Length - 1);
			}

			objDadoIndividualBoleto.Add("numero_nosso_numero", nossoNumeroSemDig);
			objDadoIndividualBoleto.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
			objDadoIndividualBoleto.Add("valor_titulo", FormatarValor(documentoCobranca.ValorDocumento, 17));
			objDadoIndividualBoleto.Add("texto_uso_beneficiario", documentoCobranca.NumeroControle);
			// Leading zeros are stripped and spaces and underscores become p before padding back
			// to ten characters. For example, 00A B_1 becomes ApBp1 and is sent as 00000ApBp1.
			objDadoIndividualBoleto.Add("texto_seu_numero",
			                            documentoCobranca.NumeroDocumento.Trim()
			                                             .TrimStart('0')
			                                             .Replace(" ", "p")
			                                             .Replace("_", "p").PadLeft(10, '0')
			                                             .MaxLength(10));
			// The limit date is sent only for a positive day count, as the due date plus that many
			// days; for example, due day D with 5 gives D+5.
			if (documentoCobranca.DiaLimitePagamento > 0)
			{
				objDadoIndividualBoleto.Add("data_limite_pagamento",
				                            documentoCobranca.DataVencimento
				                                             .AddDays(documentoCobranca.DiaLimitePagamento)
				                                             .ToString("yyyy-MM-dd"));
			}

			listaDadoIndividualBoleto.Add(objDadoIndividualBoleto);
			objDadoBoleto.Add("dados_individuais_boleto", listaDadoIndividualBoleto);
		}

		/// <summary>
		/// Always sent, even when zero, as a 17-character zero-padded value.
		/// </summary>
		private void PreencherAbatimento(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
		{
			objDadoBoleto.Add("valor_abatimento", FormatarValor(documentoCobranca.ValorAbatimento, 17));
		}

		/// <summary>
		/// Always adds the same fixed authorization code for divergent payments, with nothing taken
		/// from the document.
		/// </summary>
		private static void PreencherRecebimentoDivergente(JsonObject objCorpo)
		{
			var objDadoBoleto = new JsonObject
			                    {
				                    {"codigo_tipo_autorizacao", "03"}
			                    };
			objCorpo.Add("recebimento_divergente", objDadoBoleto);
		}

		/// <summary>
		/// Uses discount messages aimed at remittance, alone or together with the slip. The type
		/// code comes from the first such message, padded to two digits, and each message adds one
		/// dated value. With none, no desconto section is added.
		/// </summary>
		private void PreencherDescontos(JsonObject objDadoBoleto, DocumentoCobranca documentoCobranca)
		{
			var codigoInstrucoes = new List<DestinoMensagenEnum> {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
			var lstMensagemDeDescontos = documentoCobranca.Mensagens.Where(x => codigoInstrucoes.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
			var listaDesconto = new JsonArray();
			if (!lstMensagemDeDescontos.Any()) return;
			var instrucao = lstMensagemDeDescontos.FirstOrDefault();
			var descontoObj = new JsonObject
			                  {
				                  {"codigo_tipo_desconto", instrucao?.CodigoInstrucao.PadLeft(2, '0')},
			                  };
			foreach (var mensagemAtual in lstMensagemDeDescontos)
			{
				var objDesconto = new JsonObject
				                  {
					                  {"data_desconto", mensagemAtual.Data.ToString("yyyy-MM-dd")},
					                  {"valor_desconto", FormatarValor(mensagemAtual.Valor, 17)}
				                  };
				listaDesconto.Add(objDesconto);
			}

			descontoObj.Add("descontos", listaDesconto);
			objDadoBoleto.Add("desconto", descontoObj);
		}

		/// <summary>
		/// Uses the first fine message. A ValorFixo type sends a 17-character value, and any other
		/// type sends a 12-character percentage with five decimals.
		/// </summary>
		private void PreencherInstrucaoMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
		{
			var instrucaoMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
			var jsonMulta = new JsonObject();
			var tipoDeMulta = instrucaoMulta?.CodigoInstrucao.To<int>();
			var aplicarRealPercentual = tipoDeMulta == TipoMultaEnum.ValorFixo.To<int>();
			var valorAAplicarMulta = instrucaoMulta == null
				                         ? "0"
				                         : aplicarRealPercentual
					                         ? FormatarValor(instrucaoMulta.Valor, 17)
					                         : FormatarValor(instrucaoMulta.Percentual, 12, 5);
			// With no fine message, or a value that To<int> reads as not above zero, only the
			// fixed type code 03 is sent.
			if (instrucaoMulta == null || valorAAplicarMulta.To<int>() <= decimal.Zero)
			{
				jsonMulta.Add("codigo_tipo_multa", "03");
				objCorpo.Add("multa", jsonMulta);
				return;
			}

			var mensagemAtual = instrucaoMulta;
			var campoEnviado = aplicarRealPercentual ? "valor_multa" : "percentual_multa";
			var diasPosVencimento = 1;
			// When AplicarMultaAposDiaDoVencimento is zero or less, the fine starts one day after
			// the message's date. Otherwise it starts on that date itself.
			var dataMulta = documentoCobranca.AplicarMultaAposDiaDoVencimento <= decimal.Zero
				                ? mensagemAtual.Data.AddDays(diasPosVencimento)
				                : mensagemAtual.Data;
			// The type code is the message's instruction code written with two digits, so 2
			// becomes 02.
			jsonMulta.Add("codigo_tipo_multa", tipoDeMulta?.ToString("00"));
			jsonMulta.Add("data_multa", dataMulta.ToString("yyyy-MM-dd"));/*Mínimo de 1 dia do vencimento*/
			jsonMulta.Add(campoEnviado, valorAAplicarMulta);
			objCorpo.Add("multa", jsonMulta);
		}

		/// <summary>
		/// Uses the first interest message. ValorPorDia sends a value with code 93 and any other
		/// type a five-decimal percentage with code 90. A missing or non-positive value omits the
		/// section entirely.
		/// </summary>
		private void PreencherInstrucaoJuros(JsonObject objDadoBoleto, DocumentoCobranca documentoCobranca)
		{
			var instrucaoJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
			var jsonJuros = new JsonObject();
			var tipoDeJuros = instrucaoJuros?.CodigoInstrucao.To<int>();
			var aplicarValorReal = tipoDeJuros == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>();
			var valorAAplicarJuros = instrucaoJuros == null ? decimal.Zero.ToString(CultureInfo.InvariantCulture) :
				                         aplicarValorReal ? FormatarValor(instrucaoJuros.Valor, 17) :
				                         FormatarValor(instrucaoJuros.Percentual, 12, 5);
			if (instrucaoJuros == null || valorAAplicarJuros.To<int>() <= decimal.Zero)
			{
				return;
			}

			var codigoTipoJuros = aplicarValorReal ? "93" : "90";
			var mensagemAtual = instrucaoJuros;
			var campoEnviado = aplicarValorReal ? "valor_juros" : "percentual_juros";
			var diasPosVenciamento = 1;
			// Same date rule as the fine: day D plus one when AplicarJurosAposDiaDoVencimento is
			// zero or less.
			var dataJuros = documentoCobranca.AplicarJurosAposDiaDoVencimento <= decimal.Zero
				                ? mensagemAtual.Data.AddDays(diasPosVenciamento)
				                : mensagemAtual.Data;

			jsonJuros.Add("codigo_tipo_juros", codigoTipoJuros);
			jsonJuros.Add(campoEnviado, valorAAplicarJuros);
			jsonJuros.Add("data_juros", dataJuros.ToString("yyyy-MM-dd"));
			objDadoBoleto.Add("juros", jsonJuros);
		}

		/// <summary>
		/// Added only when a protest message exists; its DiasAplicar gives the number of days.
		/// </summary>
		private static void PreencherProtesto(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
		{
			var jurosObj = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto);
			var protestoObj = new JsonObject();
			if (jurosObj == null) return;
			protestoObj.Add("protesto", true);
			protestoObj.Add("quantidade_dias_protesto", jurosObj.DiasAplicar);
			objDadoBoleto.Add("protesto", protestoObj);
		}

		/// <summary>
		/// Added only when ProtestoNegativacao is Negativar, with a fixed code and the document's
		/// DiasProtesto as the day count.
		/// </summary>
		private static void PreencherNegativacao(DocumentoCobranca documentoCobranca,
		                                         JsonObject objDadoBoleto)
		{
			var negativacaoObj = new JsonObject();

			if (documentoCobranca.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar) return;
			var codigoNegativar = 2;
			negativacaoObj.Add("negativacao", codigoNegativar);
			negativacaoObj.Add("quantidade_dias_negativacao", documentoCobranca.DiasProtesto);
			objDadoBoleto.Add("negativacao", negativacaoObj);
		}

		/// <summary>
		/// The beneficiary is identified only by the agency, account and digit string from
		/// ObterIdBeneficiario.
		/// </summary>
		private static void PreencherBeneficiario(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
		{
			var beneficiarioJson = new JsonObject
			                       {
				                       {"id_beneficiario", ObterIdBeneficiario(documentoCobranca)}
			                       };
			objCorpo.Add("beneficiario", beneficiarioJson);
		}

		/// <summary>
		/// The person type is F when TipoDeInscricao is zero and J otherwise, and the document
		/// number is zero-padded to 11 or 14 digits to match. Name and address parts are cut to
		/// fixed lengths.
		/// </summary>
		private void PreencherDadosPagador(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
		{
			var pagadorJson = new JsonObject();
			var nomePessoaJson = new JsonObject
			                     {
				                     {"nome_pessoa", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50)}
			                     };

			JsonObject tipoPessoaJson = new JsonObject
			                            {
				                            {"codigo_tipo_pessoa", documentoCobranca.Sacado.TipoDeInscricao == 0 ? "F" : "J"},
				                            {
					                            documentoCobranca.Sacado.TipoDeInscricao == 0
						                            ? "numero_cadastro_pessoa_fisica"
						                            : "numero_cadastro_nacional_pessoa_juridica",
					                            documentoCobranca.Sacado.TipoDeInscricao == 0
						                            ? documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
						                            : documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
				                            }
			                            };

			nomePessoaJson.Add("tipo_pessoa", tipoPessoaJson);

			// The trade name repeats the payer name and is sent only for a CNPJ inscription.
			if (documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj)
			{
				nomePessoaJson.Add("nome_fantasia",
				                   documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50));
			}

			pagadorJson.Add("pessoa", nomePessoaJson);

			var pagadorJsonEndereco = new JsonObject
			                          {
				                          //Tipo especifico nunca é necessario informar "setor block"
				                          {
					                          "nome_logradouro",
					                          ObterEnderecoPagador(documentoCobranca)
						                          .MaxLength(45).RemovaSimbolos().RemoverAcentos()
				                          },
				                          {
					                          "nome_bairro",
					                          documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos()
					                                           .MaxLength(15).RemovaSimbolos().RemoverAcentos()
				                          },
				                          {
					                          "nome_cidade",
					                          documentoCobranca.Sacado?.Cidade?.EmMaiusculo().RemovaSimbolos().MaxLength(20)
					                                           .RemovaSimbolos().RemoverAcentos()
				                          },
				                          {
					                          "sigla_UF",
					                          documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().MaxLength(2)
					                                           .RemoverAcentos()
				                          }
			                          };
			//Nº da unidade ignorado pois no banco foi dito para concatenar o numero na rua
			pagadorJsonEndereco.Add("numero_CEP", documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0').MaxLength(8));
			pagadorJson.Add("endereco", pagadorJsonEndereco);
			objDadoBoleto.Add("pagador", pagadorJson);
		}

		/// <summary>
		/// Joins type, street, number and complement with fixed separators, keeping the separators
		/// when parts are null. RemovaSimbolos then runs on the whole joined string, separators
		/// included.
		/// </summary>
		private static string ObterEnderecoPagador(DocumentoCobranca documento)
		{
			var endereco = new[]
			               {
				               documento.Sacado.TipoDeEndereco?.RemoverAcentos(), " ", documento.Sacado?.Endereco?.RemoverAcentos(), ", ",
				               documento.Sacado.NumeroDoEndereco?.RemoverAcentos(),
				               " - ", documento.Sacado.ComplementoDoEndereco?.RemoverAcentos()
			               };
			var resultado = string.Concat(endereco).Trim();
			resultado = resultado.TrimStart().EmMaiusculo().RemovaSimbolos();
			return resultado;
		}

		/// <summary>
		/// The whole section is skipped when the guarantor has no name. The person type is added
		/// only when a CPF or CNPJ exists, and the address only when a street exists.
		/// </summary>
		private static void PreencherDadosSacadorAvalista(DocumentoCobranca documentoCobranca,
		                                                  JsonObject objDadoBoleto)
		{
			var objDadoBoletoSacadorAvalista = new JsonObject();
			if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista.Nome))
				return;
			var objDadoBoletoSacadorAvalistaPessoa = new JsonObject
			                                         {
				                                         {
					                                         "nome_pessoa",
					                                         documentoCobranca.SacadorAvalista?.Nome?.EmMaiusculo().RemovaSimbolos()
					                                                          .MaxLength(50)
				                                         }
			                                         };

			if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.CnpjCpf))
			{
				var objTipoPessoa = new JsonObject
				                    {
					                    {"codigo_tipo_pessoa", documentoCobranca.SacadorAvalista.TipoDeInscricao == 0 ? "F" : "J"},
					                    {
						                    documentoCobranca.SacadorAvalista.TipoDeInscricao == 0
							                    ? "numero_cadastro_pessoa_fisica"
							                    : "numero_cadastro_nacional_pessoa_juridica",
						                    documentoCobranca.SacadorAvalista.TipoDeInscricao == 0
							                    ? documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
							                    : documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
					                    }
				                    };
				objDadoBoletoSacadorAvalistaPessoa.Add("tipo_pessoa", objTipoPessoa);
			}

			objDadoBoletoSacadorAvalista.Add("pessoa", objDadoBoletoSacadorAvalistaPessoa);

			var objDadoBoletoSacadorEndereco = new JsonObject();
			if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Endereco))
			{
				objDadoBoletoSacadorEndereco.Add("nome_logradouro",
				                                 documentoCobranca.SacadorAvalista?.Endereco?.EmMaiusculo().RemovaSimbolos()
				                                                  .MaxLength(40)
				                                                  .RemovaSimbolos());
				objDadoBoletoSacadorEndereco.Add("nome_bairro",
				                                 documentoCobranca.SacadorAvalista?.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos()
				                                                  .MaxLength(15).RemovaSimbolos());
				objDadoBoletoSacadorEndereco.Add("nome_cidade",
				                                 documentoCobranca.SacadorAvalista?.Cidade?.EmMaiusculo().RemovaSimbolos().MaxLength(20)
				                                                  .RemovaSimbolos());
				objDadoBoletoSacadorEndereco.Add("sigla_UF",
				                                 documentoCobranca.SacadorAvalista?.Uf?.EmMaiusculo().RemovaSimbolos().MaxLength(2));
				objDadoBoletoSacadorAvalista.Add("endereco", objDadoBoletoSacadorEndereco);
			}

			objDadoBoleto.Add("sacador_avalista", objDadoBoletoSacadorAvalista);
		}

		/// <summary>
		/// Prefers the explicit check digit field. When it is blank, the text after the hyphen in
		/// the account number is used, so 12345-6 gives 6; without a hyphen the blank value is
		/// returned.
		/// </summary>
		private static string ObterDigitoVerificadorContaBeneficiario(DocumentoCobranca documentoCobranca)
		{
			var digitoPorExtenso = documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta ?? "";
			if (!string.IsNullOrEmpty(digitoPorExtenso.Trim())) return digitoPorExtenso;

			var numeroEPossivelDigito = documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.Split('-');
			var tamanhoNumeroComDigito = numeroEPossivelDigito?.Length;
//Se tiver mais de um numero é porque tem dois num e 1 dig, logo pega só o dígito
			if (tamanhoNumeroComDigito > 1)
				digitoPorExtenso = numeroEPossivelDigito?[1];
			return digitoPorExtenso;
		}

		/// <summary>
		/// Agency before any hyphen padded to four, account before any hyphen padded to seven, then
		/// the digit. For example, 0123-4, 12345-6 and an empty digit field give 012300123456.
		/// </summary>
		private static string ObterIdBeneficiario(DocumentoCobranca documentoCobranca)
		{
			var agencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia?.Split('-')[0].PadLeft(4, '0');
			var conta = documentoCobranca.ContaCorrenteCedente.NumeroDaConta
			                            ?.Split('-')[0].PadLeft(7, '0') ?? "0".PadLeft(7, '0');
			var terceiraParte = ObterDigitoVerificadorContaBeneficiario(documentoCobranca);
			var idBeneficiario = agencia + conta + terceiraParte;
			return idBeneficiario;
		}

		/// <summary>
		/// FirstOrDefault on the dictionary yields a pair with a null key when nothing matches, so
		/// an unknown or null TipoDocumento falls back to 99.
		/// </summary>
		private string ObterEspecieTitulo(DocumentoCobranca documentoCobranca)
		{
			var tipoDocumento = _listaEspecieTitulo.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento)
			                                       .Key?.Trim() ?? "99"; /*Outros*/
			return tipoDocumento;
		}

		/// <summary>
		/// The registration object is returned unchanged, because the reply handlers have already
		/// written their results onto its documents.
		/// </summary>
		protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
		{
			return RegistroOnlineCobranca;
		}

#pragma warning disable 1591
		/// <summary>
		/// This API has no credentialing step, so calling it always throws.
		/// </summary>
		protected internal override object Credenciamento()
#pragma warning restore 1591
		{
			throw new Exception("API não possuir credecimento!");
		}

		/// <summary>
		/// A body whose deserialized mensagem is filled is returned as it is. Otherwise codigo
		/// becomes the HTTP status number and mensagem the response's ErrorMessage, falling back to
		/// StatusDescription only when there is no body.
		/// </summary>
		internal static RetornoErroItauApiV20Bc ConverterErroConsulta(IRestResponse restResponse)
		{
			var retornoErro = new RetornoErroItauApiV20Bc();
			if (!string.IsNullOrEmpty(restResponse.Content))
			{
				retornoErro = new JsonDeserializer().Deserialize<RetornoErroItauApiV20Bc>(restResponse);
				if (!string.IsNullOrEmpty(retornoErro.mensagem))
					return retornoErro;
				retornoErro.codigo = restResponse.StatusCode.To<int>().ToString();
				retornoErro.mensagem = restResponse.ErrorMessage;
			}
			else
			{
				retornoErro.codigo = restResponse.StatusCode.To<int>().ToString();
				retornoErro.mensagem = restResponse.ErrorMessage ?? restResponse.StatusDescription;
			}


			return retornoErro;
		}

		/// <summary>
		/// Same conversion as ConverterErroConsulta, used for registration and alteration replies;
		/// both produce RetornoErroItauApiV20Bc objects that the reply handlers read identically.
		/// </summary>
		internal static RetornoErroItauApiV20Bc ConverterErroRegistro(IRestResponse restResponse)
		{
			var retornoErro = new RetornoErroItauApiV20Bc();
			if (!string.IsNullOrEmpty(restResponse.Content))
			{
				retornoErro = new JsonDeserializer().Deserialize<RetornoErroItauApiV20Bc>(restResponse);
				if (!string.IsNullOrEmpty(retornoErro.mensagem))
					return retornoErro;
				retornoErro.codigo = restResponse.StatusCode.To<int>().ToString();
				retornoErro.mensagem = restResponse.ErrorMessage;
			}
			else
			{
				retornoErro.codigo = restResponse.StatusCode.To<int>().ToString();
				retornoErro.mensagem = restResponse.ErrorMessage ?? restResponse.StatusDescription;
			}


			return retornoErro;
		}
	}
}
#pragma warning restore 1591
