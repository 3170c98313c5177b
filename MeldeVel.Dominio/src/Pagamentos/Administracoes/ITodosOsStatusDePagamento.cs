/*
 * Lists payment statuses as short keys with string values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsStatusDePagamento
    {
        List<KeyValuePair<short, string>> ObterTodos();
    }
}
