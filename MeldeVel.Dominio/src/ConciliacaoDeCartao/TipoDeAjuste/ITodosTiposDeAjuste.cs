/*
 * Declares the store of operator adjustment types. A type is found by numeric id, by consolidator,
 * operator and code, by operator, or by consolidator alone. ObterTodosChavesEValores returns
 * string pairs for one operator, and inserts and removals take lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeAjuste
{
    public interface ITodosTiposDeAjuste
    {
        TipoDeAjusteDaOperadora ObterPor(int id);

        TipoDeAjusteDaOperadora ObterPor(string consolidadorCodigo, string operadora, string codigo);

        List<TipoDeAjusteDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora);

        List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora);

        List<TipoDeAjusteDaOperadora> ObterTodos();

        List<TipoDeAjusteDaOperadora> ObterPor(string consolidadorCodigo);

        void Incluir(List<TipoDeAjusteDaOperadora> tiposDeAjuste);

        void Remover(List<TipoDeAjusteDaOperadora> tiposDeAjuste);
    }
}
