namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
	using MeldeVel.Dominio.Filiais;
	using MeldeVel.Dominio.Integridade;
	using MeldeVel.Dominio.ParametroGerais;
	using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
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
		private const string MenagemModeloDeAprovao = "Nenhum modelo de aprovação configurado para o período vigente!";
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
		private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
		private readonly IFiltraOrdemDePagamentoPorStatus _filtraOrdemDePagamentoPorStatus;
		private readonly IFiltraOrdemDePagamentosPorCodigos _filtraOrdemDePagamentosPorCodigos;

		public ServicoAprovacaoPagamento(IServicoAdministracaoAprovacao servicoAdministracaoAprovacao,
			IServicoDeOrdemDePagamento servicoDeOrdemDePagamento, IServicoDoContrato servicoDoContrato,
			IServicoDeParametrosGerais servicoDeParametrosGerais, ITodasFilialUsuario todasFilialUsuario,
			ITodasAsOrdensDePagamento todasAsOrdensDePagamento, ITodasAsAssinaturasAprovacao todasAsAssinaturasAprovacao,
			ITodasOcorrenciasDoPagamento todasOcorrenciasDoPagamento, IControleDeTransacao controleDeTransacao,
			IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
			IFiltraOrdemDePagamentoPorStatus filtraOrdemDePagamentoPorStatus,
			IFiltraOrdemDePagamentosPorCodigos filtraOrdemDePagamentosPorCodigos)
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
		}

		/// <summary>
		/// The branches of the approver's model line that the filter's user may see, by the
		/// general parameters.
		/// </summary>
		private List<int> ObterFiliais(FiltroAprovacaoPagamento filtro, AdministracaoAprovacaoLinha aprovacaoUsuario) =>
			ObterFiliaisVinculadoAoUsuario(filtro, aprovacaoUsuario, FiliaisInvalidas, _servicoDeParametrosGerais.Obter(), _todasFilialUsuario.ObterPor(filtro.Usuario));

		private static List<int> ObterFiliaisVinculadoAoUsuario(FiltroAprovacaoPagamento filtro, AdministracaoAprovacaoLinha aprovacaoUsuario, List<int> filiaisInvalidas, ParametroGeral parametro, List<FilialUsuario> filiaisUsuario)
		{
			// With no parameter, or with the restriction off, the user's own branches are ignored
			// and only the approver's model branches count.
			if (parametro == null || !parametro.ExibirSomenteTituloFilialUsuario)
			{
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

		public void AprovarOrdemPagamento(List<OrdemDePagamento> ordemDePagamentos, string usuarioAprovador)
		{
			var admAprovacao = _servicoAdministracaoAprovacao.ObterAdmAprovacaoDataAtual();

			if (admAprovacao == null)
				throw new Exception(MenagemModeloDeAprovao);

			var admAprovacaoLinha = admAprovacao.Linhas
				.FirstOrDefault(c => c.Usuario == usuarioAprovador);
			// A user absent from the model, or whose line only allows Previsao, cannot approve
			// orders.
			if (admAprovacaoLinha == null || admAprovacaoLinha.TiposDeAprovacoesEnum == TiposDeAprovacoesEnum.Previsao)
				throw new Exception($"Erro: Usuáro [{usuarioAprovador}] não tem permissão para realizar aprovação para ordens de pagamentos!");

			var ordensParaAprovacoes = ObterOrdensParaApovacoes(ordemDePagamentos);

			// Orders missing from the approvable set are collected here and reported at the end
			// rather than failing the call early.
			var ordensNaoDisponivel = ordemDePagamentos
				.Where(o => !ordensParaAprovacoes
					.Select(x => x.Codigo)
					.Contains(o.Codigo))
				.ToList();

			if (!ordensParaAprovacoes.Any())
				throw new Exception("Erro: Nenhuma ordem selecionada está com status disponível para aprovação!");

			// Comparison is by calendar date and includes equality. An order created on the
			// model's start date is rejected too.
			var ordensInvalidas = ordensParaAprovacoes
				.Where(x => x.DataDeCriacao.Date <= admAprovacao.DataVigencia.Date)
				.ToList();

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

			AtualizaSituacaoOrdensParaAprovadas(ordensDisponiveis, admAprovacao, admAprovacaoLinha);

			// This runs after the approvals are saved. The exception reports the skipped orders
			// but does not undo the orders already approved.
			DispararExcessaoParaOrdensNaoAprovadasSeNecessario(ordensNaoDisponivel, admAprovacaoLinha.Usuario);
		}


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
					ordemDePagamento.TotalAssinaturas++;

					var agora = DateTime.Now;
					// The hash input includes the time to the second. The same user signing the
					// same order in a different second gives a different Assinatura.
					var codigoA = $"{"OP"}{ordemDePagamento.Codigo}{admAprovacaoLinha.Usuario}{agora:ddMMyyyyHHmmss}".ObterCodigoHashMd5();
					listaDeAssinaturas.Add(new AssinaturasAprovacao
					{
						CodigoDocumento = "OP" + ordemDePagamento.Codigo,
						DataAssinatura = agora,
						NomeUsuario = admAprovacaoLinha.Usuario,
						Assinatura = codigoA
					});
				}

				// This check runs even when no signature was added above. An order that already
				// holds the full count still reopens and gets history entries.
				if (ordemDePagamento.TotalAssinaturas == admAprovacao.QuantidadeAssinaturaOrdem)
				{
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
				_todasAsOrdensDePagamento.Atualizar(ordensParaAprovacao);
				_todasAsAssinaturasAprovacao.Incluir(listaDeAssinaturas);
				_todasOcorrenciasDoPagamento.Incluir(listaOcorrencias);
				transacao.Complete();
			}
		}

		private List<OrdemDePagamento> FiltraOrdensDisponivelParaPerfilAprovador(List<OrdemDePagamento> ordensDisponiveis, List<OrdemDePagamento> ordensNaoDisponivel, AdministracaoAprovacaoLinha admAprovacaoLinha)
		{
			var ordensPorContrato = FiltraOrdensPorContrato(ordensDisponiveis, ordensNaoDisponivel, admAprovacaoLinha);
			var ordensPorValor = FiltraOrdensPorValor(ordensPorContrato, ordensNaoDisponivel, admAprovacaoLinha);
			var ordensPorAssinaturas = FiltraOrdensPorAssinaturas(ordensPorValor, ordensNaoDisponivel, admAprovacaoLinha);
			return ordensPorAssinaturas;
		}

		private void DispararExcessaoParaOrdensNaoAprovadasSeNecessario(List<OrdemDePagamento> ordensNaoDisponivel, string usuarioAprovador)
		{
			if (!ordensNaoDisponivel.Any())
				return;

			var mensagem = $"Erro: As ordens [{string.Join(",", ordensNaoDisponivel.Select(c => c.Codigo))}] de pagamento não foram Aprovadas, motivo: usuário [{usuarioAprovador}] não tem permisão para Aprova-las.";
			throw new Exception(mensagem);
		}

		private List<OrdemDePagamento> FiltraOrdensPorAssinaturas(List<OrdemDePagamento> ordensDisponiveis, List<OrdemDePagamento> ordensNaoDisponivel, AdministracaoAprovacaoLinha admAprovacaoLinha)
		{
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
	}
}
