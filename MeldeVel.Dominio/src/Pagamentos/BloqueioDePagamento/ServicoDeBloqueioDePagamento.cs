/*
 * Keeps boletos and two kinds of transfer from being processed twice at once by setting them to
 * EmProcessamento and writing a lock log. ValidarSePodeProcessar finds which given payments are
 * stored in one of the given situations, reads their lock logs and throws while a lock is younger
 * than TempoDeBloqueioEmMinutos. Bloquear sets EmProcessamento and logs; Desbloquear puts each
 * payment still in EmProcessamento back to the SituacaoAnterior it carries and logs again. Every
 * path routes by TipoDePagamento: the two transfer types go to their own services and
 * repositories, and any other type is handled as a boleto.
 */
using MeldeVel.Dominio.Excessoes;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.BloqueioDePagamento
{
    public class ServicoDeBloqueioDePagamento : IServicoDeBloqueioDePagamento
    {
        private readonly IServicoDeLogBloqueioProcessamento _servicoDeLogBloqueioProcessamento;
        private readonly ITodosOsPagamento _todosOsPagamentos;
        private readonly ITodasTransferenciaEntreConta _todasAsTransferenciasEntreConta;
        private readonly ITodasAsTransferenciaParaCliente _todasAsTransferenciasParaCliente;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Length of a lock: a log newer than this blocks processing, while an older one counts as
        /// expired even if the payment is still stored as EmProcessamento.
        /// </summary>
        private const int TempoDeBloqueioEmMinutos = 2; 

        public ServicoDeBloqueioDePagamento(IServicoDeLogBloqueioProcessamento servicoDeLogBloqueioProcessamento, ITodosOsPagamento todosOsPagamentos, ITodasTransferenciaEntreConta todasAsTransferenciasEntreConta, ITodasAsTransferenciaParaCliente todasAsTransferenciasParaCliente, IServicoDePagamento servicoDePagamento, IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta, IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente, IControleDeTransacao controleDeTransacao)
        {
            _servicoDeLogBloqueioProcessamento = servicoDeLogBloqueioProcessamento;
            _todosOsPagamentos = todosOsPagamentos;
            _todasAsTransferenciasEntreConta = todasAsTransferenciasEntreConta;
            _todasAsTransferenciasParaCliente = todasAsTransferenciasParaCliente;
            _servicoDePagamento = servicoDePagamento;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _controleDeTransacao = controleDeTransacao;
        }

        /// <summary>
        /// Throws ArquivoEmProcessamentoException for the first matching payment, in the order
        /// boletos, transfers between accounts, transfers to clients; a null or empty list, or no
        /// payment in the given situations, returns before the log service is called.
        /// </summary>
        public void ValidarSePodeProcessar(List<PagamentoParaBloqueio> pagamentos, List<BoletoSituacao> status)
        {
            if (pagamentos == null || !pagamentos.Any())
                return;

            var processamentos = ObterPagamentosEmProcessamento(pagamentos, status);

            if (!processamentos.Any())
                return;

            // Log ObjetoId is a string, so ids are compared as text; Distinct sends a repeated id
            // once, while the loop below still checks every entry.
            var idsDosProcessamentos = processamentos.Select(x => x.Id.ToString()).Distinct().ToList();

            var logsDeBloqueio = _servicoDeLogBloqueioProcessamento.ObterBloqueiosProcessamentosPorObjetosIds(idsDosProcessamentos);

            foreach (var pagamento in processamentos)
                GerarExcecaoSeNecessario(pagamento.Id, logsDeBloqueio);
        }

        /// <summary>
        /// Each group keeps the input order and any duplicate entries, and the groups are appended
        /// in a fixed order, which decides which payment the validation reports first.
        /// </summary>
        private List<PagamentoParaBloqueio> ObterPagamentosEmProcessamento(List<PagamentoParaBloqueio> pagamentos, List<BoletoSituacao> status)
        {
            var processando = new List<PagamentoParaBloqueio>();
            processando.AddRange(ObterBoletosEmProcessamento(pagamentos, status));
            processando.AddRange(ObterTransferenciasEntreContasEmProcessamento(pagamentos, status));
            processando.AddRange(ObterTransferenciasParaClienteEmProcessamento(pagamentos, status));
            return processando;
        }

        private List<PagamentoParaBloqueio> ObterBoletosEmProcessamento(List<PagamentoParaBloqueio> pagamentos, List<BoletoSituacao> status)
        {
            // Every type other than the two transfer types counts as a boleto here, matching the
            // default branch of AtualizarSituacao.
            var boletos = pagamentos.Where(x => x.TipoDePagamento != TiposDeMeioPagamento.TransferenciaEntreContas && x.TipoDePagamento != TiposDeMeioPagamento.TransferenciaParaCliente).ToList();

            if (!boletos.Any())
                return new List<PagamentoParaBloqueio>();

            var ids = boletos.Select(x => x.Id.To<long>()).ToList();

            // Keeps only boletos whose stored situation is in the requested list; an id the
            // service does not return is dropped.
            var boletosEmProcessamento = _servicoDePagamento.ObterPor(ids, false).Where(x => status.Contains(x.BoletoSituacaoEnum)).Select(x => x.BoeKey).ToList();

            return boletos.Where(x => boletosEmProcessamento.Contains(x.Id)).ToList();
        }

        private List<PagamentoParaBloqueio> ObterTransferenciasEntreContasEmProcessamento(List<PagamentoParaBloqueio> pagamentos, List<BoletoSituacao> status)
        {
            var transferencias = pagamentos.Where(x => x.TipoDePagamento == TiposDeMeioPagamento.TransferenciaEntreContas).ToList();

            if (!transferencias.Any())
                return new List<PagamentoParaBloqueio>();

            var filtro = new FiltroTransferenciaEntreConta { ListaDeIds = transferencias.Select(x => x.Id).ToList() };

            var idsEmProcessamento = _servicoDeTransferenciaEntreConta.ObterPor(filtro).Where(x => status.Contains(x.SituacaoEnum)).Select(x => x.Id).ToList();

            return transferencias.Where(x => idsEmProcessamento.Contains(x.Id)).ToList();
        }

        private List<PagamentoParaBloqueio> ObterTransferenciasParaClienteEmProcessamento(List<PagamentoParaBloqueio> pagamentos, List<BoletoSituacao> status)
        {
            var transferencias = pagamentos.Where(x => x.TipoDePagamento == TiposDeMeioPagamento.TransferenciaParaCliente).ToList();

            if (!transferencias.Any())
                return new List<PagamentoParaBloqueio>();

            var ids = transferencias.Select(x => x.Id).ToList();

            // Same filtering as for boletos: a transfer is kept only if the service returns it
            // with a situation in the list.
            var idsEmProcessamento = _servicoDeTransferenciaParaCliente.ObterPor(ids, false).Where(x => status.Contains(x.SituacaoEnum)).Select(x => x.Id).ToList();

            return transferencias.Where(x => idsEmProcessamento.Contains(x.Id)).ToList();
        }

        private void GerarExcecaoSeNecessario(int pagamentoId, List<LogBloqueioProcessamento> logsDeBloqueio)
        {
            // Only the newest log for this id matters; older logs for the same payment are
            // ignored.
            var logPagamento = logsDeBloqueio.Where(x => x.ObjetoId == pagamentoId.ToString()).OrderByDescending(x => x.DataHora).FirstOrDefault();

            if (logPagamento == null)
                return;

            // Example: a log at 10:00:00 keeps blocking up to and including 10:02:00; at 10:02:01
            // the comparison is true and the payment may proceed.
            bool jaEsgotou = DateTime.Now > logPagamento.DataHora.AddMinutes(TempoDeBloqueioEmMinutos);

            if (jaEsgotou)
                return;

            throw new ArquivoEmProcessamentoException($"Pagamento Nº [{pagamentoId}] está em " +
                $"[{BoletoSituacao.EmProcessamento.GetDescription()}] pelo usuário [{logPagamento.Usuario}], " +
                $"iniciado em {$"[{logPagamento.DataHora:dd/MM/yyyy HH:mm:ss}]!"}");
        }

        /// <summary>
        /// Writes the log before the situation and uses no transaction, unlike the list overload,
        /// which updates first and wraps both steps in one. Neither overload looks at existing
        /// locks; ValidarSePodeProcessar does that.
        /// </summary>
        public void Bloquear(PagamentoParaBloqueio pagamento, ProcessamentoOrigemEnum origem)
        {
            if (pagamento == null)
                return;

            AtualizarStatusEGerarLog(pagamento, BoletoSituacao.EmProcessamento.To<int>(), $"Pagamento [{pagamento.Id}] bloqueado para processamento", origem);
        }

        public void Bloquear(List<PagamentoParaBloqueio> pagamentos, ProcessamentoOrigemEnum origem)
        {
            if (pagamentos == null || !pagamentos.Any())
                return;

            // Complete runs only after every payment is updated and logged, so an exception in the
            // loop disposes the scope without it.
            using (var transaction = _controleDeTransacao.Crie())
            {
                foreach (var pagamento in pagamentos)
                {
                    AtualizarSituacao(pagamento, BoletoSituacao.EmProcessamento.To<int>());
                    _servicoDeLogBloqueioProcessamento.AtualizarStatusProcessamentoEGerarLogBloqueio(pagamento.Id, $"Pagamento [{pagamento.Id}] bloqueado para processamento", origem.GetDescription());
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Only payments stored as EmProcessamento are restored; others are skipped without a log.
        /// The value written is the SituacaoAnterior carried by the input object, not one read from
        /// storage.
        /// </summary>
        public void Desbloquear(List<PagamentoParaBloqueio> pagamentos, ProcessamentoOrigemEnum origem)
        {
            if (pagamentos == null || !pagamentos.Any())
                return;

            var processando = ObterPagamentosEmProcessamento(pagamentos, new List<BoletoSituacao> { BoletoSituacao.EmProcessamento });

            if (!processando.Any())
                return;

            using (var transaction = _controleDeTransacao.Crie())
            {
                foreach (var pagamento in processando)
                {
                    AtualizarSituacao(pagamento, pagamento.SituacaoAnterior.To<int>());
                    _servicoDeLogBloqueioProcessamento.AtualizarStatusProcessamentoEGerarLogBloqueio(pagamento.Id, $"Pagamento [{pagamento.Id}] desbloqueado após processamento", origem.GetDescription());
                }

                transaction.Complete();
            }
        }

        private void AtualizarStatusEGerarLog(PagamentoParaBloqueio pagamento, int situacao, string mensagem, ProcessamentoOrigemEnum origem)
        {
            _servicoDeLogBloqueioProcessamento.AtualizarStatusProcessamentoEGerarLogBloqueio(pagamento.Id, mensagem, origem.GetDescription());
            AtualizarSituacao(pagamento, situacao);
        }

        /// <summary>
        /// Sends the update to the store for the payment's type; the default branch covers boletos
        /// and any other type, as in ObterBoletosEmProcessamento.
        /// </summary>
        private void AtualizarSituacao(PagamentoParaBloqueio pagamento, int situacao)
        {
            switch (pagamento.TipoDePagamento)
            {
                case TiposDeMeioPagamento.TransferenciaEntreContas:
                    _todasAsTransferenciasEntreConta.AtualizarSituacaoDeProcessamento(pagamento.Id, situacao);
                    break;
                case TiposDeMeioPagamento.TransferenciaParaCliente:
                    _todasAsTransferenciasParaCliente.AtualizarSituacaoDeProcessamento(pagamento.Id, situacao);
                    break;
                default:
                    _todosOsPagamentos.AtualizarSituacaoDeProcessamento(pagamento.Id, situacao);
                    break;
            }
        }
    }
}
