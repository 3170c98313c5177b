/*
 * Declares the store of operator capture types. A type is found by numeric id or by consolidator,
 * operator and code, and the results can be listed per operator or in full.
 * ObterTodosChavesEValores returns string pairs for one operator, and inserts and removals take
 * lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeCaptura
{
    public interface ITodosTiposDeCaptura
    {
        TipoDeCapturaDaOperadora ObterPor(int id);

        TipoDeCapturaDaOperadora ObterPor(string consolidadorCodigo, string codigoDaOperadora, string codigo);

        List<TipoDeCapturaDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora);

        List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora);

        List<TipoDeCapturaDaOperadora> ObterTodos();

        void Incluir(List<TipoDeCapturaDaOperadora> tiposDeCaptura);

        void Remover(List<TipoDeCapturaDaOperadora> tiposDeCaptura);
    }
}
