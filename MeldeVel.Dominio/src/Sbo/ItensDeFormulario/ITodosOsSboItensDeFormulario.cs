/*
 * Contract that reads every SAP form item, with no filter.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ItensDeFormulario
{
    public interface ITodosOsSboItensDeFormulario
    {
        List<SboItensDeFormulario> ObterTodos();
    }
}
