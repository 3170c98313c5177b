/*
 * Declares the store of operator credit statuses. A status is found either by numeric id or by the
 * three values consolidator code, operator code and status code. ObterPorOperadora and
 * ObterTodosChavesEValores narrow the results to one operator under one consolidator, and inserts
 * and removals take lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeCredito
{
    public interface ITodosStatusDeCreditoDaOperadora
    {
        StatusDeCreditoDaOperadora ObterPor(int id);

        List<StatusDeCreditoDaOperadora> ObterTodos();

        List<StatusDeCreditoDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora);

        List<KeyValuePair<string, string>> ObterTodosChavesEValores(string consolidadorCodigo, string codigoDaOperadora);

        StatusDeCreditoDaOperadora ObterPor(string consolidadorCodigo, string codigoDaOperadora, string codigo);

        void Incluir(List<StatusDeCreditoDaOperadora> statusDePagamento);

        void Remover(List<StatusDeCreditoDaOperadora> statusDePagamento);
    }
}
