/*
 * Contract that reads all SAP states, optionally from a named database.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Municipios
{
    public interface ITodosOsSboEstado
    {
        List<SboEstado> ObterTodosPor(string bancoDeDados = null);
    }
}
