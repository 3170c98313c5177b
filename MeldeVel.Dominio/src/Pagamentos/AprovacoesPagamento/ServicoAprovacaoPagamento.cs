/*
 * Approves and rejects payment orders and payment documents (forecasts, transfers between accounts
 * and transfers to customers) under the approval model in force today. Each public method first
 * finds the caller's line in that model. For orders, the pending ones are filtered by contract, by
 * value and by this user's earlier signature. For documents, the list from
 * ObterDisponiveisAprovacao is read again and matched by origin-prefixed code. Signature changes,
 * status or situation changes and history occurrences are written in one transaction. Items left
 * out are reported afterwards by an exception that does not undo the commit.
 */
namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
	using MeldeVel.Dominio.Filiais;
	using MeldeVel.Dominio.Integridade;
	using MeldeVel.Dominio.ParametroGerais;
	using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
	using MeldeVel.Dominio.Pagamentos.Administracoes;
	using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
	using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
	using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
	using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
	using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
	using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
	using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
	using MeldeVel.Dominio.Pagamentos.Contratos;
	using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
	using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
	using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
	using MeldeVel.Infra.Tipos.Extensoes;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public partial class ServicoAprovacaoPagamento : IServicoAprovacaoPagamento
	{
		/// <summary>
		/// Thrown by AprovarOrdemPagamento and ObterDisponiveisAprovacao when
		/// ObterAdmAprovacaoDataAtual finds no model in force. The document methods reach it
		/// through ObterDisponiveisAprovacao.
		/// </summary>
		private const string MenagemModeloDeAprovao = "Nenhum modelo de aprovação configurado para o período vigente!";
		/// <summary>
		/// ObterFiliaisVinculadoAoUsuario returns this instead of an empty result, so the branch
		/// filter always receives at least one code. It is one static list shared by every call.
		/// </summary>
		private static readonly List<int> FiliaisInvalidas = new List<int> { -1 };

		private readonly IServicoAdministracaoAprovacao _servicoAdministracaoAprovacao;
		private readonly IServicoDeOrdemDePagamento _servicoDeOrdemDePagamento;
		private readonly IServicoDoContrato _servicoDoContrato;
		private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
		private readonly ITodasFilialUsuario _todasFilialUsuario;
		private readonly ITodasAsOrdensDePagamento _todasAsOrdensDePagamento;
		private readonly ITodasAsAssinaturasAprovacao _todasAsAssinaturasAprovacao;
		private readonly ITodasOcorrenciasDoPagamento _todasOcorrenciasDoPagamento;
		private readonly IControleDeTransacao _controleDeTransacao;
		/// <summary>
		/// Like the other injected filter fields, this is one shared instance. Each query sets its
		/// properties just before use, so a call reads what it has just set rather than what an
		/// earlier call left.
		/// </summary>
		private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
		private readonly IFiltraOrdemDePagamentoPorStatus _filtraOrdemDePagamentoPorStatus;
		private readonly IFiltraOrdemDePagamentosPorCodigos _filtraOrdemDePagamentosPorCodigos;
		private readonly ITodosOsPagamento _todosOsPagamento;
		private readonly ITodasTransferenciaEntreConta _todasTransferenciaEntreConta;
		private readonly ITodasAsTransferenciaParaCliente _todasAsTransferenciaParaCliente;
		private readonly IFiltroPagamentoPorSituacao _filtroPagamentoPorSituacao;
		private readonly IFiltraTransferenciaEntreContaPorSituacao _filtraTransferenciaEntreContaPorSituacao;
		private readonly IFiltraTransferenciaParaClientePorSituacao _filtraTransferenciaParaClientePorSituacao;

		public ServicoAprovacaoPagamento(IServicoAdministracaoAprovacao servicoAdministracaoAprovacao,
			IServicoDeOrdemDePagamento servicoDeOrdemDePagamento, IServicoDoContrato servicoDoContrato,
			IServicoDeParametrosGerais servicoDeParametrosGerais, ITodasFilialUsuario todasFilialUsuario,
			ITodasAsOrdensDePagamento todasAsOrdensDePagamento, ITodasAsAssinaturasAprovacao todasAsAssinaturasAprovacao,
			ITodasOcorrenciasDoPagamento todasOcorrenciasDoPagamento, IControleDeTransacao controleDeTransacao,
			IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
			IFiltraOrdemDePagamentoPorStatus filtraOrdemDePagamentoPorStatus,
			IFiltraOrdemDePagamentosPorCodigos filtraOrdemDePagamentosPorCodigos,
			ITodosOsPagamento todosOsPagamento, ITodasTransferenciaEntreConta todasTransferenciaEntreConta,
			ITodasAsTransferenciaParaCliente todasAsTransferenciaParaCliente, IFiltroPagamentoPorSituacao filtroPagamentoPorSituacao,
			IFiltraTransferenciaEntreContaPorSituacao filtraTransferenciaEntreContaPorSituacao,
			IFiltraTransferenciaParaClientePorSituacao filtraTransferenciaParaClientePorSituacao)
		{
			_servicoAdministracaoAprovacao = servicoAdministracaoAprovacao;
			_servicoDeOrdemDePagamento = servicoDeOrdemDePagamento;
			_servicoDoContrato = servicoDoContrato;
			_servicoDeParametrosGerais = servicoDeParametrosGerais;
			_todasFilialUsuario = todasFilialUsuario;
			_todasAsOrdensDePagamento = todasAsOrdensDePagamento;
			_todasAsAssinaturasAprovacao = todasAsAssinaturasAprovacao;
			_todasOcorrenciasDoPagamento = todasOcorrenciasDoPagamento;
			_controleDeTransacao = controleDeTransacao;
			_filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
			_filtraOrdemDePagamentoPorStatus = filtraOrdemDePagamentoPorStatus;
			_filtraOrdemDePagamentosPorCodigos = filtraOrdemDePagamentosPorCodigos;
			_todosOsPagamento = todosOsPagamento;
			_todasTransferenciaEntreConta = todasTransferenciaEntreConta;
			_todasAsTransferenciaParaCliente = todasAsTransferenciaParaCliente;
			_filtroPagamentoPorSituacao = filtroPagamentoPorSituacao;
			_filtraTransferenciaEntreContaPorSituacao = filtraTransferenciaEntreContaPorSituacao;
			_filtraTransferenciaParaClientePorSituacao = filtraTransferenciaParaClientePorSituacao;
		}

		/// <summary>
		/// The branches of the approver's model line that the filter's user may see, by the
		/// general parameters.
		/// </summary>
		private List<int> ObterFiliais(FiltroAprovacaoPagamento filtro, AdministracaoAprovacaoLinha aprovacaoUsuario) =>
			ObterFiliaisVinculadoAoUsuario(filtro, aprovacaoUsuario, FiliaisInvalidas, _servicoDeParametrosGerais.Obter(), _todasFilialUsuario.ObterPor(filtro.Usuario));

		/// <summary>
		/// Takes the parameter and the user's branches as arguments and reads nothing from the
		/// service's fields. It intersects the line's branches with the filter's FilialIds when any
		/// are given, and also with the user's own branches when ExibirSomenteTituloFilialUsuario
		/// is on. Example with line branches 1, 2, 3 and user branches 2, 3, 4: filter {3} gives
		/// [3]. An empty filter gives [2, 3] with the parameter on, or [1, 2, 3] with it off.
		/// Filter {4} gives filiaisInvalidas.
		/// </summary>
		private static List<int> ObterFiliaisVinculadoAoUsuario(FiltroAprovacaoPagamento filtro, AdministracaoAprovacaoLinha aprovacaoUsuario, List<int> filiaisInvalidas, ParametroGeral parametro, List<FilialUsuario> filiaisUsuario)
		{
			// With no parameter, or with the restriction off, the user's own branches are ignored
			// and only the approver's model branches count.
			if (parametro == null || !parametro.ExibirSomenteTituloFilialUsuario)
			{
				// With no filter branches, the whole line's branch list is used. The filter can
				// only narrow that list; it never adds a branch the line lacks.
				var filiaisAprovador = filtro.FilialIds.Any()
					? aprovacaoUsuario.Filiais
						.Where(x => filtro.FilialIds.Contains(x.FilialCodigo))
						.Select(x => x.FilialCodigo)
						.ToList()
					: aprovacaoUsuario.Filiais
						.Select(x => x.FilialCodigo)
						.ToList();

				// An empty intersection falls back to filiaisInvalidas rather than returning an
				// empty list.
				return filiaisAprovador.Any() ? filiaisAprovador : filiaisInvalidas;
			}

			var idsFiliaisUsuario = filiaisUsuario
				.Select(f => f.FilialCodigo)
				.ToList();

			// A branch passes only if both the user and the line hold it. Filter branches the user
			// lacks are dropped without error.
			var filiaisPermitidas = filtro.FilialIds.Any()
				? aprovacaoUsuario.Filiais
					.Where(x => idsFiliaisUsuario.Contains(x.FilialCodigo) && filtro.FilialIds.Contains(x.FilialCodigo))
					.Select(x => x.FilialCodigo)
					.ToList()
				: aprovacaoUsuario.Filiais
					.Where(x => idsFiliaisUsuario.Contains(x.FilialCodigo))
					.Select(x => x.FilialCodigo)
					.ToList();

			return filiaisPermitidas.Any() ? filiaisPermitidas : filiaisInvalidas;
		}

		/// <summary>
		/// Works for one model line. Pending orders are re-read and checked by date, then filtered,
		/// then signed in one transaction. Orders dropped on the way are reported by the closing
		/// exception.
		/// </summary>
		public void AprovarOrdemPagamento(List<OrdemDePagamento> ordemDePagamentos, string usuarioAprovador)
		{
			var admAprovacao = _servicoAdministracaoAprovacao.ObterAdmAprovacaoDataAtual();

			if (admAprovacao == null)
				throw new Exception(MenagemModeloDeAprovao);

			// The line is matched by exact user name. If several lines carry the same name, the
			// first one is used.
			var admAprovacaoLinha = admAprovacao.Linhas
				.FirstOrDefault(c => c.Usuario == usuarioAprovador);
			// A user absent from the model, or whose line only allows Previsao, cannot approve
			// orders.
			if (admAprovacaoLinha == null || admAprovacaoLinha.TiposDeAprovacoesEnum == TiposDeAprovacoesEnum.Previsao)
				throw new Exception($"Erro: Usuáro [{usuarioAprovador}] não tem permissão para realizar aprovação para ordens de pagamentos!");

			// Re-reads only the requested orders whose stored status is AguardandoAprovacao. Later
			// checks therefore use stored values, not the caller's objects.
			var ordensParaAprovacoes = ObterOrdensParaApovacoes(ordemDePagamentos);

			// Orders missing from the approvable set are collected here and reported at the end
			// rather than failing the call early.
			var ordensNaoDisponivel = ordemDePagamentos
				.Where(o => !ordensParaAprovacoes
					.Select(x => x.Codigo)
					.Contains(o.Codigo))
				.ToList();

			// Throws only when none of the requested orders is pending. A partly pending request
			// goes on with the pending ones.
			if (!ordensParaAprovacoes.Any())
				throw new Exception("Erro: Nenhuma ordem selecionada está com status disponível para aprovação!");

			// Comparison is by calendar date and includes equality. An order created on the
			// model's start date is rejected too.
			var ordensInvalidas = ordensParaAprovacoes
				.Where(x => x.DataDeCriacao.Date <= admAprovacao.DataVigencia.Date)
				.ToList();

			// Every throw up to and including the value check below happens before anything is
			// written, so the whole request is refused.
			if (ordensInvalidas.Any())
				throw new Exception($"Erro: As ordens de pagamentos [{string.Join(",", ordensInvalidas.Select(x => x.Codigo))}] não podem ser Aprovadas, pois estão com data inferior a data de vigência do modelo de aprovação!!");

			// Each filter in this chain may add orders to ordensNaoDisponivel, so that list must
			// be built before this call and only read after it.
			var ordensDisponiveis = FiltraOrdensDisponivelParaPerfilAprovador(ordensParaAprovacoes, ordensNaoDisponivel, admAprovacaoLinha);

			// Uses <=, so an order whose total equals ValorMinimoOrdem is also rejected. The whole
			// call fails before anything is saved.
			var ordensInvalidasPorValor = ordensParaAprovacoes
				.Where(x => x.ValorTotal <= admAprovacaoLinha.ValorMinimoOrdem)
				.ToList();

			if (ordensInvalidasPorValor.Any())
				throw new Exception($"Erro: As ordens de pagamentos [{string.Join(",", ordensInvalidasPorValor.Select(x => x.Codigo))}] não podem ser Aprovadas, motivo: usuário {usuarioAprovador} não tem permissão para aprová-las.");

			// Only orders that passed the contract, value and signature filters are signed.
			// ordensDisponiveis is the signature filter's output, not the pending list.
			AtualizaSituacaoOrdensParaAprovadas(ordensDisponiveis, admAprovacao, admAprovacaoLinha);

			// This runs after the approvals are saved. The exception reports the skipped orders
			// but does not undo the orders already approved.
			DispararExcessaoParaOrdensNaoAprovadasSeNecessario(ordensNaoDisponivel, admAprovacaoLinha.Usuario);
		}


		/// <summary>
		/// Adds one signature per order, up to QuantidadeAssinaturaOrdem. Each order whose count
		/// equals the quota is opened, and one occurrence is logged per payment. Example with a
		/// quota of 3: an order at 1 goes to 2 and stays pending; an order at 2 goes to 3, becomes
		/// Aberto and gets its occurrences.
		/// </summary>
		private void AtualizaSituacaoOrdensParaAprovadas(List<OrdemDePagamento> ordensParaAprovacao, AdministracaoAprovacao admAprovacao, AdministracaoAprovacaoLinha admAprovacaoLinha)
		{
			var listaDeAssinaturas = new List<AssinaturasAprovacao>();
			var listaOcorrencias = new List<OcorrenciasDoPagamento>();

			foreach (var ordemDePagamento in ordensParaAprovacao)
			{
				// Caps signatures at the model's quota. With a quota of 2 and one signature
				// present, this adds the second signature and the check below then reopens the
				// order.
				if (ordemDePagamento.TotalAssinaturas < admAprovacao.QuantidadeAssinaturaOrdem)
				{
					// The count lives on the order. Atualizar below saves it together with any new
					// status.
					ordemDePagamento.TotalAssinaturas++;

					// Read once per order and used both as DataAssinatura and in the hash input,
					// so the stored date and the hash agree.
					var agora = DateTime.Now;
					// The hash input includes the time to the second. The same user signing the
					// same order in a different second gives a different Assinatura.
					var assinatura = $"{"OP"}{ordemDePagamento.Codigo}{admAprovacaoLinha.Usuario}{agora:ddMMyyyyHHmmss}".ObterCodigoHashMd5();
					// CodigoDocumento uses the same "OP" + Codigo form that
					// FiltraOrdensPorAssinaturas looks up. That lookup keeps this user from
					// signing the same order twice.
					listaDeAssinaturas.Add(new AssinaturasAprovacao
					{
						CodigoDocumento = "OP" + ordemDePagamento.Codigo,
						DataAssinatura = agora,
						NomeUsuario = admAprovacaoLinha.Usuario,
						Assinatura = assinatura
					});
				}

				// This check runs even when no signature was added above. An order that already
				// holds the full count still reopens and gets history entries.
				if (ordemDePagamento.TotalAssinaturas == admAprovacao.QuantidadeAssinaturaOrdem)
				{
					// Aberto takes the order out of AguardandoAprovacao, so
					// ObterOrdensParaApovacoes no longer returns it for approval or rejection.
					ordemDePagamento.Status = StatusDaOrdemDePagamentoEnum.Aberto;
					ordemDePagamento.Pagamentos.ForEach(pagamento =>
					{
						var ocorrencia = new OcorrenciasDoPagamento
						{
							Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.AprovacaoOrdemPagamento),
							Ocorrencia = $"Aprovação de Ordem de Pagamento [{ordemDePagamento.Codigo}]",
							UsuarioProcesso = admAprovacaoLinha.Usuario,
							DataProcesso = DateTime.Now
						};
						AtribuirChaveConformeMeioPagamento(ocorrencia, pagamento);
						listaOcorrencias.Add(ocorrencia);
					});
				}
			}

			// Order updates, signatures and occurrences are written in one transaction. If any
			// write fails before Complete, none of them persist.
			using (var transacao = _controleDeTransacao.Crie())
			{
				// Every order passed in is updated, including those still below the quota, so
				// their raised TotalAssinaturas is stored too.
				_todasAsOrdensDePagamento.Atualizar(ordensParaAprovacao);
				_todasAsAssinaturasAprovacao.Incluir(listaDeAssinaturas);
				_todasOcorrenciasDoPagamento.Incluir(listaOcorrencias);
				transacao.Complete();
			}
		}

		/// <summary>
		/// The filters run in a fixed order: contract, then value, then signature. Each one gets
		/// the previous output and appends its own drops to ordensNaoDisponivel. As a result, order
		/// totals are refreshed only for orders inside the approver's contracts.
		/// </summary>
		private List<OrdemDePagamento> FiltraOrdensDisponivelParaPerfilAprovador(List<OrdemDePagamento> ordensDisponiveis, List<OrdemDePagamento> ordensNaoDisponivel, AdministracaoAprovacaoLinha admAprovacaoLinha)
		{
			var ordensPorContrato = FiltraOrdensPorContrato(ordensDisponiveis, ordensNaoDisponivel, admAprovacaoLinha);
			var ordensPorValor = FiltraOrdensPorValor(ordensPorContrato, ordensNaoDisponivel, admAprovacaoLinha);
			var ordensPorAssinaturas = FiltraOrdensPorAssinaturas(ordensPorValor, ordensNaoDisponivel, admAprovacaoLinha);
			return ordensPorAssinaturas;
		}

		/// <summary>
		/// Raised after the save. The message lists every order dropped at any step, including
		/// those that were not pending when read.
		/// </summary>
		private void DispararExcessaoParaOrdensNaoAprovadasSeNecessario(List<OrdemDePagamento> ordensNaoDisponivel, string usuarioAprovador)
		{
			if (!ordensNaoDisponivel.Any())
				return;

			var mensagem = $"Erro: As ordens [{string.Join(",", ordensNaoDisponivel.Select(c => c.Codigo))}] de pagamento não foram Aprovadas, motivo: usuário [{usuarioAprovador}] não tem permisão para Aprova-las.";
			throw new Exception(mensagem);
		}

		private List<OrdemDePagamento> FiltraOrdensPorAssinaturas(List<OrdemDePagamento> ordensDisponiveis, List<OrdemDePagamento> ordensNaoDisponivel, AdministracaoAprovacaoLinha admAprovacaoLinha)
		{
			// Codes take the form "OP" + Codigo; for example, order 57 becomes "OP57". This is the
			// same form AtualizaSituacaoOrdensParaAprovadas stores.
			var codigosOrdensDePagamentos = ordensDisponiveis
				.Select(c => "OP" + c.Codigo)
				.ToList();

			var assinaturas = _todasAsAssinaturasAprovacao
				.ObterPor(codigosOrdensDePagamentos, admAprovacaoLinha.Usuario);

			// Keeps only the orders that have no stored signature from this approver, matched on
			// the "OP" + Codigo document code. These are the orders still open to this user's
			// signature.
			var ordensJaAssinadas = ordensDisponiveis
				.Where(o => !assinaturas
					.Select(a => a.CodigoDocumento)
					.Contains("OP" + o.Codigo))
				.ToList();

			// Orders this approver has already signed are appended to the caller's list instead of
			// being returned. The caller reports them in a single exception after approving the
			// rest.
			ordensNaoDisponivel.AddRange(ordensDisponiveis
				.Where(o => assinaturas
					.Select(a => a.CodigoDocumento)
					.Contains("OP" + o.Codigo)));

			return ordensJaAssinadas;
		}

		/// <summary>
		/// Origin prefixes of documents. A document's code is its prefix plus CodigoChave; for
		/// example, a forecast with key 123 is "PRE123". The prefix is used for signature lookup
		/// and matching, and it also routes updates and occurrence keys.
		/// </summary>
		private const string OrigemPrevisao = "PRE";
		private const string OrigemTransferenciaEntreContas = "TEC";
		private const string OrigemTransferenciaParaCliente = "TPC";

		/// <summary>
		/// The payment forecasts and transfers waiting for approval that the filter's user may
		/// approve: of the contracts of his branches, within his forecast limits, not signed by
		/// him yet. A user with no forecast approval in the model in force gets none.
		/// </summary>
		public List<DocumentoAprovacaoPagamento> ObterDisponiveisAprovacao(FiltroAprovacaoPagamento filtro)
		{
			// The document flow checks the model here. AprovarDocumentos and ReprovarDocumentos
			// reach this method through ObterDocumentosDoAprovador and rely on this check.
			var admAprovacao = _servicoAdministracaoAprovacao.ObterAdmAprovacaoDataAtual();
			if (admAprovacao == null)
				throw new Exception(MenagemModeloDeAprovao);

			var admAprovacaoLinha = admAprovacao.Linhas.FirstOrDefault(c => c.Usuario == filtro.Usuario);
			// A missing line, or a line typed neither Previsao nor PrevisaoOrdem, yields an empty
			// list rather than an error. ObterDocumentosDoAprovador then throws its "nothing
			// available" message.
			if (admAprovacaoLinha == null || !AprovaPrevisao(admAprovacaoLinha.TiposDeAprovacoesEnum))
				return new List<DocumentoAprovacaoPagamento>();

			// The shared branch filter takes the line's branches that the filter's user may see.
			// The contract query then gives the contract codes that the documents must belong to.
			_filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = ObterFiliais(filtro, admAprovacaoLinha);
			var contratos = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, false)
				.Select(c => c.Codigo).ToList();
			// With no situations in the filter, only documents in AguardandoAprovacao are read.
			// The same list drives all three sources.
			var situacoes = filtro.SituacaoIds.Any() ? filtro.SituacaoIds : new List<int> { (int)BoletoSituacao.AguardandoAprovacao };

			var documentos = new List<DocumentoAprovacaoPagamento>();
			if (filtro.OrigemAprovacao == EnumOrigemAprovacaoPagamento.Todos || filtro.OrigemAprovacao == EnumOrigemAprovacaoPagamento.PrevisaoPagamento)
			{
				_filtroPagamentoPorSituacao.SituacaoIds = situacoes;
				documentos.AddRange(_todosOsPagamento.ObterPor(_filtroPagamentoPorSituacao).Select(ObterDocumento));
			}
			if (filtro.OrigemAprovacao == EnumOrigemAprovacaoPagamento.Todos || filtro.OrigemAprovacao == EnumOrigemAprovacaoPagamento.TransferenciaEntreContas)
			{
				_filtraTransferenciaEntreContaPorSituacao.ListaDeSituacao = situacoes;
				documentos.AddRange(_todasTransferenciaEntreConta.ObterPor(_filtraTransferenciaEntreContaPorSituacao).Select(ObterDocumento));
			}
			if (filtro.OrigemAprovacao == EnumOrigemAprovacaoPagamento.Todos || filtro.OrigemAprovacao == EnumOrigemAprovacaoPagamento.TransferenciaParaCliente)
			{
				_filtraTransferenciaParaClientePorSituacao.ListaDeSituacao = situacoes;
				documentos.AddRange(_todasAsTransferenciaParaCliente.ObterPor(_filtraTransferenciaParaClientePorSituacao).Select(ObterDocumento));
			}

			// Contract membership compares ContratoOrigem parsed to int. The line's forecast range
			// is inclusive at both ends and applies to transfers as well as forecasts. Dates
			// compare by day, so with a start on day 1 and an end on day 10, due dates on both
			// days are kept. A ContratoCodigo of 0 or an empty ParceiroCodigo means no
			// restriction.
			documentos = documentos.Where(d => contratos.Contains(d.ContratoOrigem.To<int>())
			                                   && d.TotalPagamento <= admAprovacaoLinha.ValorLimitePrevisao
			                                   && d.TotalPagamento >= admAprovacaoLinha.ValorMinimoPrevisao
			                                   && (!filtro.DataDeInicio.HasValue || d.DataVencimento.Date >= filtro.DataDeInicio.Value.Date)
			                                   && (!filtro.DataDeTermino.HasValue || d.DataVencimento.Date <= filtro.DataDeTermino.Value.Date)
			                                   && (string.IsNullOrEmpty(filtro.ParceiroCodigo) || d.ParceiroCodigo == filtro.ParceiroCodigo)
			                                   && (filtro.ContratoCodigo == 0 || d.ContratoOrigem == filtro.ContratoCodigo.ToString()))
				.ToList();

			// Signatures are read only for this user, so a document signed by another approver
			// stays available to this one.
			var assinados = _todasAsAssinaturasAprovacao.ObterPor(documentos.Select(CodigoDoDocumento).ToList(), admAprovacaoLinha.Usuario)
				.Select(a => a.CodigoDocumento).ToList();
			return documentos.Where(d => !assinados.Contains(CodigoDoDocumento(d))).ToList();
		}

		/// <summary>
		/// The approver signs the documents still available to him; one that reaches the model's
		/// number of forecast signatures goes on as generated. Documents he may not sign are
		/// reported after the others are saved.
		/// </summary>
		public void AprovarDocumentos(List<DocumentoAprovacaoPagamento> documentos, string usuarioAprovador)
		{
			// No null check is made here, because the next call goes through
			// ObterDisponiveisAprovacao, which throws when no model is in force.
			var admAprovacao = _servicoAdministracaoAprovacao.ObterAdmAprovacaoDataAtual();
			// paraAprovar holds freshly read documents, not the caller's objects, so their
			// signature counts come from storage.
			var (paraAprovar, naoDisponiveis) = ObterDocumentosDoAprovador(documentos, usuarioAprovador, "aprovação");

			// One timestamp serves the whole batch. The hash input still differs per document
			// because it starts with the document code.
			var agora = DateTime.Now;
			var assinaturas = paraAprovar.Select(d => new AssinaturasAprovacao
			{
				CodigoDocumento = CodigoDoDocumento(d),
				DataAssinatura = agora,
				NomeUsuario = usuarioAprovador,
				Assinatura = $"{CodigoDoDocumento(d)}{usuarioAprovador}{agora:ddMMyyyyHHmmss}".ObterCodigoHashMd5()
			}).ToList();
			// Each selected document gains one signature. Example with
			// QuantidadeAssinaturaPrevisao 2: a forecast stored with 1 reaches 2 and is approved;
			// one stored with 0 reaches 1 and only records the signature.
			paraAprovar.ForEach(d => d.Assinaturas++);
			var aprovados = paraAprovar.Where(d => d.Assinaturas >= admAprovacao.QuantidadeAssinaturaPrevisao).ToList();

			using (var transacao = _controleDeTransacao.Crie())
			{
				// All forecasts in paraAprovar have their new count saved. Only documents in
				// aprovados, of any origin, move to Gerado.
				AtualizarDocumentos(paraAprovar, aprovados, BoletoSituacao.Gerado);
				_todasAsAssinaturasAprovacao.Incluir(assinaturas);
				// Occurrences are written only for the documents that reached the quota.
				_todasOcorrenciasDoPagamento.Incluir(ObterOcorrencias(aprovados, $"Aprovação de Previsão de Pagamento, situação [{BoletoSituacao.Gerado.GetDescription()}]", usuarioAprovador));
				transacao.Complete();
			}

			// Runs after the commit. The exception lists the sent documents that were not
			// available, and it does not undo the approvals.
			DispararExcessaoParaDocumentosNaoProcessados(naoDisponiveis, usuarioAprovador, "Aprovados");
		}

		/// <summary>
		/// The approver rejects the documents still available to him, with the reason in their
		/// history; their signatures are dropped.
		/// </summary>
		public void ReprovarDocumentos(List<DocumentoAprovacaoPagamento> documentos, string usuarioAprovador, string motivoReprovacao)
		{
			// Rejection requires the same availability as approval: the document must be in this
			// user's current list, which also means he has not signed it yet.
			var (paraReprovar, naoDisponiveis) = ObterDocumentosDoAprovador(documentos, usuarioAprovador, "reprovação");
			// The count is reset so that AtualizarDocumentos stores zero for the rejected
			// forecasts.
			paraReprovar.ForEach(d => d.Assinaturas = 0);

			using (var transacao = _controleDeTransacao.Crie())
			{
				// Every selected document, of any origin, moves to Rejeitado.
				AtualizarDocumentos(paraReprovar, paraReprovar, BoletoSituacao.Rejeitado);
				// Removes the signatures stored under the rejected documents' codes, so signature
				// lookups for those codes find none afterwards.
				_todasAsAssinaturasAprovacao.RemoverPor(paraReprovar.Select(CodigoDoDocumento).ToList());
				_todasOcorrenciasDoPagamento.Incluir(ObterOcorrencias(paraReprovar, $"Previsão de Pagamento reprovada, motivo: {motivoReprovacao}", usuarioAprovador));
				transacao.Complete();
			}

			DispararExcessaoParaDocumentosNaoProcessados(naoDisponiveis, usuarioAprovador, "Reprovados");
		}

		/// <summary>
		/// Lines typed Previsao or PrevisaoOrdem may work on documents. The order methods refuse
		/// only Previsao, so PrevisaoOrdem may do both.
		/// </summary>
		private static bool AprovaPrevisao(TiposDeAprovacoesEnum tipoDeAprovacao) =>
			tipoDeAprovacao == TiposDeAprovacoesEnum.Previsao || tipoDeAprovacao == TiposDeAprovacoesEnum.PrevisaoOrdem;

		/// <summary>
		/// Concatenates the origin prefix and the key; for example, "TEC" and 45 give "TEC45".
		/// Because the prefixes differ, keys from different origins never share a code.
		/// </summary>
		private static string CodigoDoDocumento(DocumentoAprovacaoPagamento documento) => documento.OrigemPag + documento.CodigoChave;

		/// <summary>
		/// Splits the documents sent into those available to the approver now, as read again, and
		/// those that are not.
		/// </summary>
		private (List<DocumentoAprovacaoPagamento>, List<DocumentoAprovacaoPagamento>) ObterDocumentosDoAprovador(List<DocumentoAprovacaoPagamento> documentos, string usuarioAprovador, string operacao)
		{
			// The available list is read again with only Usuario set, so the other filter values
			// stay at their defaults.
			var disponiveis = ObterDisponiveisAprovacao(new FiltroAprovacaoPagamento { Usuario = usuarioAprovador });
			var codigos = documentos.Select(CodigoDoDocumento).ToList();
			var selecionados = disponiveis.Where(d => codigos.Contains(CodigoDoDocumento(d))).ToList();
			// Throws before any write when none of the sent documents is available.
			if (!selecionados.Any())
				throw new Exception($"Erro: Nenhum documento selecionado está disponível para {operacao} do usuário [{usuarioAprovador}]!");

			// Sent documents whose code is not among the available ones are kept for the closing
			// exception.
			var naoDisponiveis = documentos.Where(d => !selecionados.Exists(s => CodigoDoDocumento(s) == CodigoDoDocumento(d))).ToList();
			return (selecionados, naoDisponiveis);
		}

		/// <summary>
		/// Forecasts keep their signature count; the documents in comSituacao take the situation.
		/// </summary>
		private void AtualizarDocumentos(List<DocumentoAprovacaoPagamento> documentos, List<DocumentoAprovacaoPagamento> comSituacao, BoletoSituacao situacao)
		{
			// Only forecasts carry a stored signature count. Every forecast in documentos gets it,
			// while the situation is set only on those also in comSituacao.
			var previsoes = documentos.Where(d => d.OrigemPag == OrigemPrevisao).ToList();
			if (previsoes.Any())
			{
				// Keys are widened back to long to query payments by BoletoId.
				var pagamentos = _todosOsPagamento.ObterPor(previsoes.Select(d => (long)d.CodigoChave).ToList());
				pagamentos.ForEach(p =>
				{
					p.QuantidadeAssinaturas = previsoes.First(d => d.CodigoChave == p.BoletoId).Assinaturas;
					if (comSituacao.Exists(d => d.OrigemPag == OrigemPrevisao && d.CodigoChave == p.BoletoId))
						p.BoletoSituacao = situacao;
				});
				// Situation and signature count are written together for the loaded payments.
				_todosOsPagamento.AtualizarSituacaoEAssinaturas(pagamentos);
			}

			// Transfers keep no count here. Only those in comSituacao are written, and only their
			// situation.
			var transferenciasEntreContas = comSituacao.Where(d => d.OrigemPag == OrigemTransferenciaEntreContas).Select(d => d.CodigoChave).ToList();
			if (transferenciasEntreContas.Any())
				_todasTransferenciaEntreConta.AtualizarSituacao(transferenciasEntreContas, situacao);

			var transferenciasParaCliente = comSituacao.Where(d => d.OrigemPag == OrigemTransferenciaParaCliente).Select(d => d.CodigoChave).ToList();
			if (transferenciasParaCliente.Any())
				_todasAsTransferenciaParaCliente.AtualizarSituacao(transferenciasParaCliente, situacao);
		}

		/// <summary>
		/// Builds one occurrence per document with the same text and user. The key field matching
		/// the document's origin gets CodigoChave, and the other two get 0.
		/// </summary>
		private static List<OcorrenciasDoPagamento> ObterOcorrencias(List<DocumentoAprovacaoPagamento> documentos, string ocorrencia, string usuario) =>
			documentos.Select(d => new OcorrenciasDoPagamento
			{
				Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.AlteracaoDeSituacaoDePagamento),
				Ocorrencia = ocorrencia,
				UsuarioProcesso = usuario,
				DataProcesso = DateTime.Now,
				ChaveBoleto = d.OrigemPag == OrigemPrevisao ? d.CodigoChave : 0,
				ChaveTransferencia = d.OrigemPag == OrigemTransferenciaEntreContas ? d.CodigoChave : 0,
				ChaveTransferenciaCliente = d.OrigemPag == OrigemTransferenciaParaCliente ? d.CodigoChave : 0
			}).ToList();

		/// <summary>
		/// Raised only when some sent document was not processed. By then the others are already
		/// committed.
		/// </summary>
		private static void DispararExcessaoParaDocumentosNaoProcessados(List<DocumentoAprovacaoPagamento> documentos, string usuarioAprovador, string operacao)
		{
			if (!documentos.Any())
				return;

			throw new Exception($"Erro: Os documentos [{string.Join(",", documentos.Select(CodigoDoDocumento))}] de pagamento não foram {operacao}, motivo: usuário [{usuarioAprovador}] não tem permisão para eles ou já os assinou.");
		}

		/// <summary>
		/// Maps a stored forecast to the shared document shape. BoletoId is cast to int for
		/// CodigoChave, and a missing DataCriacao becomes DateTime.MinValue.
		/// </summary>
		private static DocumentoAprovacaoPagamento ObterDocumento(Pagamento pagamento) => new DocumentoAprovacaoPagamento
		{
			CodigoChave = (int)pagamento.BoletoId,
			Numero = pagamento.NumeroDoDocumento,
			OrigemPag = OrigemPrevisao,
			ContratoOrigem = pagamento.CodigoDoContrato.ToString(),
			Status = pagamento.Status.GetDescription(),
			Situacao = pagamento.BoletoSituacao.GetDescription(),
			SituacaoEnum = pagamento.BoletoSituacao,
			Assinaturas = pagamento.QuantidadeAssinaturas,
			DataGeracao = pagamento.DataCriacao ?? DateTime.MinValue,
			DataLancamento = pagamento.DataDaTransf,
			DataVencimento = pagamento.Vencimento,
			MeioDePagamento = pagamento.FormaDePagamentoNome,
			TotalPagamento = pagamento.TotalPagamento,
			BancoCodigo = pagamento.CodigoBanco,
			NumeroAgencia = pagamento.NumeroDaAgencia,
			NumeroDaConta = pagamento.NumeroDaConta,
			ChavePix = pagamento.ChavePix,
			TxIdPix = pagamento.TxIdPix,
			QrCodePix = pagamento.QrCodePix,
			ParceiroCodigo = pagamento.ParceiroCodigo,
			ParceiroNome = pagamento.ParceiroNome,
			NomeTerceiro = pagamento.NomeDoTerceiro,
			InscricaoTerceiro = pagamento.InscricaoTerceiro,
			CodigoBarras = pagamento.CodigoBarras,
			LinhaDigitavel = pagamento.LinhaDigitavel,
			CodigoReceita = pagamento.CodigoDaReceita,
			IdentificadorFgts = pagamento.IdentificadorFgts,
			ValorPrincipal = pagamento.VlrPrincipDarf,
			ValorMulta = pagamento.VlrMultaDarf,
			ValorJuros = pagamento.VlrJuroDarf,
			Filial = pagamento.FilialId.ToString(),
			ContasPagar = pagamento.ContaPagarId,
			DataPagamento = pagamento.DataPagamento,
			Observacao = pagamento.Observacao,
			CentrosDeCusto = pagamento.CentrosDeCusto,
			DonoTitularNome = pagamento.DonoTitularNome,
			Usuario = pagamento.Usuario,
			NumeroDaNota = pagamento.NumeroDaNota
		};

		/// <summary>
		/// DataVencimento takes the transfer date, so the due-date filter in
		/// ObterDisponiveisAprovacao applies to that date. DataGeracao falls back to DataLancamento
		/// when no payment creation date is set.
		/// </summary>
		private static DocumentoAprovacaoPagamento ObterDocumento(TransferenciaEntreConta transferencia) => new DocumentoAprovacaoPagamento
		{
			CodigoChave = transferencia.Id,
			Numero = transferencia.NrTransferencia,
			OrigemPag = OrigemTransferenciaEntreContas,
			ContratoOrigem = transferencia.ContratoOrigem.ToString(),
			ContratoDestino = transferencia.ContratoDestino.ToString(),
			BancoOrigem = transferencia.SacadoBancoCodigo,
			AgenciaOrigem = transferencia.SacadoBancoAgencia,
			ContaOrigem = transferencia.SacadoBancoConta,
			Status = transferencia.StatusEnum.GetDescription(),
			Situacao = transferencia.SituacaoEnum.GetDescription(),
			SituacaoEnum = transferencia.SituacaoEnum,
			DataGeracao = transferencia.DataCriacaoPagamento ?? transferencia.DataLancamento,
			DataLancamento = transferencia.DataLancamento,
			DataVencimento = transferencia.DataTransferencia,
			TotalPagamento = transferencia.ValorDaTransferencia,
			BancoCodigo = transferencia.FavorecidoBanco,
			NumeroAgencia = transferencia.FavorecidoAgencia,
			NumeroDaConta = transferencia.FavorecidoConta,
			NumeroDaContaNome = transferencia.FavorecidoContaNome,
			ParceiroNome = transferencia.FavorecidoNome,
			ValorExtenso = transferencia.ValorPorExtenso,
			Observacao = transferencia.Observacao,
			Usuario = transferencia.Usuario
		};

		/// <summary>
		/// Same shape as a transfer between accounts, but with the customer as partner, so
		/// ParceiroCodigo filtering applies to CodigoCliente. No destination contract is set.
		/// </summary>
		private static DocumentoAprovacaoPagamento ObterDocumento(TransferenciaParaCliente transferencia) => new DocumentoAprovacaoPagamento
		{
			CodigoChave = transferencia.Id,
			Numero = transferencia.NrTransferencia,
			OrigemPag = OrigemTransferenciaParaCliente,
			ContratoOrigem = transferencia.ContratoOrigem.ToString(),
			BancoOrigem = transferencia.SacadoBancoCodigo,
			AgenciaOrigem = transferencia.SacadoBancoAgencia,
			ContaOrigem = transferencia.SacadoBancoConta,
			Status = transferencia.StatusEnum.GetDescription(),
			Situacao = transferencia.SituacaoEnum.GetDescription(),
			SituacaoEnum = transferencia.SituacaoEnum,
			DataGeracao = transferencia.DataCriacaoPagamento ?? transferencia.DataLancamento,
			DataLancamento = transferencia.DataLancamento,
			DataVencimento = transferencia.DataTransferencia,
			TotalPagamento = transferencia.ValorDaTransferencia,
			BancoCodigo = transferencia.FavorecidoBanco,
			NumeroAgencia = transferencia.FavorecidoAgencia,
			NumeroDaConta = transferencia.FavorecidoConta,
			ChavePix = transferencia.ChavePix,
			TxIdPix = transferencia.TxIdPix,
			ParceiroCodigo = transferencia.CodigoCliente,
			ParceiroNome = transferencia.NomeCliente,
			ValorExtenso = transferencia.ValorPorExtenso,
			DataPagamento = transferencia.DataDoPagamento,
			Observacao = transferencia.Observacao,
			Usuario = transferencia.Usuario
		};
	}
}
