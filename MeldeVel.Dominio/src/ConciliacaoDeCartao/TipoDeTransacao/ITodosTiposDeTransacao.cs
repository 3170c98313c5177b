/*
 * Declares the store of operator transaction types. A type is found by numeric id or by
 * consolidator, operator and code, and the results can be listed per operator or in full.
 * ObterTodosChavesEValores returns string pairs for one operator, and inserts and removals take
 * lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeTransacao
{
    public interface ITodosTiposDeTransacao
    {
        TipoDeTransacaoDaOperadora ObterPor(int id);

        List<TipoDeTransacaoDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora);

        List<TipoDeTransacaoDaOperadora> ObterTodos();

        List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora);

        TipoDeTransacaoDaOperadora ObterPor(string consolidadorCodigo, string codigoDaOperadora, string codigo);

        void Incluir(List<TipoDeTransacaoDaOperadora> tiposDeTransacao);

        void Remover(List<TipoDeTransacaoDaOperadora> tiposDeTransacao);
    }
}
