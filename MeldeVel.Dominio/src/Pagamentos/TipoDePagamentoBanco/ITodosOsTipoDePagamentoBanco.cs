/*
 * Declares read access to TipoDePagamentoBanco, either as full objects or as a list of int/string
 * key-value pairs.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco
{
    public interface ITodosOsTipoDePagamentoBanco
    {
        List<KeyValuePair<int, string>> ObterTodosChavesDeValores();   
        List<TipoDePagamentoBanco> ObterTodos();

    }
}
