/*
 * Declares country lookups: the full list, or one country by its code.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Localizacoes
{
    public interface ITodosOsPaises
    {
        List<Pais> ObterTodos();
        Pais ObterPor(string codigoDoPais);
    }
}
