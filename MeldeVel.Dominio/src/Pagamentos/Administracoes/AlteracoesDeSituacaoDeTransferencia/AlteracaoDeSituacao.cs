/*
 * Bundles the transfers eligible for a status change with the order's payments, the payment orders
 * and a reason. The constructor stores the given list references without copying them.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia
{
    public class AlteracaoDeSituacao
    {
        public AlteracaoDeSituacao(List<TransferenciaParaAlteracaoDeSituacao> transferenciasAptas, List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem, List<OrdemDePagamento.OrdemDePagamento> ordensDePagamento, string motivo)
        {
            TransferenciasAptas = transferenciasAptas;
            PagamentosDaOrdem = pagamentosDaOrdem;
            OrdensDePagamento = ordensDePagamento;
            Motivo = motivo;
        }

        public List<TransferenciaParaAlteracaoDeSituacao> TransferenciasAptas { get; }
        public List<PagamentoDaOrdemDePagamento> PagamentosDaOrdem { get; }
        public List<OrdemDePagamento.OrdemDePagamento> OrdensDePagamento { get; }
        public string Motivo { get; }

        public List<PagamentoDaOrdemDePagamento> ObterPagamentosDasTransferenciasAptas()
        {
            var numerosDasTransferencias = TransferenciasAptas.Select(t => t.NumeroDaTransferencia).ToList();
            // Keeps, in original order, each payment whose NrTransferencia matches an eligible
            // transfer number. For example, transfers 5 and 7 with payments for 5, 6 and 7 return
            // the payments for 5 and 7, and no eligible transfers gives an empty list.
            return PagamentosDaOrdem.Where(p => numerosDasTransferencias.Contains(p.NrTransferencia)).ToList();
        }
    }
}
