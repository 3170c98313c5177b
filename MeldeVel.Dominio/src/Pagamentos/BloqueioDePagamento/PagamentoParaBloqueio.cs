/*
 * Carries what the blocking service needs for each payment: its id, its kind of payment, and the
 * situation that Desbloquear restores.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace MeldeVel.Dominio.Pagamentos.BloqueioDePagamento
{
    public class PagamentoParaBloqueio
    {
        public int Id { get; set; }

        public TiposDeMeioPagamento TipoDePagamento { get; set; }

        public BoletoSituacao SituacaoAnterior { get; set; }
    }
}
