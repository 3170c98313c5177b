/*
 * Defines the payment-blocking service: a validation step over payments and boleto statuses, plus
 * paired block and unblock calls that both take the processing origin.
 */
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.BloqueioDePagamento
{
    public interface IServicoDeBloqueioDePagamento
    {
        void ValidarSePodeProcessar(List<PagamentoParaBloqueio> pagamentos, List<BoletoSituacao> status);
        void Bloquear(List<PagamentoParaBloqueio> pagamentos, ProcessamentoOrigemEnum origem);
        void Desbloquear(List<PagamentoParaBloqueio> pagamentos, ProcessamentoOrigemEnum origem);
    }
}
