/*
 * Immutable snapshot of a transfer's id, number, BoletoStatus, BoletoSituacao and bank protocol,
 * all set in the constructor. Its flags are recomputed from these values on every read.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia
{
    public class TransferenciaParaAlteracaoDeSituacao
    {
        public TransferenciaParaAlteracaoDeSituacao(int id, string numeroDaTransferencia, BoletoStatus status, BoletoSituacao situacao, string protocoloDoBanco)
        {
            Id = id;
            NumeroDaTransferencia = numeroDaTransferencia;
            Status = status;
            Situacao = situacao;
            ProtocoloDoBanco = protocoloDoBanco;
        }

        public int Id { get; }
        public string NumeroDaTransferencia { get; }
        public BoletoStatus Status { get; }
        public BoletoSituacao Situacao { get; }
        public string ProtocoloDoBanco { get; }

        /// <summary>
        /// An empty or whitespace-only protocol counts as absent.
        /// </summary>
        public bool PossuiProtocoloDoBanco => !string.IsNullOrWhiteSpace(ProtocoloDoBanco);
        /// <summary>
        /// True for either Agendado or Liquidado; any other situation gives false.
        /// </summary>
        public bool EstaAgendadaOuLiquidada => Situacao == BoletoSituacao.Agendado || Situacao == BoletoSituacao.Liquidado;
        /// <summary>
        /// Both conditions are required: Gerado with any other situation, or VinculadoOp with any
        /// other status, gives false.
        /// </summary>
        public bool EstaGeradaEVinculadaNaOrdemDePagamento => Status == BoletoStatus.Gerado && Situacao == BoletoSituacao.VinculadoOp;
    }
}
