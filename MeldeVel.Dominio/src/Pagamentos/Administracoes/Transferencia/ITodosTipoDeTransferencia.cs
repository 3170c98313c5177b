/*
 * A repository contract that returns every TipoDeTransferencia as a list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    public interface ITodosTipoDeTransferencia
    {
        List<TipoDeTransferencia> ObterTodos();
    }
}
