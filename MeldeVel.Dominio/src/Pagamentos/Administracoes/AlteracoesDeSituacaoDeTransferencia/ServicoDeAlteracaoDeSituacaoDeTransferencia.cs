/*
 * Moves selected transfers, either between accounts or to clients, back to situation Gerado,
 * detaches them from their payment orders and records an occurrence carrying the given reason.
 * Both public methods validate the input and load the transfers into one common shape. They then
 * run the shared AlterarSituacao pipeline, which collects a rejection per id that cannot change
 * and processes the rest. The parts that differ per transfer kind are passed in as delegates:
 * which repository updates the situation, and which occurrence key links back to the transfer. All
 * writes happen inside one transaction in AplicarAlteracao.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia
{
    public class ServicoDeAlteracaoDeSituacaoDeTransferencia : IServicoDeAlteracaoDeSituacaoDeTransferencia
    {
        /// <summary>
        /// Compared against the trimmed reason, so surrounding spaces do not count; the occurrence
        /// text also stores the trimmed value.
        /// </summary>
        private const int TamanhoMaximoDoMotivo = 254;

        /// <summary>
        /// The two services are used only to read transfers; the repositories below do all the
        /// writing.
        /// </summary>
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly ITodasTransferenciaEntreConta _todasTransferenciaEntreConta;
        private readonly ITodasAsTransferenciaParaCliente _todasAsTransferenciaParaCliente;
        private readonly ITodasOsPagamentosDaOrdemDePagamento _todasOsPagamentosDaOrdemDePagamento;
        private readonly ITodasAsOrdensDePagamento _todasAsOrdensDePagamento;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly ITodasAsAssinaturasAprovacao _todasAsAssinaturasAprovacao;
        private readonly ITodasOcorrenciasDoPagamento _todasOcorrenciasDoPagamento;
        /// <summary>
        /// Supplies the user name stamped on each occurrence.
        /// </summary>
        private readonly IUsuarioConectado _usuarioConectado;
        /// <summary>
        /// Creates the transaction that wraps every write in AplicarAlteracao.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;

        public ServicoDeAlteracaoDeSituacaoDeTransferencia(
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            ITodasTransferenciaEntreConta todasTransferenciaEntreConta,
            ITodasAsTransferenciaParaCliente todasAsTransferenciaParaCliente,
            ITodasOsPagamentosDaOrdemDePagamento todasOsPagamentosDaOrdemDePagamento,
            ITodasAsOrdensDePagamento todasAsOrdensDePagamento,
            ITodosOsContratos todosOsContratos,
            ITodasAsAssinaturasAprovacao todasAsAssinaturasAprovacao,
            ITodasOcorrenciasDoPagamento todasOcorrenciasDoPagamento,
            IUsuarioConectado usuarioConectado,
            IControleDeTransacao controleDeTransacao)
        {
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _todasTransferenciaEntreConta = todasTransferenciaEntreConta;
            _todasAsTransferenciaParaCliente = todasAsTransferenciaParaCliente;
            _todasOsPagamentosDaOrdemDePagamento = todasOsPagamentosDaOrdemDePagamento;
            _todasAsOrdensDePagamento = todasAsOrdensDePagamento;
            _todosOsContratos = todosOsContratos;
            _todasAsAssinaturasAprovacao = todasAsAssinaturasAprovacao;
            _todasOcorrenciasDoPagamento = todasOcorrenciasDoPagamento;
            _usuarioConectado = usuarioConectado;
            _controleDeTransacao = controleDeTransacao;
        }

        /// <summary>
        /// Returns only the transfers that were not changed, each with a message; an empty list
        /// means every distinct id was processed.
        /// </summary>
        public List<TransferenciaComSituacaoNaoAlterada> AlterarSituacaoDeTransferenciasEntreContas(
            List<int> idsDasTransferencias, string motivo)
        {
            // Validação ocorre antes de qualquer consulta ao banco para rejeitar entradas inválidas de imediato.
            ValidarEntrada(idsDasTransferencias, motivo);

            // Ids are deduplicated before the query, so a repeated id is loaded and processed
            // once.
            var transferencias = ObterTransferenciasEntreContas(idsDasTransferencias);

            return AlterarSituacao(
                idsDasTransferencias,
                transferencias,
                motivo,
                atualizarSituacaoParaGerado: ids => _todasTransferenciaEntreConta.AtualizarSituacao(ids,
                    BoletoSituacao.Gerado),
                vincularOcorrenciaNaTransferencia: (ocorrencia, id) => ocorrencia.ChaveTransferencia = id);
        }

        /// <summary>
        /// Same flow as the inter-account variant, but it reads through the client transfer service
        /// and links each occurrence through ChaveTransferenciaCliente.
        /// </summary>
        public List<TransferenciaComSituacaoNaoAlterada> AlterarSituacaoDeTransferenciasParaCliente(
            List<int> idsDasTransferencias, string motivo)
        {
            // Validação ocorre antes de qualquer consulta ao banco para rejeitar entradas inválidas de imediato.
            ValidarEntrada(idsDasTransferencias, motivo);

            var transferencias = ObterTransferenciasParaCliente(idsDasTransferencias);

            return AlterarSituacao(
                idsDasTransferencias,
                transferencias,
                motivo,
                atualizarSituacaoParaGerado: ids => _todasAsTransferenciaParaCliente.AtualizarSituacao(ids,
                    BoletoSituacao.Gerado),
                vincularOcorrenciaNaTransferencia: (ocorrencia, id) => ocorrencia.ChaveTransferenciaCliente = id);
        }

        /// <summary>
        /// Projects each result into TransferenciaParaAlteracaoDeSituacao so the shared pipeline
        /// handles both transfer kinds alike.
        /// </summary>
        private List<TransferenciaParaAlteracaoDeSituacao> ObterTransferenciasEntreContas(List<int> idsDasTransferencias)
        {
            var filtro = new FiltroTransferenciaEntreConta {ListaDeIds = idsDasTransferencias.Distinct().ToList()};

            return _servicoDeTransferenciaEntreConta.ObterPor(filtro)
                .Select(t => new TransferenciaParaAlteracaoDeSituacao(t.Id, t.NrTransferencia, t.StatusEnum,
                    t.SituacaoEnum, t.ProtocoloPagamentoOnline)).ToList();
        }

        private List<TransferenciaParaAlteracaoDeSituacao> ObterTransferenciasParaCliente(
            List<int> idsDasTransferencias)
        {
            // Ids are deduplicated here too; the result is projected into the same shape as the
            // inter-account transfers.
            return _servicoDeTransferenciaParaCliente.ObterPor(idsDasTransferencias.Distinct().ToList(), false)
                .Select(t => new TransferenciaParaAlteracaoDeSituacao(t.Id, t.NrTransferencia, t.StatusEnum,
                    t.SituacaoEnum, t.ProtocoloPagamentoOnline)).ToList();
        }

        /// <summary>
        /// Rejections pile up in naoAlteradas in stages: ids not found, then rule checks per
        /// transfer, then orders that already have signatures. Each stage only looks at transfers
        /// not yet rejected.
        /// </summary>
        private List<TransferenciaComSituacaoNaoAlterada> AlterarSituacao(
            List<int> idsDasTransferencias,
            List<TransferenciaParaAlteracaoDeSituacao> transferencias,
            string motivo,
            Action<List<int>> atualizarSituacaoParaGerado,
            Action<OcorrenciasDoPagamento, int> vincularOcorrenciaNaTransferencia)
        {
            var naoAlteradas = ObterNaoEncontradas(idsDasTransferencias, transferencias);

            // ObterImpedimento returns null when a transfer is allowed, and those nulls are
            // dropped here.
            naoAlteradas.AddRange(transferencias.Select(ObterImpedimento).Where(i => i != null));

            var candidatas = ObterTransferenciasSemImpedimento(transferencias, naoAlteradas);
            // Stops before any payment-order query when every id was already rejected.
            if (!candidatas.Any()) return naoAlteradas;

            // Payment-order entries are matched by transfer number, not by transfer id.
            var pagamentosDaOrdem = _todasOsPagamentosDaOrdemDePagamento.ObterPorNumerosDeTransferencia(
                candidatas.Select(t => t.NumeroDaTransferencia).ToList());

            var ordensDePagamento = ObterOrdensDePagamento(pagamentosDaOrdem);

            // This check needs the loaded orders, so it can only run after the entries and orders
            // are fetched.
            naoAlteradas.AddRange(ObterImpedimentosPorOrdemComAssinatura(candidatas, pagamentosDaOrdem, ordensDePagamento));

            // Recomputes the apt set after the signature rejections. pagamentosDaOrdem still holds
            // entries of rejected candidates, so AplicarAlteracao asks alteracao for only the
            // entries of the apt transfers.
            var alteracao = new AlteracaoDeSituacao(
                ObterTransferenciasSemImpedimento(candidatas, naoAlteradas),
                pagamentosDaOrdem,
                ordensDePagamento,
                motivo);

            AplicarAlteracao(alteracao, atualizarSituacaoParaGerado, vincularOcorrenciaNaTransferencia);

            return naoAlteradas;
        }

        /// <summary>
        /// Contracts and orders are read, and occurrences are built, before the transaction opens,
        /// so the transaction covers only the writes.
        /// </summary>
        private void AplicarAlteracao(
            AlteracaoDeSituacao alteracao,
            Action<List<int>> atualizarSituacaoParaGerado,
            Action<OcorrenciasDoPagamento, int> vincularOcorrenciaNaTransferencia)
        {
            // Nothing is written when no transfer remains apt.
            if (!alteracao.TransferenciasAptas.Any()) return;

            var pagamentosAptos = alteracao.ObterPagamentosDasTransferenciasAptas();
            var ordensQueVoltamParaAguardandoAprovacao = ObterOrdensQueVoltamParaAguardandoAprovacao(pagamentosAptos,
                alteracao.OrdensDePagamento);

            var ocorrencias = alteracao.TransferenciasAptas
                .Select(t => CriarOcorrencia(t, pagamentosAptos, alteracao.Motivo, vincularOcorrenciaNaTransferencia))
                .ToList();

            // Complete is reached only after all four writes run without throwing; an exception in
            // any of them skips it.
            using (var transacao = _controleDeTransacao.Crie())
            {
                VoltarOrdensParaAguardandoAprovacao(ordensQueVoltamParaAguardandoAprovacao);

                RemoverDaOrdemDePagamento(pagamentosAptos);

                atualizarSituacaoParaGerado(alteracao.TransferenciasAptas.Select(t => t.Id).ToList());

                _todasOcorrenciasDoPagamento.Incluir(ocorrencias);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Invalid input throws instead of being reported in the returned list, so the whole call
        /// aborts before any read.
        /// </summary>
        private static void ValidarEntrada(List<int> idsDasTransferencias, string motivo)
        {
            if (idsDasTransferencias == null || !idsDasTransferencias.Any())
                throw new Exception("Nenhuma transferência selecionada!");

            if (string.IsNullOrWhiteSpace(motivo))
                throw new Exception("Informe o motivo da alteração de situação!");

            // Example: a 260-character reason that is 250 characters after trimming passes; 255
            // trimmed characters fail.
            if (motivo.Trim().Length > TamanhoMaximoDoMotivo)
                throw new Exception(string.Format("O motivo da alteração de situação deve ter no máximo {0} caracteres!",
                    TamanhoMaximoDoMotivo));
        }

        /// <summary>
        /// Distinct ensures a missing id sent twice yields a single "not found" entry.
        /// </summary>
        private static List<TransferenciaComSituacaoNaoAlterada> ObterNaoEncontradas(
            List<int> idsDasTransferencias,
            List<TransferenciaParaAlteracaoDeSituacao> transferencias)
        {
            return idsDasTransferencias.Distinct()
                .Where(id => transferencias.All(t => t.Id != id))
                .Select(id => new TransferenciaComSituacaoNaoAlterada(id,
                    string.Format("Transferência [{0}] não encontrada!", id)))
                .ToList();
        }

        private static List<TransferenciaParaAlteracaoDeSituacao> ObterTransferenciasSemImpedimento(
            List<TransferenciaParaAlteracaoDeSituacao> transferencias,
            List<TransferenciaComSituacaoNaoAlterada> naoAlteradas)
        {
            // A transfer is kept only if no rejection carries its id.
            return transferencias.Where(t => naoAlteradas.All(n => n.Id != t.Id)).ToList();
        }

        private static TransferenciaComSituacaoNaoAlterada ObterImpedimento(TransferenciaParaAlteracaoDeSituacao transferencia)
        {
            var motivo = ObterMensagemDeImpedimento(transferencia);

            // An empty message means the transfer passed every rule.
            return string.IsNullOrEmpty(motivo) ? null : new TransferenciaComSituacaoNaoAlterada(transferencia.Id, motivo);
        }

        /// <summary>
        /// Rules are checked in order and the first match wins. For example, a transfer with a bank
        /// protocol that is also scheduled gets the protocol message. Only
        /// EstaGeradaEVinculadaNaOrdemDePagamento lets it through, and any other state gets the
        /// generic message naming the required Status and Situação.
        /// </summary>
        private static string ObterMensagemDeImpedimento(TransferenciaParaAlteracaoDeSituacao transferencia)
        {
            if (transferencia.PossuiProtocoloDoBanco)
                return
                    $"Transferência [{transferencia.NumeroDaTransferencia}] possui protocolo do banco [{transferencia.ProtocoloDoBanco}]. A regularização deve ser feita pela Consulta de Pagamento Online por API.";

            if (transferencia.EstaAgendadaOuLiquidada)
                return
                    $"Transferência [{transferencia.NumeroDaTransferencia}] está [{transferencia.Situacao.GetDescription()}] no banco. Alteração de situação não permitida.";

            if (transferencia.EstaGeradaEVinculadaNaOrdemDePagamento)
                return string.Empty;

            return
                $"Transferência [{transferencia.NumeroDaTransferencia}] com Status [{transferencia.Status.GetDescription()}] e Situação [{transferencia.Situacao.GetDescription()}]. A alteração de situação só é permitida para Status [{BoletoStatus.Gerado.GetDescription()}] e Situação [{BoletoSituacao.VinculadoOp.GetDescription()}] sem protocolo do banco.";
        }

        private List<OrdemDePagamento.OrdemDePagamento> ObterOrdensDePagamento(
            List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem)
        {
            // Skips the order query when no transfer has a payment-order entry.
            if (!pagamentosDaOrdem.Any()) return new List<OrdemDePagamento.OrdemDePagamento>();

            return _todasAsOrdensDePagamento.ObterPor(
                pagamentosDaOrdem.Select(p => p.CodigoDaOrdemDePagamento).Distinct().ToList());
        }

        /// <summary>
        /// Returns a lazy sequence; the AddRange call in AlterarSituacao enumerates it. The message
        /// lists every signed order of the transfer, for example "[12, 15]".
        /// </summary>
        private static IEnumerable<TransferenciaComSituacaoNaoAlterada> ObterImpedimentosPorOrdemComAssinatura(
            List<TransferenciaParaAlteracaoDeSituacao> candidatas,
            List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem,
            List<OrdemDePagamento.OrdemDePagamento> ordensDePagamento)
        {
            // Codes of the orders that block the change, as decided by
            // PossuiAssinaturaDeAprovacao.
            var codigosDasOrdensComAssinatura = ordensDePagamento
                .Where(PossuiAssinaturaDeAprovacao)
                .Select(o => o.Codigo)
                .ToList();

            return candidatas
                .Select(t => new
                {
                    Transferencia = t,
                    OrdensComAssinatura = ObterCodigosDasOrdens(t, pagamentosDaOrdem)
                        .Where(codigosDasOrdensComAssinatura.Contains)
                        .ToList()
                })
                .Where(x => x.OrdensComAssinatura.Any())
                .Select(x => new TransferenciaComSituacaoNaoAlterada(
                    x.Transferencia.Id,
                    $"Transferência [{x.Transferencia.NumeroDaTransferencia}] está vinculada à Ordem de Pagamento [{string.Join(", ", x.OrdensComAssinatura)}], que já contém assinaturas de aprovação. Alteração de situação não permitida."));
        }

        /// <summary>
        /// Both conditions must hold. For example, an order with 2 signatures but status
        /// AguardandoAprovacao does not block the change.
        /// </summary>
        private static bool PossuiAssinaturaDeAprovacao(OrdemDePagamento.OrdemDePagamento ordemDePagamento)
        {
            return ordemDePagamento.TotalAssinaturas > 0
                   && ordemDePagamento.Status == StatusDaOrdemDePagamentoEnum.Aberto;
        }

        /// <summary>
        /// Limited to orders touched by the apt transfers' entries, and of those only orders whose
        /// bank contract requires order approval. Orders under other contracts keep their status.
        /// </summary>
        private List<OrdemDePagamento.OrdemDePagamento> ObterOrdensQueVoltamParaAguardandoAprovacao(
            List<PagamentoDaOrdemDePagamento> pagamentosAptos,
            List<OrdemDePagamento.OrdemDePagamento> ordensDePagamento)
        {
            var codigosDasOrdensAfetadas = pagamentosAptos.Select(p => p.CodigoDaOrdemDePagamento).Distinct().ToList();

            var ordensAfetadas = ordensDePagamento.Where(o => codigosDasOrdensAfetadas.Contains(o.Codigo)).ToList();
            // Skips the contract query when the apt transfers touch no loaded order.
            if (!ordensAfetadas.Any()) return ordensAfetadas;

            // Contract codes are deduplicated before the query; the result is then narrowed to
            // contracts with an approval type of Ordem or PrevisaoOrdem.
            var codigosDosContratosComAprovacao = _todosOsContratos.ObterPor(
                    ordensAfetadas.Select(o => o.CodigoDoContratoBancario).Distinct().ToArray())
                .Where(c => ExigeAprovacaoDaOrdem(c.TiposDeAprovacoesEnum))
                .Select(c => c.Codigo)
                .ToList();

            return ordensAfetadas.Where(o => codigosDosContratosComAprovacao.Contains(o.CodigoDoContratoBancario))
                .ToList();
        }

        private static bool ExigeAprovacaoDaOrdem(TiposDeAprovacoesEnum tipoDeAprovacao)
        {
            return tipoDeAprovacao == TiposDeAprovacoesEnum.Ordem ||
                   tipoDeAprovacao == TiposDeAprovacoesEnum.PrevisaoOrdem;
        }

        /// <summary>
        /// Clears the signature count, status reason and approval signatures, then persists the
        /// orders.
        /// </summary>
        private void VoltarOrdensParaAguardandoAprovacao(List<OrdemDePagamento.OrdemDePagamento> ordensDePagamento)
        {
            if (!ordensDePagamento.Any()) return;

            ordensDePagamento.ForEach(o =>
            {
                o.TotalAssinaturas = 0;
                o.Status = StatusDaOrdemDePagamentoEnum.AguardandoAprovacao;
                o.Motivo = string.Empty;
            });

            // Signature records are removed by order code converted to string.
            _todasAsAssinaturasAprovacao.RemoverPor(
                ordensDePagamento.Select(o => o.Codigo.ToString()).ToList());

            // Persists the in-memory changes made above to the orders.
            _todasAsOrdensDePagamento.Atualizar(ordensDePagamento);
        }

        private OcorrenciasDoPagamento CriarOcorrencia(
            TransferenciaParaAlteracaoDeSituacao transferencia,
            List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem,
            string motivo,
            Action<OcorrenciasDoPagamento, int> vincularOcorrenciaNaTransferencia)
        {
            // Origin is stored as the integer value of the enum; the timestamp is local time,
            // taken when the occurrence is built before the transaction.
            var ocorrencia = new OcorrenciasDoPagamento
            {
                Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.AlteracaoDeSituacaoDePagamento),
                Ocorrencia = ObterTextoDaOcorrencia(transferencia, pagamentosDaOrdem, motivo),
                UsuarioProcesso = _usuarioConectado.UserName,
                DataProcesso = DateTime.Now
            };

            // The caller-supplied delegate sets the key that links this occurrence to the
            // transfer.
            vincularOcorrenciaNaTransferencia(ocorrencia, transferencia.Id);

            return ocorrencia;
        }

        private static string ObterTextoDaOcorrencia(
            TransferenciaParaAlteracaoDeSituacao transferencia,
            List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem,
            string motivo)
        {
            var codigosDasOrdens = ObterCodigosDasOrdens(transferencia, pagamentosDaOrdem);
            // Example: entries in orders 12 and 15 give "12, 15"; a transfer with no matching
            // entry gets "não localizada".
            var ordens = codigosDasOrdens.Any() ? string.Join(", ", codigosDasOrdens) : "não localizada";

            // The original situation comes from the loaded transfer, so it shows the value before
            // the update.
            return
                $"Situação alterada de [{transferencia.Situacao.GetDescription()}] para [{BoletoSituacao.Gerado.GetDescription()}] e transferência desvinculada da Ordem de Pagamento [{ordens}]. Motivo: {motivo.Trim()}";
        }

        /// <summary>
        /// Entries are matched by transfer number, and duplicate order codes are dropped.
        /// </summary>
        private static List<int> ObterCodigosDasOrdens(
            TransferenciaParaAlteracaoDeSituacao transferencia,
            List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem)
        {
            return pagamentosDaOrdem
                .Where(p => p.NrTransferencia == transferencia.NumeroDaTransferencia)
                .Select(p => p.CodigoDaOrdemDePagamento)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Removes all apt entries in one call, by their own entry codes rather than by order
        /// codes.
        /// </summary>
        private void RemoverDaOrdemDePagamento(List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem)
        {
            if (!pagamentosDaOrdem.Any()) return;

            _todasOsPagamentosDaOrdemDePagamento.Remover(pagamentosDaOrdem.Select(p => p.Codigo).ToList());
        }
    }
}
