/*
 * Defines a lookup returning multiple-occurrence types as short code and text pairs.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public interface ITodosOsTiposMultiplasOcorrencias
    {
        List<KeyValuePair<short, string>> ObterTodos();
    }
}
