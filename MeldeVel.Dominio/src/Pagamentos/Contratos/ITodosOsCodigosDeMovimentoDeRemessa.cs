/*
 * Defines the read-only lookup for remittance movement codes, as full objects or as int and text
 * pairs.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public interface ITodosOsCodigosDeMovimentoDeRemessa
    {
        List<CodigoDeMovimentoDeRemessa> ObterTodos();
        List<KeyValuePair<int, string>> ObterTodosChavesDeValores();
    }
}
