/*
 * Applies the result of an online or webhook query to a single charge, and builds the JSON that
 * the bank API would receive for a charge so it can be viewed. ProcessarRetornoConsultaWebHook
 * switches on the status in the DocumentoWebHook and checks it against the charge's current
 * status. It then updates the charge, persists it through Atualizar or AtualizarStatusBoleto,
 * writes history with GerarHistoricoBoleto and reports through an optional log callback.
 * VisualizarJson reloads the charge, validates its contract, and picks a web service process from
 * the status and modality. It then resolves the bank account, builds the document and configures
 * the shared _registroOnlineCobranca before asking it for the JSON.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
	public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
	{
		/// <summary>
		/// boletoOuPixOuLink is only a label placed in history and log messages. logDeErroServico
		/// may be null; every call goes through ?.Invoke, passing either null or the caught
		/// exception as its second argument.
		/// </summary>
		private void ProcessarRetornoConsultaWebHook(IServicoDeRetornoDeCobranca servicoDeRetorno, DocumentoWebHook documentoWebHook, BoletoDeCobranca boleto, String boletoOuPixOuLink,
			IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, Action<String, object> logDeErroServico = null)
		{
			List<BoletoExcecao> boletosExcecao = new List<BoletoExcecao>();

			// Statuses not listed below fall out of the switch into the error block at the end. So
			// does a Confirmado return for a charge that is not NaoInformado, Confirmado or
			// Baixado.
			switch (documentoWebHook.StatusRegistro)
			{
				case StatusDeBoletoEnum.Confirmado:
					{
						#region Registrado
						// A charge with no status yet takes every registration field from the
						// webhook, even empty ones. This is the only branch that sets TxIdPix,
						// which comes from the document Id.
						if (boleto.StatusEnum == StatusDeBoletoEnum.NaoInformado)
						{
							boleto.StatusEnum = documentoWebHook.StatusRegistro;
							boleto.Observacoes = documentoWebHook.Observacoes;
							boleto.TxIdPix = documentoWebHook.Id;
							boleto.LinkUrlPix = documentoWebHook.LinkUrl;

							if (!String.IsNullOrEmpty(documentoWebHook.JsonRetorno)) boleto.JsonRetornoApi = documentoWebHook.JsonRetorno;

							GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, boletoOuPixOuLink + " Consulta Online pela API", null);
							AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
							return;
						}

						// An already confirmed charge only takes values that differ and are not
						// empty, so a sparse webhook response cannot blank fields already stored.
						if (boleto.StatusEnum == StatusDeBoletoEnum.Confirmado)
						{
							bool atualizar = false;

							if (boleto.StatusEnum != documentoWebHook.StatusRegistro && !String.IsNullOrEmpty(documentoWebHook.StatusRegistro.ToString()))
							{
								boleto.StatusEnum = documentoWebHook.StatusRegistro;
								atualizar = true;
							}

							if (boleto.Observacoes != documentoWebHook.Observacoes && !String.IsNullOrEmpty(documentoWebHook.Observacoes))
							{
								boleto.Observacoes = documentoWebHook.Observacoes;
								atualizar = true;
							}

							if (boleto.LinkUrlPix != documentoWebHook.LinkUrl && !String.IsNullOrEmpty(documentoWebHook.LinkUrl))
							{
								boleto.LinkUrlPix = documentoWebHook.LinkUrl;
								atualizar = true;
							}

							if (!String.IsNullOrEmpty(documentoWebHook.JsonRetorno)) boleto.JsonRetornoApi = documentoWebHook.JsonRetorno;

							// A new JsonRetorno alone does not set atualizar, so it does not by
							// itself cause Atualizar to be called.
							if (atualizar)
							{
								Atualizar(new List<BoletoDeCobranca> { boleto });
							}

							logDeErroServico?.Invoke(boletoOuPixOuLink + " consultado pelo WebHook, status de retorno: [" + boleto.StatusEnum.GetDescription() + "]", null);

							GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, boletoOuPixOuLink + " Consulta Online pelo WebHook", null);
							return;
						}

						// Besides NaoInformado and Confirmado, only a Baixado charge can be
						// confirmed again here. Any other current status breaks out to the error
						// block, which builds its message from ErrosRegistro.
						if (boleto.StatusEnum != StatusDeBoletoEnum.Baixado) break;

						boleto.StatusEnum = documentoWebHook.StatusRegistro;

						if (!String.IsNullOrEmpty(documentoWebHook.JsonRetorno)) boleto.JsonRetornoApi = documentoWebHook.JsonRetorno;

						GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, boletoOuPixOuLink + " Consulta Online pelo WebHook", null);
						AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
						#endregion
						return;
					}
				case StatusDeBoletoEnum.Liquidado:
					{
						#region Liquidado
						// These statuses count as already settled or closed. The same six-item
						// list guards the card settlement and cancellation cases, so a charge in
						// any of them is rejected and recorded as an exception entry instead.
						if (new List<StatusDeBoletoEnum>
						{
							StatusDeBoletoEnum.Liquidado,
							StatusDeBoletoEnum.LiquidadoPagamentoEmCheque,
							StatusDeBoletoEnum.LiquidadoApenasNoSistema,
							StatusDeBoletoEnum.BaixaEmCartorio,
							StatusDeBoletoEnum.Cancelado,
							StatusDeBoletoEnum.BaixaNoCartao
						}.Contains(boleto.StatusEnum))
						{
							// MaxLength(400) is applied to this message; the card-number message
							// below is built without it.
							var erroLiquidacao = ("Erro: [" + boletoOuPixOuLink + " com status " + boleto.StatusEnum.GetDescription() + " não pode ser Liquidado] na consulta online do " + boletoOuPixOuLink).MaxLength(400);
							logDeErroServico?.Invoke(erroLiquidacao, null);
							boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, null, erroLiquidacao));
							GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, erroLiquidacao, null);
						}
						else
						{
							List<BoletoDeCobranca> boletos = new List<BoletoDeCobranca>
							{
								boleto
							};

							// Keeps the status from before the webhook so the catch block can put
							// it back if settlement fails.
							var statusBoleto = boleto.StatusEnum;
							try
							{
								boleto.StatusEnum = documentoWebHook.StatusRegistro;
								boleto.Observacoes = documentoWebHook.Observacoes;

								if (boleto.LinkUrlPix != documentoWebHook.LinkUrl && !String.IsNullOrEmpty(documentoWebHook.LinkUrl)) boleto.LinkUrlPix = documentoWebHook.LinkUrl;
								if (boleto.LinhaDigitavel != documentoWebHook.LinhaDigitavel && !String.IsNullOrEmpty(documentoWebHook.LinhaDigitavel))
								{
									boleto.LinhaDigitavel = documentoWebHook.LinhaDigitavel;
								}

								// Overwrites the occurrence's identifiers with the charge's own
								// modality, NossoNumero, control number and DocumentoId (as text)
								// before it is passed to ProcessarBaixaBoleto.
								documentoWebHook.OcorrenciaCobranca.ModalidadeId = boleto.ModalidadeId;
								documentoWebHook.OcorrenciaCobranca.NossoNumero = boleto.NossoNumero;
								documentoWebHook.OcorrenciaCobranca.NumeroControle = boleto.NumeroDeControle;
								documentoWebHook.OcorrenciaCobranca.NumeroDocumento = boleto.DocumentoId.ToString();

								if (!String.IsNullOrEmpty(documentoWebHook.JsonRetorno)) boleto.JsonRetornoApi = documentoWebHook.JsonRetorno;

								// The same boletos list goes to ProcessarBaixaBoleto and later to
								// Atualizar. Settlement runs first, then history, the status
								// update and persistence, so a throw inside settlement skips all
								// three.
								servicoDeRetorno.ProcessarBaixaBoleto(contaCorrente, boletos, documentoWebHook.OcorrenciaCobranca, contrato, null);

								GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, boletoOuPixOuLink + " liquidado pela consulta ao WebHook", null);

								logDeErroServico?.Invoke(boletoOuPixOuLink + " liquidado pela consulta ao WebHook", null);

								AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
								Atualizar(boletos);
							}
							catch (Exception ex)
							{
								// On failure the charge gets back its earlier status and records
								// the exception text in ErroProcessamentoOnLine, then it is
								// persisted. Observacoes, the link, the digitable line and the
								// JSON set earlier in the try block are not restored.
								boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, ex, null));
								logDeErroServico?.Invoke("Erro [" + ex.Message + "] ao processar a liquidação do " + boletoOuPixOuLink + " pela consulta do WebHook", ex);
								GerarHistoricoBoleto(boletos, false, "Erro [" + ex.Message + "] ao processar a liquidação do " + boletoOuPixOuLink + " pela consulta do WebHook", null);

								boletos.ForEach(b =>
								{
									b.StatusEnum = statusBoleto;
									b.ErroProcessamentoOnLine = ex.Message;
								});
								Atualizar(boletos);
							}
						}
						#endregion
						return;
					}
				// Card settlement follows the Liquidado path but does not copy LinhaDigitavel or
				// fill the occurrence identifiers. It also requires a card number in the
				// occurrence before settling.
				case StatusDeBoletoEnum.BaixaNoCartao:
					{
						#region LiquidadoPagamentoEmCartao
						if (new List<StatusDeBoletoEnum>
						{
							StatusDeBoletoEnum.Liquidado,
							StatusDeBoletoEnum.LiquidadoPagamentoEmCheque,
							StatusDeBoletoEnum.LiquidadoApenasNoSistema,
							StatusDeBoletoEnum.BaixaEmCartorio,
							StatusDeBoletoEnum.Cancelado,
							StatusDeBoletoEnum.BaixaNoCartao
						}.Contains(boleto.StatusEnum))
						{
							var erroLiquidacao = ("Erro: [" + boletoOuPixOuLink + " com status " + boleto.StatusEnum.GetDescription() + " não pode ser Liquidado] na consulta online do " + boletoOuPixOuLink).MaxLength(400);
							logDeErroServico?.Invoke(erroLiquidacao, null);
							boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, null, erroLiquidacao));
							GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, erroLiquidacao, null);
						}
						else
						{
							List<BoletoDeCobranca> boletos = new List<BoletoDeCobranca>
							{
								boleto
							};

							var statusBoleto = boleto.StatusEnum;
							try
							{
								boleto.StatusEnum = documentoWebHook.StatusRegistro;
								boleto.Observacoes = documentoWebHook.Observacoes;

								if (boleto.LinkUrlPix != documentoWebHook.LinkUrl && !String.IsNullOrEmpty(documentoWebHook.LinkUrl)) boleto.LinkUrlPix = documentoWebHook.LinkUrl;

								if (!String.IsNullOrEmpty(documentoWebHook.JsonRetorno)) boleto.JsonRetornoApi = documentoWebHook.JsonRetorno;

								// Returning here skips both Atualizar and the catch block, so the
								// StatusEnum assigned above stays changed in memory only. A null
								// OcorrenciaCobrancaCartao would throw here and be handled by the
								// catch.
								if (String.IsNullOrEmpty(documentoWebHook.OcorrenciaCobranca.OcorrenciaCobrancaCartao.NumeroDoCartao))
								{
									var erroLiquidacao = "Erro: [O número do cartão do não pode ser em branco ou nulo] na consulta online do " + boletoOuPixOuLink;
									logDeErroServico?.Invoke(erroLiquidacao, null);
									boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, null, erroLiquidacao));
									GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, erroLiquidacao, null);
									return;
								}

								servicoDeRetorno.ProcessarBaixaBoleto(contaCorrente, boletos, documentoWebHook.OcorrenciaCobranca, contrato, null);

								GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, boletoOuPixOuLink + " liquidado pela consulta ao WebHook", null);

								logDeErroServico?.Invoke(boletoOuPixOuLink + " liquidado pela consulta ao WebHook", null);

								AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
								Atualizar(boletos);
							}
							catch (Exception ex)
							{
								boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, ex, null));
								// Unlike the Liquidado catch, the log callback gets null instead
								// of the exception, so only the message text reaches it.
								var erroLiquidacao = "Erro [" + ex.Message + "] ao processar a liquidação do " + boletoOuPixOuLink + " pela consulta do WebHook";
								GerarHistoricoBoleto(boletos, false, erroLiquidacao, null);
								logDeErroServico?.Invoke(erroLiquidacao, null);

								boletos.ForEach(b =>
								{
									b.StatusEnum = statusBoleto;
									b.ErroProcessamentoOnLine = ex.Message;
								});
								Atualizar(boletos);
							}
						}
						#endregion
						return;
					}
				case StatusDeBoletoEnum.Cancelado:
					{
						// Only a charge that is not already settled or closed can be cancelled
						// from a webhook return.
						if (new List<StatusDeBoletoEnum>
						{
							StatusDeBoletoEnum.Liquidado,
							StatusDeBoletoEnum.LiquidadoPagamentoEmCheque,
							StatusDeBoletoEnum.LiquidadoApenasNoSistema,
							StatusDeBoletoEnum.BaixaEmCartorio,
							StatusDeBoletoEnum.Cancelado,
							StatusDeBoletoEnum.BaixaNoCartao
						}.Contains(boleto.StatusEnum))
						{
							var erroLiquidacao = ("Erro: [" + boletoOuPixOuLink + " com status " + boleto.StatusEnum.GetDescription() + " não pode ser cancelado] na consulta online do " + boletoOuPixOuLink).MaxLength(400);
							logDeErroServico?.Invoke(erroLiquidacao, null);
							boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, null, erroLiquidacao));
							GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, erroLiquidacao, null);
						}
						else
						{
							// Cancellation goes straight to the repository by Codigo, using the
							// first registration error as its reason. That reason is null when
							// ErrosRegistro is empty, and the in-memory charge's StatusEnum is not
							// changed here.
							_todosOsBoletosDeCobranca.Cancelar(new List<int>()
							{
								boleto.Codigo
							}, documentoWebHook.ErrosRegistro.FirstOrDefault());

							GerarHistoricoBoleto(new List<BoletoDeCobranca>() { boleto }, false, documentoWebHook.ErrosRegistro.FirstOrDefault(), null);
							logDeErroServico?.Invoke(boletoOuPixOuLink + " cancelado pela consulta ao WebHook", null);
						}

						return;
					}
				// Baixado is accepted whatever the charge's current status. Status, observations
				// and link are copied as they are, including empty values, and an exception entry
				// is still added carrying the query message.
				case StatusDeBoletoEnum.Baixado:
					{
						#region Baixado
						boleto.StatusEnum = documentoWebHook.StatusRegistro;
						boleto.Observacoes = documentoWebHook.Observacoes;
						boleto.LinkUrlPix = documentoWebHook.LinkUrl;

						var mensagemConsulta = boletoOuPixOuLink + " Consultado pelo WebHook";
						logDeErroServico?.Invoke(mensagemConsulta, null);
						GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, mensagemConsulta, null);

						AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
						boletosExcecao.AddRange(ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, null, mensagemConsulta));
						#endregion
						return;
					}
			}

			#region Erro
			// Reached after any unhandled status or a rejected confirmation. The message joins
			// every registration error with commas; with no errors it reads "Erro: []" followed by
			// the label.
			var erroNaConsulta = String.Join(",", documentoWebHook.ErrosRegistro.Select(x => x));
			var mensagemDeErro = ("Erro: [" + erroNaConsulta + "] na consulta online do " + boletoOuPixOuLink).MaxLength(400);

			GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, mensagemDeErro, null);
			// EmpresaLocal is read with ?. so a contract without a local company still produces a
			// log line, with those fields left blank.
			logDeErroServico?.Invoke($"{mensagemDeErro}, Ao tentar consultar o {boletoOuPixOuLink} para o contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]", null);
			var excecoes = ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, null, mensagemDeErro);
			boletosExcecao.AddRange(excecoes);
			#endregion
		}

		/// <summary>
		/// Public entry point that runs the simulated-return variant with SemRetornosSimulados(),
		/// so real responses are used.
		/// </summary>
		public List<BoletoExcecao> ConsultarCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<BoletoDeCobranca> boletosDeCobranca, Action<int, int, string> barraProgresso = null)
		{
			return ConsultarCobrancaOnlineComRetornoSimulado(servicoRetorno, boletosDeCobranca, ExtensoesDeSimulacaoDeApi.SemRetornosSimulados(), barraProgresso);
		}

		/// <summary>
		/// Lets ExtensoesDeSimulacaoDeApi decide from the contract's API environment type and
		/// _informacoesAmbiente whether _registroOnlineCobranca should simulate sending. Its
		/// boolean answer is returned unchanged.
		/// </summary>
		private Boolean ConfigurarSimulacaoDeEnvioSeNecessario(ContratoBancario contrato)
		{
			return ExtensoesDeSimulacaoDeApi.ConfigurarSimulacaoDeEnvioDeApi(_registroOnlineCobranca, contrato.TipoAmbienteApiEnum, _informacoesAmbiente);
		}

		/// <summary>
		/// Only EnvioSimuladoException is caught. In that case the document's JsonRetornoApi gets a
		/// fixed simulation notice instead of a bank reply, and any other exception reaches the
		/// caller.
		/// </summary>
		private void ProcessarEnvioNoWebService(DocumentoCobranca documentoCobranca, EnumTipoProcessoWebService processo)
		{
			try
			{
				_registroOnlineCobranca.ProcessarNoWebService(new List<IDocumento> { documentoCobranca }, processo);
			}
			catch (EnvioSimuladoException)
			{
				documentoCobranca.JsonRetornoApi = "Simulação de API: envio interrompido antes da comunicação com o banco. JSON gerado registrado.";
			}
		}

		/// <summary>
		/// Works from a freshly loaded copy found by Codigo, so only the caller's Codigo is used
		/// and the rest of its object is ignored. It throws if the charge no longer exists.
		/// </summary>
		public String VisualizarJson(BoletoDeCobranca boleto)
		{
			BoletoDeCobranca boletoConsultado = ObterPor(new List<Int32> { boleto.Codigo }).FirstOrDefault()
				?? throw new Exception($"Cobrança [{boleto.Codigo}] não encontrada.");

			ContratoBancario contrato = _servicoDeContratoBancario.ObterPor(new List<Int32> { boletoConsultado.ContratoId }, false, true).FirstOrDefault();
			// Throws unless the contract exists and is set up for online API registration, so
			// nothing below runs for such contracts.
			ValidarContratoParaVisualizacaoDeJson(contrato, boletoConsultado);

			EnumTipoProcessoWebService processo = ObterProcessoParaVisualizacaoDeJson(boletoConsultado);

			IContaCorrenteCobranca contaCorrente = ObterContaCorrenteParaVisualizacaoDeJson(contrato, boletoConsultado, processo);
			DocumentoCobranca documentoCobranca = ObterDocumentoParaVisualizacaoDeJson(contrato, contaCorrente, boletoConsultado, processo);

			// Configures the shared registration component for this contract and account, which
			// must happen before VisualizarJson is called on it.
			ConfigurarRegistroOnlineCobranca(contrato, contaCorrente);

			return _registroOnlineCobranca.VisualizarJson(documentoCobranca, processo);
		}

		private void ValidarContratoParaVisualizacaoDeJson(ContratoBancario contrato, BoletoDeCobranca boleto)
		{
			if (contrato == null) throw new Exception($"Contrato de Nº [{boleto.ContratoId}] não cadastrado");
			if (contrato.RegistrarBoletoOnlineApi) return;

			throw new Exception($"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para registro online de {ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum)}");
		}

		/// <summary>
		/// Picks which request's JSON to show. Processado maps to a Pix query whatever the
		/// modality, and Cancelado or Descartado map to a boleto query. Any other status maps to
		/// the registration request for the modality; for example, a Link charge in Confirmado maps
		/// to RegistroLink.
		/// </summary>
		private static EnumTipoProcessoWebService ObterProcessoParaVisualizacaoDeJson(BoletoDeCobranca boleto)
		{
			switch (boleto.StatusEnum)
			{
				case StatusDeBoletoEnum.Processado:
					return EnumTipoProcessoWebService.ConsultarPixCobranca;
				case StatusDeBoletoEnum.Cancelado:
				case StatusDeBoletoEnum.Descartado:
					return EnumTipoProcessoWebService.ConsultarBoleto;
			}

			return ObterProcessoDeRegistro(boleto.ModalidadeEnum);
		}

		/// <summary>
		/// Pix and Link have their own registration processes; every other modality falls back to
		/// RegistroBoleto.
		/// </summary>
		private static EnumTipoProcessoWebService ObterProcessoDeRegistro(ModalidadeDeBoletoEnum modalidade)
		{
			switch (modalidade)
			{
				case ModalidadeDeBoletoEnum.Pix:
					return EnumTipoProcessoWebService.RegistroPixCobranca;
				case ModalidadeDeBoletoEnum.Link:
					return EnumTipoProcessoWebService.RegistroLink;
			}

			return EnumTipoProcessoWebService.RegistroBoleto;
		}

		/// <summary>
		/// The modality is passed to the account lookup as its integer value. Query processes ask
		/// for the account with a null remittance action, while registration asks with
		/// AcaoEntradaPix for Pix and AcaoRemessaEntrada for everything else, Link included.
		/// </summary>
		private IContaCorrenteCobranca ObterContaCorrenteParaVisualizacaoDeJson(ContratoBancario contrato, BoletoDeCobranca boleto, EnumTipoProcessoWebService processo)
		{
			Int32 codigoDaModalidade = boleto.ModalidadeEnum.To<Int32>();

			if (processo == EnumTipoProcessoWebService.ConsultarPixCobranca || processo == EnumTipoProcessoWebService.ConsultarBoleto)
				return _servicoDeContaCorrente.ObterContaCorrente(contrato, codigoDaModalidade, true, null);

			String acaoDeRemessa = boleto.ModalidadeEnum == ModalidadeDeBoletoEnum.Pix ? AcaoEntradaPix : AcaoRemessaEntrada;
			return _servicoDeContaCorrente.ObterContaCorrente(contrato, codigoDaModalidade, true, acaoDeRemessa);
		}

		/// <summary>
		/// Builds the document through the same ObterDocumentosDeCobranca used elsewhere, with the
		/// contract's client identifications loaded for recurrence.
		/// </summary>
		private DocumentoCobranca ObterDocumentoParaVisualizacaoDeJson(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boleto, EnumTipoProcessoWebService processo)
		{
			EmpresaLocal empresaLocal = _servicoDeEmpresaLocal.ObterPor(new List<Int32> { boleto.EmpresaId }).FirstOrDefault();
			List<ContratoBancarioIdentificacaoClienteNoBanco> identificacaoClienteNoBanco = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterParaRecorrencia(new List<Int32> { contrato.Codigo });
			List<DocumentoCobranca> documentosDeCobranca = ObterDocumentosDeCobranca(contrato, contaCorrente, new List<BoletoDeCobranca> { boleto }, empresaLocal, true, false, false, false, false, identificacaoClienteNoBanco);

			// Only a boleto query skips CalcularBoleto; a Pix query document is still calculated
			// before its JSON is produced.
			if (processo != EnumTipoProcessoWebService.ConsultarBoleto)
				contaCorrente.CalcularBoleto(documentosDeCobranca);

			// Throws with the NossoNumero when no document could be built for the charge.
			return documentosDeCobranca.FirstOrDefault() ?? throw new Exception($"Não foi possível montar o documento da cobrança [{boleto.NossoNumero}].");
		}
	}
}
