/*
 * Sends standalone boletos and manual accounting-entry boletos by e-mail or WhatsApp, one message
 * per group of boletos, then records the outcome. Each group's attachments are picked from the
 * print-stream dictionary by boleto code and handed to the WhatsApp or e-mail service. Only a true
 * return from that service marks the boletos as sent, updates the recurring-send date and writes
 * history, all inside one transaction scope. A failure flags the boletos, stores the error and an
 * error history entry, then either logs it and moves on (service runs) or collects BoletoExcecao
 * items for the caller. Both send methods advance the shared _progressoContador once per group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca {
	public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca {
		/// <summary>
		/// A false return from the send service is not treated as an error: the boletos stay
		/// unmarked, no history is written and nothing is added to the returned list.
		/// </summary>
		private IEnumerable<BoletoExcecao> EnviarBoletosDeBoletoAvulso(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosDeCobranca, Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao, List<RelatorioModeloFatura> listaDeRelatorioModeloDeFatura, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null, bool enviarPorWhatsApp = false) {
			var resultadoBoletoExcecao = new List<BoletoExcecao>();

			var boletoAvulso = boletosDeCobranca.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso).ToList();

			if (!boletoAvulso.Any()) {
				return resultadoBoletoExcecao;
			}

			// Grouping by partner sends all of a partner's standalone boletos together; e.g. three
			// boletos for partner 10 and one for partner 20 give two sends and two progress ticks.
			var boletoAvulsoAgrupado = boletoAvulso.GroupBy(l => l.ParceiroCodigo);
			foreach (var boletoAvulsoPorParceiro in boletoAvulsoAgrupado) {
				_progressoContador++;
				progressoArgs?.Invoke(_progressoContador, "[TortaRia] Enviando boletos avulso  para o parceiro de código [" + boletoAvulsoPorParceiro.Key + "]");
				var boletos = boletoAvulsoPorParceiro.ToList();
				// Duplicate codes in a group collapse to one id, so updates and attachment lookups
				// use each code once.
				var boletosIds = boletos.GroupBy(x => x.Codigo).Select(g => g.Key).ToList();
				// Dictionary entries are matched by Codigo rather than by object reference; a
				// boleto with no print stream is simply left out of the message.
				var boletosComArquivosParaEnvioPorEmail = boletosParaImpressao.Where(b => boletosIds.Contains(b.Key.Codigo)).ToList();
				try {
					var enviado = false;
					if (enviarPorWhatsApp) {
						enviado = _servicoWhatsAppMensagem.EnviarMensagem(empresaLocal, boletosComArquivosParaEnvioPorEmail, listaDeRelatorioModeloDeFatura, false, ChamadoPeloServico, templateEmail);
					}
					else {
						enviado = _servicoDeEnvioDeEmail.EnviarEmail(empresaLocal, boletosComArquivosParaEnvioPorEmail, listaDeRelatorioModeloDeFatura, false, ChamadoPeloServico, templateEmail);
					}
					if (enviado) {
						// Sent status, recurring date and success history commit together, so a
						// failure in any of them leaves none recorded.
						using (var scope = _controleDeTransacao.Crie()) {
							_todosOsBoletosDeCobranca.AtualizarBoletoComoEnviadoPorEmail(boletosIds);
							AtualizarDataDeEnvioRecorrenteCasoNecessario(templateEmail, boletosIds);
							GerarHistoricoBoleto(boletos.ToList(), true, enviarPorWhatsApp ? "Envio do Boleto por WhatsApp" : "Envio do Boleto por e-mail", templateEmail);
							scope.Complete();
						}
					}
				}
				catch (Exception ex) {
					// The in-memory flag is set as well as the persisted one, so callers holding
					// these same objects can see the failure.
					boletos.ForEach(b => b.ErroAoEnviarEmail = true);
					_todosOsBoletosDeCobranca.AtualizarBoletoComoErroNoEnvioDoEmail(boletos.Select(b => b.Codigo).ToList(), ex.Message);
					GerarHistoricoErroBoletosEnvioTemplateEmail(boletos.ToList(), ex.Message, templateEmail);
					// In service runs the error only reaches LogDeErroServico and the loop goes on
					// to the next group, so the returned list stays empty for these failures.
					if (ChamadoPeloServico) {
						LogDeErroServico?.Invoke(ObterMensagemDeErroNoEnvioDosBoletos(boletos, ex), ex);
						continue;
					}
					var excecao = ObterBoletosExcecao(boletos, ex, null);
					resultadoBoletoExcecao.AddRange(excecao);
				}
			}

			return resultadoBoletoExcecao;
		}

		/// <summary>
		/// The recurring-send update happens only when the template has a positive code and
		/// EnvioRecorrente is set; a null template skips it.
		/// </summary>
		private void AtualizarDataDeEnvioRecorrenteCasoNecessario(TemplateEmail templateEmail, List<int> boletosIds) {
			if (UtilizarTemplateEmail(templateEmail) && templateEmail.EnvioRecorrente) {
				_todosOsBoletosDeCobranca.AtualizarBoletoComoEnviadoPorEmailRecorrente(boletosIds.ToList());
			}
		}

		/// <summary>
		/// Writes one error history row per boleto in its own transaction scope, with the message
		/// cut by MaxLength4000, TemplateId 0 when there is no template, and the user shown as
		/// "SERVICO - " plus the machine name in service runs.
		/// </summary>
		private void GerarHistoricoErroBoletosEnvioTemplateEmail(List<BoletoDeCobranca> boletos, string mensagemErro, TemplateEmail templateEmail) {
			using (var scope = _controleDeTransacao.Crie()) {
				var historicos = new List<BoletoDeCobrancaHistorico>();
				boletos.ForEach(b => historicos.Add(
					new BoletoDeCobrancaHistorico {
						EmpresaId = b.EmpresaId,
						Status = b.Status,
						BoletoId = b.Codigo,
						TipoDocumento = b.TipoDeDocumento,
						DocContasReceber = b.CodigoDoContasReceber,
						Situacao = b.Situacao,
						Data = DateTime.Now,
						Usuario = ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName,
						Mensagem = $"Erro no envio do template [{templateEmail?.Codigo}] : [{mensagemErro}]".MaxLength4000(),
						TipoDeAmbienteEnum = b.TipoDeAmbiente,
						ErroEnvioEmailTemplate = true,
						TemplateId = templateEmail?.Codigo ?? 0,
						DataDeEnvio = DateTime.Now
					}
				));

				_todosOsBoletoDeCobrancaHistorico.Incluir(historicos);
				scope.Complete();
			}
		}

		private List<BoletoExcecao> EnviarBoletosDeLancamentoContabil(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosDeCobranca, Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao, List<RelatorioModeloFatura> listaDeRelatorioModeloDeFatura, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null, bool enviarPorWhatsApp = false) {
			var resultadoBoletoExcecao = new List<BoletoExcecao>();

			var parceirosComLDC = boletosDeCobranca.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();

			if (!parceirosComLDC.Any()) {
				return resultadoBoletoExcecao;
			}

			// Grouping by partner and DocumentoId sends each accounting document separately, even
			// when one partner has several documents.
			var boletosLDCAgrupados = parceirosComLDC.GroupBy(l => new { l.ParceiroCodigo, l.DocumentoId });
			foreach (var agrupado in boletosLDCAgrupados) {
				_progressoContador++;
				progressoArgs?.Invoke(_progressoContador, "[TortaRia] Enviando boleto de lançamento contábil  para o parceiro de código [" + agrupado.Key.ParceiroCodigo + "]");
				var boletos = agrupado.ToList();

				var boletosIds = boletos.GroupBy(x => x.Codigo).Select(g => g.Key).ToList();
				var boletosComArquivosParaEnvioPorEmail = boletosParaImpressao.Where(b => boletosIds.Contains(b.Key.Codigo)).ToList();
				try {
					// The installment summary is built only from boletos that have a print stream
					// and is assigned to each of them, replacing any earlier value.
					var infoparcelas = ObterMensagemInformacaoParcela(boletosComArquivosParaEnvioPorEmail.Select(c => c.Key).ToList());
					boletosComArquivosParaEnvioPorEmail.ForEach(b => b.Key.InformacoesParcelas = infoparcelas);
					var enviado = false;
					if (enviarPorWhatsApp) {
						enviado = _servicoWhatsAppMensagem.EnviarMensagem(empresaLocal, boletosComArquivosParaEnvioPorEmail, listaDeRelatorioModeloDeFatura, false, ChamadoPeloServico, templateEmail);
					}
					else {
						enviado = _servicoDeEnvioDeEmail.EnviarEmail(empresaLocal, boletosComArquivosParaEnvioPorEmail, listaDeRelatorioModeloDeFatura, false, ChamadoPeloServico, templateEmail);
					}

					if (enviado) {
						using (var scope = _controleDeTransacao.Crie()) {
							_todosOsBoletosDeCobranca.AtualizarBoletoComoEnviadoPorEmail(boletosIds);
							AtualizarDataDeEnvioRecorrenteCasoNecessario(templateEmail, boletosIds);
							GerarHistoricoBoleto(boletos.ToList(), true, enviarPorWhatsApp ? "Envio do Boleto por WhatsApp" : "Envio do Boleto por e-mail", templateEmail);
							scope.Complete();
						}
					}
				}
				catch (Exception ex) {
					boletos.ForEach(b => b.ErroAoEnviarEmail = true);
					_todosOsBoletosDeCobranca.AtualizarBoletoComoErroNoEnvioDoEmail(boletos.Select(b => b.Codigo).ToList(), ex.Message);
					GerarHistoricoErroBoletosEnvioTemplateEmail(boletos.ToList(), ex.Message, templateEmail);
					if (ChamadoPeloServico) {
						LogDeErroServico?.Invoke(ObterMensagemDeErroNoEnvioDosBoletos(boletos, ex), ex);
						continue;
					}
					var excecao = ObterBoletosExcecao(boletos, ex, null);
					resultadoBoletoExcecao.AddRange(excecao);
				}
			}

			return resultadoBoletoExcecao;
		}

		private string ObterMensagemInformacaoParcela(List<BoletoDeCobranca> boletos) {
			var informacoesParcelas = string.Empty;
			// The gross total adds each installment's value and retained tax; e.g. installments of
			// 100 and 150 with 5 retained tax each give 260, stored in ValorBrutoParcelas of every
			// boleto.
			var valorBrutoParcela = boletos.Sum(c => c.ValorDaParcela + c.ImpostoRetinoNoPagamento);
			boletos.OrderBy(b => b.ParcelaId).ToList().ForEach(b => {
				b.ValorBrutoParcelas = valorBrutoParcela;

				// Grouped installments are always shown as installment 1 instead of their own
				// ParcelaId.
				var parcela = b.ParcelasAgrupadas ? 1 : b.ParcelaId;

				// Values are formatted as pt-BR currency and lines joined with HTML <br> breaks, a
				// trailing one included; an empty list yields an empty string.
				informacoesParcelas += $"Parcela: {parcela} - Vencimento: {b.DataVencimento.ConverteDataParaString()}, Valor: {b.ValorDaParcela.ToString("C2", CultureInfo.CreateSpecificCulture("pt-BR"))} <br>";
			});
			return informacoesParcelas;
		}
		
		private bool UtilizarTemplateEmail(TemplateEmail templateEmail) {
			// A null template or a code of zero or less means no template is in use.
			var codigoTemplate = templateEmail?.Codigo ?? 0;
			return codigoTemplate > 0;
		}
	}
}
