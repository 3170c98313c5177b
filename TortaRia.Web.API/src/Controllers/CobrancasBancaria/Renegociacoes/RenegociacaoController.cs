/*
 * Serves the HTTP endpoints behind the renegotiation screens, where open instalments (parcelas) of
 * a business partner are grouped, re-priced with fines, interest, fees and discounts, turned into
 * proposals and then approved, rejected or cancelled. Each action resolves its services from the
 * request's IServiceProvider, changes the Renegociacao it received through IServicoRenegociacao,
 * and sends it back, so the client carries the working state from one call to the next.
 * Calculation endpoints empty Propostas, so proposals have to be generated again after any edit.
 * Permissions go through IPermissao, and every exception becomes a 409 Conflict carrying its
 * message. The private helpers build the combo lists and share one flag, which ObterFiliaisUsuario
 * must set before ObterDadosAuxiliares reads it.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.Documentos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.Renegociacoes;
using TortaRia.Web.API.ViewModels;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.Vendedores;
using Microsoft.Extensions.DependencyInjection;
using DevExpress.Pdf;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Arquivos;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.Renegociacoes
{
	/// <summary>
	/// Every route sits under api/Renegociacao and needs an authenticated user; each action catches
	/// any exception and returns Conflict with a MensagemErro holding the exception message instead
	/// of letting it propagate.
	/// </summary>
	[ApiController]
	[Authorize]
	[Route("api/[controller]")]
	public class RenegociacaoController : TortaRia.Web.API.Controllers.Apps.AppController
	{
		/// <summary>
		/// Services are pulled from this provider inside each action rather than injected one by
		/// one, so a service is only resolved when the action that needs it runs.
		/// </summary>
		private readonly IServiceProvider _service;
		/// <summary>
		/// Assigned at the top of each guarded action; the checks are made through ?. with
		/// geraExcessao: true, so a denied permission throws and ends in the catch block as a 409.
		/// </summary>
		private IPermissao _permissao;
		/// <summary>
		/// Written by ObterFiliaisUsuario and read afterwards by ObterDadosAuxiliares; it stays
		/// false until ObterFiliaisUsuario has run in the current request.
		/// </summary>
		private bool _exibirSomenteTituloFilialUsuario;

		/// <summary>
		/// Keeps the provider; nothing is resolved at construction time.
		/// </summary>
		public RenegociacaoController(IServiceProvider service)
		{
			_service = service;
		}
		/// <summary>
		/// Recalculates the renegotiated totals from the parcelas before saving, so the stored
		/// object carries the service's computed values rather than only what the client sent;
		/// replies with a TodasMensagensRetorno wrapping true.
		/// </summary>
		[Route("salvarRenegociacao")]
		[HttpPost]
		public IActionResult SalvarRenegociacao([FromBody]Renegociacao renegociacao)
		{
			try
			{
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				servicoRenegociacao.CalcularValoresRenegociados(renegociacao);
				servicoRenegociacao.Salvar(renegociacao);
				return Ok(
					new TodasMensagensRetorno<bool>(true)
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}
		/// <summary>
		/// Reacts to the user editing one cell of a parcela: NomeDaColuna decides the direction of
		/// the calculation. Editing an amount such as ValorJuros derives the matching percentages,
		/// and editing a percentage such as PercentualMulta derives the amounts. Any other column
		/// name runs neither branch and returns the data unchanged apart from the emptied
		/// proposals.
		/// </summary>
		[Route("calcularValoresParcela")]
		[HttpPost]
		public IActionResult CalcularValoresParcela([FromBody]RenegociacaoCalcularParcelaDto renegociacaoCalcularParcela)
		{
			try
			{
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				var renegociacao = renegociacaoCalcularParcela.Renegociacao;
				// Proposals are discarded on every recalculation, so after this call the client
				// must call gerarPropostar again.
				renegociacao.Propostas.Clear();
				var nomesColunaDeValores = new List<string>() { nameof(RenegociacaoParcela.ValorJuros), nameof(RenegociacaoParcela.ValorMulta), nameof(RenegociacaoParcela.ValorTaxa), nameof(RenegociacaoParcela.ValorDesconto) };
				var nomesColunasDePercentuais = new List<string>() { nameof(RenegociacaoParcela.PercentualMulta), nameof(RenegociacaoParcela.PercentualJuros), nameof(RenegociacaoParcela.PercentualTaxa), nameof(RenegociacaoParcela.PercentualDesconto) };
				var parcela = renegociacaoCalcularParcela.ParcelaParaCalcular;
				// The two name lists share no entry, so at most one of the two branches runs per
				// request.
				if (nomesColunaDeValores.Contains(renegociacaoCalcularParcela.NomeDaColuna))
				{
					servicoRenegociacao.CalcularPercentuaisEncargosParcela(parcela);
					// ParcelaParaCalcular is deserialised as its own object, separate from the
					// entry inside ParcelaRenegociadas, so the recalculated figures must be copied
					// back before the renegotiation totals can reflect them.
					AtualizarParcelaNaRenegociacao(renegociacao, parcela);
					servicoRenegociacao.CalcularValoresRenegociados(renegociacao);
				}

				if (nomesColunasDePercentuais.Contains(renegociacaoCalcularParcela.NomeDaColuna))
				{
					servicoRenegociacao.CalcularValoresEncargosParcela(parcela, validaParcelaVencida: true);
					AtualizarParcelaNaRenegociacao(renegociacao, parcela);
					servicoRenegociacao.CalcularValoresRenegociados(renegociacao);
				}

				return Ok(
					new
					{
						Renegociacao = renegociacao,
						Parcela = parcela
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}
		/// <summary>
		/// Finds the renegotiated parcela with the same DocumentoId (the first match if several)
		/// and copies over only the four amounts and four percentages; no match leaves the
		/// renegotiation unchanged, and every other field of the parcela is left untouched.
		/// </summary>
		private static void AtualizarParcelaNaRenegociacao(Renegociacao renegociacao, RenegociacaoParcela parcelaAtualizada)
		{
			var parcelaNaRenegociacao = renegociacao.ParcelaRenegociadas.FirstOrDefault(p => p.DocumentoId == parcelaAtualizada.DocumentoId);
			if (parcelaNaRenegociacao != null)
			{
				parcelaNaRenegociacao.ValorJuros = parcelaAtualizada.ValorJuros;
				parcelaNaRenegociacao.ValorMulta = parcelaAtualizada.ValorMulta;
				parcelaNaRenegociacao.ValorTaxa = parcelaAtualizada.ValorTaxa;
				parcelaNaRenegociacao.ValorDesconto = parcelaAtualizada.ValorDesconto;
				parcelaNaRenegociacao.PercentualMulta = parcelaAtualizada.PercentualMulta;
				parcelaNaRenegociacao.PercentualJuros = parcelaAtualizada.PercentualJuros;
				parcelaNaRenegociacao.PercentualTaxa = parcelaAtualizada.PercentualTaxa;
				parcelaNaRenegociacao.PercentualDesconto = parcelaAtualizada.PercentualDesconto;
			}
		}

		/// <summary>
		/// Recomputes the charges of the whole renegotiation after emptying Propostas, so no
		/// proposal built on the old figures survives.
		/// </summary>
		[Route("calcularValoresEncargos")]
		[HttpPost]
		public IActionResult CalcularValoresEncargos([FromBody] Renegociacao renegociacao)
		{
			try
			{
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				renegociacao.Propostas.Clear();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				servicoRenegociacao.CalcularValoresEncargos(renegociacao);
				return Ok(
					new
					{
						renegociacao = renegociacao
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Unlike the calculation endpoints, this one does not empty Propostas; the service fills
		/// them from the current values and the renegotiation is echoed back with them.
		/// </summary>
		[Route("gerarPropostar")]
		[HttpPost]
		public IActionResult GerarPropostar([FromBody] Renegociacao renegociacao)
		{
			try
			{
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				servicoRenegociacao.GerarPropostar(renegociacao);
				return Ok(
					new
					{
						renegociacao = renegociacao
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// The Renegociacao in the body is recalculated as sent, since ParcelasParaRemover is never
		/// subtracted from it here; that list is used only to delete stored records.
		/// </summary>
		[Route("removerParcelasECalcularValores")]
		[HttpPost]
		public IActionResult RemoverParcelasECalcularValores([FromBody] RenegociacaoParcelasDto renegociacaoParcelasDto)
		{
			try
			{
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				var renegociacao = renegociacaoParcelasDto.Renegociacao;
				var renegociacaoparcelasRemovidas = renegociacaoParcelasDto.ParcelasParaRemover;
				renegociacao.Propostas.Clear();
				servicoRenegociacao.CalcularValoresRenegociados(renegociacao);
				// Only parcelas with Codigo above zero have been persisted; ones added in the
				// current session (Codigo 0 or less) have nothing to delete and are skipped.
				servicoRenegociacao.RemoverParcelasPor(renegociacaoparcelasRemovidas.Where(c => c.Codigo > 0).ToList());
				// The seller combo is rebuilt because the set of parcelas, and with it the set of
				// sellers, may have changed.
				var vendedores = ObterVendadoresRenegociacao(renegociacao);
				return Ok(
					new
					{
						renegociacao = renegociacao,
						auxiliares = new
						{
							vendedores = vendedores.Select(v => new DadosParaCombo()
							{
								Codigo = v.Codigo.ToString(),
								Descricao = v.Nome
							}).ToList()
						}
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Replaces ParcelaRenegociadas with the service's merge of the old and the newly picked
		/// parcelas, then recalculates totals and rebuilds the seller combo for the new set.
		/// </summary>
		[Route("obterParcelasSemDuplicar")]
		[HttpPost]
		public IActionResult ObterParcelasSemDuplicar([FromBody] RenegociacaoParcelasDto renegociacaoParcelasDto)
		{
			try
			{
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				var renegociacao = renegociacaoParcelasDto.Renegociacao;
				renegociacao.ParcelaRenegociadas = servicoRenegociacao.ObterParcelasSemDuplicar(renegociacaoParcelasDto.ParcelasParaAdicionar, renegociacaoParcelasDto.AntigasParcelas, renegociacao);
				servicoRenegociacao.CalcularValoresRenegociados(renegociacao);
				renegociacao.Propostas.Clear();
				var vendedores = ObterVendadoresRenegociacao(renegociacao);

				return Ok(
					new
					{
						renegociacao = renegociacao,
						auxiliares = new
						{
							vendedores = vendedores.Select(v => new DadosParaCombo()
							{
								Codigo = v.Codigo.ToString(),
								Descricao = v.Nome
							}).ToList()
						}
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Lists the open parcelas the user can add to a renegotiation, always asking for combos
		/// and restricting the search to the two document types below.
		/// </summary>
		[Route("obterParcelasEmAbertoParceiroPorFiltro")]
		[HttpPost]
		public IActionResult ObterParcelasEmAbertoParceiroPorFiltro([FromBody] FiltroRenegociacaoParcela filtroRenegociacaoParcela)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				// FilialId 0 selects the logged database's company with the lowest code; an
				// unknown filial yields null, which is passed on to the service as it is.
				var empresaLocalSelecionada = ObterEmpresaLocalSelecionada(filtroRenegociacaoParcela.FilialId);
				filtroRenegociacaoParcela.PrenecherCombos = true;
				// The enum values are converted to int because the filter holds its document types
				// as a list of integers.
				filtroRenegociacaoParcela.TiposDocumento = new List<int>() { Convert.ToInt32(ObjetoDeDocumentoEnum.Faturas), Convert.ToInt32(ObjetoDeDocumentoEnum.Devolucoes) };
				var parcelas = servicoRenegociacao.ObterParcelaParaRenegociarPor(empresaLocalSelecionada, filtroRenegociacaoParcela);
				return Ok(
					new
					{
						parcelas = parcelas
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Runs when the partner of a renegotiation is chosen: it checks permissions, works out
		/// which receiving payment methods apply to that partner, and returns the renegotiation
		/// with its parcelas and proposals emptied.
		/// </summary>
		[Route("obterFormaDePagamentoParceiro")]
		[HttpPost]
		public IActionResult ObterFormaDePagamentoParceiro([FromBody] Renegociacao renegociacao)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				var empresaLocalSelecionada = servicoEmpresaLocal.ObterPor(renegociacao.EmpresaId);
				// The error names the logged database because the lookup by EmpresaId found no
				// company configured for it.
				if (empresaLocalSelecionada == null) throw new Exception($"Não existe empresa configurada para o banco [{empresaLocalLogada!.BancoDeDados}]");

				var statusPermitidoEditar = new List<StatusRenegociacaoEnum>() { StatusRenegociacaoEnum.Aberta, StatusRenegociacaoEnum.Recusada };
				// A saved renegotiation (Codigo > 0) whose status is neither Aberta nor Recusada
				// counts as blocked. For example Codigo 12 with another status needs the view
				// permission, Codigo 12 with Aberta needs update, and Codigo 0 needs include
				// whatever its status.
				var renegociacaoBloqueadaEditar = renegociacao.Codigo > 0 && statusPermitidoEditar.Contains(renegociacao!.Status) == false;
				if (renegociacao.Codigo <= 0) _permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoIncluir, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				else if (!renegociacaoBloqueadaEditar) _permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoAtualizar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				if (renegociacaoBloqueadaEditar)
				{
					_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoVisualizar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				}
				var todasAsFormasDePagamento = _service.GetRequiredService<ITodasAsFormasDePagamento>();
				var formasDePagamentoProposta = todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
				// The "Nenhum" entry with an empty code lets the client show "no payment method"
				// as a selectable option.
				formasDePagamentoProposta.Insert(0, new FormaDePagamento()
				{
					Codigo = string.Empty,
					Descricao = "Nenhum"
				});
				// The proposal's method becomes the renegotiation's current FormaDePagamento when
				// that code is one of the receiving methods; otherwise it falls back to the empty
				// "Nenhum" code.
				renegociacao.FormaDePagamentoProposta = formasDePagamentoProposta.FirstOrDefault(f => f.Codigo == renegociacao.FormaDePagamento)?.Codigo ?? string.Empty;

				// Besides filtering the list, this helper also resets
				// renegociacao.FormaDePagamento to empty when the current code is not in the list.
				var formasDePagamentoParceiro = ObterFormaDePagamentoParceiro(renegociacao, formasDePagamentoProposta);
				renegociacao.ParcelaRenegociadas.Clear();
				renegociacao.Propostas.Clear();
				return Ok(
					new
					{
						renegociacao = renegociacao,
						auxiliares = new
						{
							formasDePagamento = formasDePagamentoParceiro.Select(f => new DadosParaCombo()
							{
								Codigo = f.Codigo.ToString(),
								Descricao = f.Descricao
							}).ToList()
						}
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}
		
		/// <summary>
		/// Prepares the create and edit screen. A saved renegotiation is reloaded from storage, so
		/// only its Codigo from the body counts. A new one gets a default filial and default
		/// values. The response carries flags that tell the client which controls to show or lock.
		/// </summary>
		[Route("obterAuxiliaresRenegociacao")]
		[HttpPost]
		public IActionResult ObterAuxiliaresRenegociacao([FromBody] Renegociacao renegociacao)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
				var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
				// True only for a saved renegotiation that may still be edited; a blocked one
				// keeps this false and is marked as read-only through renegociacaoSomenteEditar.
				var renegociacaoEditar = false;
				var empresaLocalSelecionada = servicoEmpresaLocal.ObterPor(renegociacao.EmpresaId);
				if (empresaLocalSelecionada == null) throw new Exception($"Não existe empresa configurada para o banco [{empresaLocalLogada!.BancoDeDados}]");

				var statusPermitidoEditar = new List<StatusRenegociacaoEnum>() { StatusRenegociacaoEnum.Aberta, StatusRenegociacaoEnum.Recusada };
				var renegociacaoBloqueadaEditar = renegociacao.Codigo > 0 && statusPermitidoEditar.Contains(renegociacao!.Status) == false;
				if (renegociacao.Codigo <= 0) _permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoIncluir, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				else if (!renegociacaoBloqueadaEditar)
				{
					_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoAtualizar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
					renegociacaoEditar = true;
				}
				if (renegociacaoBloqueadaEditar)
				{
					_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoVisualizar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				}

				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				// Every saved renegotiation, editable or blocked, is replaced by the stored copy
				// before the helpers below read it.
				if (renegociacaoEditar || renegociacaoBloqueadaEditar)
				{
					renegociacao = servicoRenegociacao.ObterRenegociacaoPor(renegociacao.Codigo, true)!;
				}
				var servicoParametrosRenegociacao = _service.GetRequiredService<IServicoDeRenegociacaoParametro>();
				var detalheDaEmpresa = _service.GetService<IDetalhesDaEmpresa>().Obter()!;
				var todasAsFiliais = _service.GetService<ITodasAsFiliais>();
				var filiais = todasAsFiliais.ObterTodas(empresaLocalLogada!.BancoDeDados);
				// With multiple filiais enabled, a new renegotiation takes the filial matching the
				// selected company's CodigoDaFilial; otherwise it takes the first filial of the
				// logged database.
				if (renegociacao.Codigo <= 0)
				{
					var filial = detalheDaEmpresa.MultiplasFiliaisAtivada ? filiais.FirstOrDefault(c => c.Codigo == empresaLocalSelecionada.CodigoDaFilial) : filiais.FirstOrDefault();
					renegociacao.FilialId = filial.Codigo;
					renegociacao.FilialCombo = $"{filial.Codigo} - {filial.NomeDaEmpresa}";
				}
				// Runs after the reload and the filial default so the combos are built from the
				// final renegotiation; it also normalises FormaDePagamentoProposta and
				// FormaDePagamento.
				var renegociacaoAuxiliaresDto = ObterDadosAuxiliaresRenegociacao(renegociacao);
				var servicoDeConfiguracoesGerais = _service.GetService<IServicoDeConfiguracoesGerais>();
				var configuracoesGerais = servicoDeConfiguracoesGerais!.Obter();
				// Missing general configuration means the partner's payment method is not shown as
				// editable.
				var exibirFormaPagamentoClienteEditavel = configuracoesGerais?.ConsiderarFormaPagamentoDaParcela ?? false;
				var renegociacaoParametro = servicoParametrosRenegociacao.ObterPor(empresaLocalSelecionada.Codigo, preencherCombos: false);
				// Applied after the auxiliaries are built; it changes nothing for a saved
				// renegotiation.
				PreencherDadosPadrao(renegociacao, renegociacaoParametro);
				var hoje = DateTime.Today;
				// The client's date filter defaults to the whole current month, from its first day
				// to its last.
				var primeiroDiaDoMes = hoje.FirstDayOfMonth();
				var ultimoDiaDoMes = hoje.LastDayOfMonth();

				return Ok(
					new
					{
						auxiliares = renegociacaoAuxiliaresDto,
						parametros = new
						{
							exibirCombosVendedores = renegociacaoAuxiliaresDto.Vendedores.Count > 1,
							renegociacaoSomenteEditar = renegociacaoBloqueadaEditar,
							exibirMultaJuros = renegociacaoParametro?.PermitirEditarDescontoJurosMultaTaxa != true,
							exibirFormaPagamentoClienteEditavel,
							editar = renegociacaoEditar
						},
						filtroDatas = new
						{
							dataInicial = primeiroDiaDoMes,
							dataFinal = ultimoDiaDoMes
						},
						renegociacao = renegociacao
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}
		/// <summary>
		/// Fills the defaults for a new renegotiation; a saved one (Codigo &gt; 0) returns
		/// untouched. The percentages come from the company's renegotiation parameters when any
		/// exist, then it sets one instalment, today as both the renegotiation date and the
		/// proposal due date, and 30 days between instalments.
		/// </summary>
		private void PreencherDadosPadrao(
			Renegociacao renegociacao,
			RenegociacaoParametro renegociacaoParametro
		)
		{
			if (renegociacao.Codigo > 0) return;
			if (renegociacaoParametro != null)
			{
				renegociacao.PercentualMulta = renegociacaoParametro.PercentualMulta;
				renegociacao.PercentualJuros = renegociacaoParametro.PercentualJuros;
				renegociacao.PercentualTaxa = renegociacaoParametro.PercentualTaxa;
				renegociacao.PercentualDesconto = renegociacaoParametro.PercentualDesconto;
			}
			renegociacao.QuantidadeParcela = Decimal.One.To<int>();
			renegociacao.Data = renegociacao.DataVencimentoProposta = DateTime.Today;
			renegociacao.DiasIntervaloParcela = 30;
		}

		/// <summary>
		/// Sends the proposal report of each renegotiation by e-mail; the service returns the ones
		/// it could not send, and semErro is true exactly when that list is empty.
		/// </summary>
		[Route("enviarPropostaPorEmail")]
		[HttpPost]
		public IActionResult EnviarPropostaPorEmail([FromBody] List<Renegociacao> renegociacoes)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoVisualizar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();

				var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
				var emailsNaoEnviados = servicoRenegociacao.EnviarEmailRelatorio(renegociacoes);
				return Ok(
					new
					{
						emailsNaoEnviados = emailsNaoEnviados,
						semErro = emailsNaoEnviados.Any() == false
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Builds one PDF holding the proposals of the posted renegotiations and returns it as a
		/// download.
		/// </summary>
		[Route("visualizarProposta")]
		[HttpPost]
		public IActionResult VisualizarProposta([FromBody] List<Renegociacao> renegociacoes)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoVisualizar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();

				var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
				var statusPermitido = new List<StatusRenegociacaoEnum> { StatusRenegociacaoEnum.EfetuandoNegociacao, StatusRenegociacaoEnum.Aberta };
				// Renegotiations in any status other than EfetuandoNegociacao or Aberta are
				// dropped silently, without an error to the client.
				var renegociacoesFiltradas = renegociacoes.Where(c => statusPermitido.Contains(c.Status)).ToList();
				var relatoriosRenegociacao = servicoRenegociacao.GerarESalvaRelatorio(renegociacoesFiltradas);
				var arquivo = obterPdfRelatorios(relatoriosRenegociacao);

				// Adicionar o cabeçalho Content-Disposition
				var contentDisposition = new ContentDispositionHeaderValue("attachment");
				Response.Headers[HeaderNames.ContentDisposition] = contentDisposition.ToString();
				Response.StatusCode = 200;
				contentDisposition.SetHttpFileName(arquivo.Nome ?? "");

				// Retornar o arquivo com o tipo MIME adequado
				return File(arquivo.Conteudo ?? [], "application/pdf", arquivo?.Nome ?? "");
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Merges the report files at each CaminhoRelatorio, in list order, into a single PDF in
		/// the system temp folder, deletes the individual report files and reads the merged file
		/// back through IServicoDeArquivo. An empty list returns a new, empty Arquivo without
		/// touching the disk.
		/// </summary>
		private Arquivo obterPdfRelatorios(List<RenegociacaoRelatorio> relatoriosRenegociacao)
		{
			if (!relatoriosRenegociacao.Any()) return new Arquivo();
			var servicoArquivo = _service.GetRequiredService<IServicoDeArquivo>();
			// NextInt64(100000) yields 0 to 99999; together with the timestamp it separates names
			// in the shared temp folder, giving for example Propostas4217 followed by the
			// formatted time and .pdf.
			var random = Random.Shared.NextInt64(100000);
			var nomeArquivo = $"Propostas{random}{DateTime.Now.ToString("ddMMyyyymmss")}.pdf";
			var caminhoArquivoPdf = Path.Combine(Path.GetTempPath(), nomeArquivo);
			using (var pdfDocumentProcessor = new PdfDocumentProcessor())
			{
				pdfDocumentProcessor.CreateEmptyDocument();
				relatoriosRenegociacao.ForEach(comprovante =>
				{
					pdfDocumentProcessor.AppendDocument(comprovante.CaminhoRelatorio);
				}
				);
				// The merged document is written to disk before the source reports are deleted, so
				// their pages are already saved when the sources go.
				pdfDocumentProcessor.SaveDocument(caminhoArquivoPdf);
				pdfDocumentProcessor.CloseDocument();

				pdfDocumentProcessor.CreateEmptyDocument();
				pdfDocumentProcessor.LoadDocument(caminhoArquivoPdf);
				pdfDocumentProcessor.CloseDocument();

				// Each source report is removed once its pages are in the merged file; the merged
				// file is what gets read and returned.
				relatoriosRenegociacao.ForEach(comprovante =>
				{
					servicoArquivo.DeletarArquivo(comprovante.CaminhoRelatorio);
				}
				);
			}
			return servicoArquivo.LerArquivo(caminhoArquivoPdf);
		}

		/// <summary>
		/// Approves the listed renegotiations for the selected company with the given reason, after
		/// checking ProcessoRenegociacaoCancelar, the same permission used for rejection and
		/// cancellation; success is an empty 200.
		/// </summary>
		[Route("aprovarRenegociacao")]
		[HttpPost]
		public IActionResult AprovarRenegociacao([FromBody] RenegociacaoOperacaoDto renegociacaoOperacaoDto)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoCancelar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
				servicoRenegociacao.AprovarRenegociacao(empresaLocalSelecionada, renegociacaoOperacaoDto.Renegociacoes, renegociacaoOperacaoDto.Motivo);
				return Ok(
				 );
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}


		/// <summary>
		/// Same shape as approval: permission check, then the service rejects the listed
		/// renegotiations for the selected company with the reason.
		/// </summary>
		[Route("reprovacaoRenegociacao")]
		[HttpPost]
		public IActionResult ReprovacaoRenegociacao([FromBody] RenegociacaoOperacaoDto renegociacaoOperacaoDto)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoCancelar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
				servicoRenegociacao.ReprovarRenegociacao(empresaLocalSelecionada, renegociacaoOperacaoDto.Renegociacoes, renegociacaoOperacaoDto.Motivo);
				return Ok(
				 );
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Cancels the listed renegotiations with the reason; unlike approval and rejection, no
		/// company is resolved or passed to the service.
		/// </summary>
		[Route("cancelarRenegociacao")]
		[HttpPost]
		public IActionResult CancelarRenegociacao([FromBody] RenegociacaoOperacaoDto renegociacaoOperacaoDto)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacaoCancelar, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				servicoRenegociacao.CancelarRenegociacao(renegociacaoOperacaoDto.Renegociacoes, renegociacaoOperacaoDto.Motivo);
				return Ok(
				 );
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}
		/// <summary>
		/// renegociacaoId comes from the query string; parcelas, proposals and history are loaded
		/// by three separate service calls and returned together.
		/// </summary>
		[Route("obterParcelasPropostasEHistoriocosRenegociacao")]
		[HttpGet]
		public IActionResult ObterParcelasPropostasEHistoriocosRenegociacao(int renegociacaoId)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				var parcelas = servicoRenegociacao.ObterParcelaRenegociadaPor(renegociacaoId, true);
				var propostas = servicoRenegociacao.ObterPropostasPor(renegociacaoId, true);
				var historicos = servicoRenegociacao.ObterRenegociacaoHistoricos(renegociacaoId, true);

				return Ok(
					new
					{
						parcelas = parcelas,
						propostas = propostas,
						historicos = historicos
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}
		/// <summary>
		/// Searches renegotiations by the posted filter, always asking the service to fill combo
		/// data.
		/// </summary>
		[Route("obterPorFiltro")]
		[HttpPost]
		public IActionResult ObterPorFiltro([FromBody] FiltroRenegociacao filtroRenegociacao)
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var servicoRenegociacao = _service.GetRequiredService<IServicoRenegociacao>();
				filtroRenegociacao.PreencherCombos = true;
				var renegociacoes = servicoRenegociacao.ObterRenegociacaoPor(filtroRenegociacao);
				return Ok(
					new
					{
						renegociacoes = renegociacoes
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Sets up the search screen: combos, general configuration and a current-month date
		/// filter. A missing configuration is replaced by a new ConfiguracaoGeral, and a missing
		/// company gives empresaLocalId 0.
		/// </summary>
		[Route("obterParametrosEDadosAuxiliares")]
		[HttpGet]
		public IActionResult ObterParametrosEDadosAuxiliares()
		{
			try
			{
				_permissao = _service.GetService<IPermissao>();
				_permissao?.TemPermisssao(Seguranca.ProcessoRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
				var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
				var renegociacaoAuxiliaresDto = ObterDadosAuxiliares();
				var parametrosGerais = ObterConfiguracaoGeral() ?? new ConfiguracaoGeral();

				var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
				var hoje = DateTime.Today;
				var primeiroDiaDoMes = hoje.FirstDayOfMonth();
				var ultimoDiaDoMes = hoje.LastDayOfMonth();
				return Ok(
					new
					{
						auxiliares = renegociacaoAuxiliaresDto,
						parametros = parametrosGerais,
						filtroDatas = new
						{
							dataInicial = primeiroDiaDoMes,
							dataFinal = ultimoDiaDoMes,
							empresaLocalId = empresaLocalSelecionada?.Codigo ?? 0
						}
					}
				);
			}
			catch (Exception ex)
			{
				return Conflict(new MensagemErro<string>(ex.Message));
			}
		}

		/// <summary>
		/// Returns null when no general configuration exists; callers supply their own default.
		/// </summary>
		private ConfiguracaoGeral? ObterConfiguracaoGeral()
		{
			var servicoDeConfiguracoesGerais = _service.GetRequiredService<IServicoDeConfiguracoesGerais>();
			return servicoDeConfiguracoesGerais!.Obter();
		}
		private RenegociacaoAuxiliaresFiltroDto ObterDadosAuxiliares()
		{
			var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
			var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
			var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
			var servicoRenegociacao = _service.GetRequiredService<IServicoDeEmpresaLocal>();
			var empresasLocais = servicoDeEmpresaLocal.ObterPor(empresaLocalSelecionada?.BancoDeDados!);
			// Has to run before the flag is read below, because ObterFiliaisUsuario is what sets
			// _exibirSomenteTituloFilialUsuario for this request.
			var filiais = ObterFiliaisUsuario(empresaLocalSelecionada?.BancoDeDados);
			var status = todosOsEnumeradores.ObterTodos<StatusRenegociacaoEnum>();
			var statusNoCombo = status.Select(s => new KeyValuePair<int, string>(s.ID.To<int>(), s.Description)).ToList();
			statusNoCombo.Insert(0, new KeyValuePair<int, string>(0, "Todos"));

			if (_exibirSomenteTituloFilialUsuario)
			{
				var filtroEmpresaLocal = new FiltroEmpresaLocal()
				{
					CodigosDeFilial = filiais.Select(x => x.Codigo).ToList(),
					BancoDeDados = empresaLocalSelecionada!.BancoDeDados
				};
				// Replaces the company list with only the companies whose filial belongs to the
				// connected user.
				empresasLocais = servicoRenegociacao!.ObterPor(filtroEmpresaLocal);
			}
			var renegociacaoAuxiliaresDto = new RenegociacaoAuxiliaresFiltroDto()
			{
				EmpresasLocais = empresasLocais.OrderBy(c => c.Codigo).Select(x => new DadosParaCombo()
				{
					Codigo = x.Codigo.To<string>(),
					Descricao = x.NomeDaEmpresa
				}).ToList(),
				Status = statusNoCombo.Select(s => new DadosParaCombo()
				{
					Codigo = s.Key.ToString(),
					Descricao = s.Value
				}).ToList()
			};
			return renegociacaoAuxiliaresDto;
		}
		/// <summary>
		/// Builds the combos of the edit screen. The proposal payment combo holds only the
		/// partner's methods, while the parcela payment combo holds every receiving method; both
		/// start with "Nenhum". Sim and Nao are keyed by the integer form of true and false.
		/// </summary>
		private RenegociacaoAuxiliaresDto ObterDadosAuxiliaresRenegociacao(Renegociacao renegociacao)
		{
			var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
			var servicoFormasDePagamento = _service.GetRequiredService<ITodasAsFormasDePagamento>();
			var todasAsFormasDePagamento = servicoFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
			todasAsFormasDePagamento.Insert(0, new FormaDePagamento()
			{
				Codigo = string.Empty,
				Descricao = "Nenhum"
			});
			// A null proposal method becomes an empty string so it matches the code of the
			// "Nenhum" entry.
			if (string.IsNullOrEmpty(renegociacao.FormaDePagamentoProposta))
			{
				renegociacao.FormaDePagamentoProposta = string.Empty;
			}
			var comboGerarBoletos = new List<KeyValuePair<int, string>>(){
						new KeyValuePair<int, string>((true).To<int>(), "Sim"),
						new KeyValuePair<int, string>((false).To<int>(), "Nao")
			};
			var vendedores = ObterVendadoresRenegociacao(renegociacao);
			var formasDePagamentoParceiro = ObterFormaDePagamentoParceiro(renegociacao, todasAsFormasDePagamento);
			var renegociacaoAuxiliaresDto = new RenegociacaoAuxiliaresDto()
			{
				Vendedores = vendedores.Select(v => new DadosParaCombo()
				{
					Codigo = v.Codigo.ToString(),
					Descricao = v.Nome
				}).ToList(),
				GerarBoletos = comboGerarBoletos.Select(g => new DadosParaCombo()
				{
					Codigo = g.Key.ToString(),
					Descricao = g.Value
				}).ToList(),
				FormasDePagamentoProposta = formasDePagamentoParceiro.Select(f => new DadosParaCombo()
				{
					Codigo = f.Codigo.ToString(),
					Descricao = f.Descricao
				}).ToList(),
				FormasDePagamentoParcela = todasAsFormasDePagamento.Select(f => new DadosParaCombo()
				{
					Codigo = f.Codigo.ToString(),
					Descricao = f.Descricao
				}).ToList(),
			};
			return renegociacaoAuxiliaresDto;

		}
		/// <summary>
		/// Keeps a method when its code is one of the partner's, equals the renegotiation's current
		/// FormaDePagamento, or is empty ("Nenhum"). With partner codes A and B, the list Nenhum,
		/// A, B, C and current C gives Nenhum, A, B, C. With current D, which is not in the list,
		/// it gives Nenhum, A, B and FormaDePagamento is reset to empty.
		/// </summary>
		private List<FormaDePagamento> ObterFormaDePagamentoParceiro(Renegociacao renegociacao, List<FormaDePagamento> formasDePagamento)
		{
			var servicoFormasPagamentoParceiro = _service.GetRequiredService<ITodasAsFormaDePagamentoParceiro>();
			var codClienteNegociacao = renegociacao.CodigoParceiro;
			// Grouping by CodigoPagamento reduces the partner's records to distinct payment codes.
			var codigoFormaDePagamentoParceiro = servicoFormasPagamentoParceiro.ObterTodasPor(codClienteNegociacao)
													.GroupBy(c => c.CodigoPagamento)
													.Select(c => c.Key);
			var formasDePagamentoFiltradas = formasDePagamento.Where(c => codigoFormaDePagamentoParceiro.Contains(c.Codigo) || c.Codigo == renegociacao.FormaDePagamento || String.IsNullOrEmpty(c.Codigo)).ToList();
			// The "Nenhum" entry is added here only when the incoming list does not already
			// contain an empty code, so it never appears twice.
			if (!formasDePagamento.Exists(c => String.IsNullOrEmpty(c.Codigo)))
			{
				formasDePagamentoFiltradas.Insert(index: 0, new FormaDePagamento()
				{
					Codigo = string.Empty,
					Descricao = "Nenhum"
				});
			}
			renegociacao.FormaDePagamento = formasDePagamento?.FirstOrDefault(c => c.Codigo == renegociacao.FormaDePagamento)?.Codigo ?? string.Empty;
			return formasDePagamentoFiltradas;
		}

		/// <summary>
		/// Collects the distinct sellers of the renegotiated parcelas, loads them and keeps the
		/// active ones; when none is active it returns a single "-Nenhum Vendedor-" entry with code
		/// -1. For example parcelas with sellers 5, 5 and 7 give the ids 5, 7 and -1.
		/// </summary>
		private List<VendedorSap> ObterVendadoresRenegociacao(Renegociacao renegociacao)
		{
			var servicoVendedorSap = _service.GetRequiredService<ITodosOsVendedoresSap>();
			var idVendedores = renegociacao.ParcelaRenegociadas.GroupBy(c => c.CodigoVendedor).Select(c => c.Key).ToList();
			// -1 is the code used for "no seller", so the lookup also covers it.
			idVendedores.Add(-1);
			var vendedores = servicoVendedorSap.ObterPor(idVendedores.ToList(), empresaLocal: null);
			// A seller code of zero or less becomes -1 so the renegotiation matches the
			// placeholder entry.
			renegociacao.CodigoVendedor = renegociacao?.CodigoVendedor <= 0 ? -1 : renegociacao.CodigoVendedor;
			var vendedoresAtivados = vendedores.Where(c => c.Ativo).ToList();
			if (!vendedoresAtivados.Any())
			{
				vendedoresAtivados.Add(new VendedorSap()
				{
					Codigo = -1,
					Nome = "-Nenhum Vendedor-"
				});
			}
			return vendedoresAtivados;

		}
		/// <summary>
		/// Lists the companies of the logged database ordered by Codigo. A positive filial returns
		/// the first one with that CodigoDaFilial; zero returns the lowest code; no match returns
		/// null.
		/// </summary>
		private EmpresaLocal ObterEmpresaLocalSelecionada(int filial = 0)
		{
			var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
			var servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
			var empresaLocalSelecionadas = servicoEmpresaLocal.ObterPor(empresaLocalLogada!.BancoDeDados).OrderBy(e => e.Codigo);
			var empresaLocal = filial > 0 ?
											empresaLocalSelecionadas.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada!.BancoDeDados && e.CodigoDaFilial == filial)
											: empresaLocalSelecionadas.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada!.BancoDeDados);
			return empresaLocal;
		}
		/// <summary>
		/// Sets the branch-restriction flag only when the general parameter asks for it and the
		/// company has multiple filiais enabled. When the flag is on, it returns the database's
		/// filiais linked to the connected user's UserName; otherwise it returns all of them.
		/// </summary>
		private List<Filial> ObterFiliaisUsuario(string bancoDeDados = null)
		{
			var servidoParametroGeral = _service.GetRequiredService<ITodosOsParametrosGerais>();
			var parametroGeral = servidoParametroGeral.Obter();
			_exibirSomenteTituloFilialUsuario = parametroGeral != null && parametroGeral.ExibirSomenteTituloFilialUsuario;
			var detalhesDaEmpresa = _service.GetRequiredService<IDetalhesDaEmpresa>().Obter();
			_exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && detalhesDaEmpresa != null && detalhesDaEmpresa.MultiplasFiliaisAtivada;
			var todasAsFiliais = _service.GetRequiredService<ITodasAsFiliais>();
			var usuarioConectado = _service.GetRequiredService<IUsuarioConectado>();
			var filiais = todasAsFiliais.ObterTodas(bancoDeDados);
			var filiaisUsuario = new List<FilialUsuario>();
			var todasFiliais = new List<Filial>();
			if (_exibirSomenteTituloFilialUsuario)
			{
				var servicoFilialUsuario = _service.GetRequiredService<ITodasFilialUsuario>();
				filiaisUsuario = servicoFilialUsuario.ObterPor(usuarioConectado.UserName);
				todasFiliais = filiais.Where(x => filiaisUsuario.Select(f => f.FilialCodigo).Contains(x.Codigo)).ToList();
			}
			else
			{
				todasFiliais = filiais;
			}
			return todasFiliais;
		}

		/// <summary>
		/// Maps the TipoDeDocumentoDeBoletoEnum entries allowed below, currently NotaFiscalDeSaida
		/// alone, into ObjetoDeDocumento items with the enum value as an int Codigo and its
		/// description.
		/// </summary>
		private static List<ObjetoDeDocumento> ObterTiposObjetos(ITodosOsEnumeradores todosOsEnumeradores)
		{
			var tiposObjetosDisponiveis = new List<TipoDeDocumentoDeBoletoEnum>() {
												  TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
											};
			var listaDeObjetos = new List<ObjetoDeDocumento>();
			var tiposDeObjetosEnumeradorFiltrados = todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>().Where(x => tiposObjetosDisponiveis.Contains(x.ID)).ToList();
			tiposDeObjetosEnumeradorFiltrados.ForEach(
				t =>
				{
					var objetoDeDocumento = new ObjetoDeDocumento()
					{
						Codigo = (int)t.ID,
						Descricao = t.Description
					};
					listaDeObjetos.Add(objetoDeDocumento);
				}
			);
			return listaDeObjetos;

		}

	}
}
