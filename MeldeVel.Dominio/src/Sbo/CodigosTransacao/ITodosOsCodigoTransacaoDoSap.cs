/*
 * Declares transaction code lookups that either take a database name or omit it, and return one
 * code found by its code or the whole list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.CodigosTransacao
{
    public interface ITodosOsCodigoTransacaoDoSap
    {
        /// <summary>
        /// Transaction code in the given database.
        /// </summary>
        CodigoTransacao ObterPor(string bancoDeDados, string codigo);
        CodigoTransacao ObterPor(string trnsCode);
        List<CodigoTransacao> ObterTodosPor(string bancoDeDados);
        List<CodigoTransacao> ObterTodosPor();
    }
}
