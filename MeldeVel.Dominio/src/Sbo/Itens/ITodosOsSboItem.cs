/*
 * Contract that reads all SAP items, optionally from a named database.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Itens
{
    public interface ITodosOsSboItem
    {
        List<SboItem> ObterTodosPor(string bancoDeDados = null);
    }
}
