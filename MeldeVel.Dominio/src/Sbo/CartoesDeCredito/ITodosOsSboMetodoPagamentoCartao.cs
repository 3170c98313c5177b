/*
 * Declares one read returning every SboMetodoPagamentoCartao.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.CartoesDeCredito
{
    public interface ITodosOsSboMetodoPagamentoCartao
    {
        List<SboMetodoPagamentoCartao> ObterTodos();
    }
}
