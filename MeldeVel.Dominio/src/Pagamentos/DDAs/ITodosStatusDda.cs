/*
 * Defines the read-only lookup listing all DDA statuses.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public interface ITodosStatusDda
    {
        List<StatusDaDda> ObterTodos();
    }
}
