/*
 * Declares storage for card consolidators: list all or by codes, one by string code, key/value
 * pairs, and update of a single consolidator.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao
{
    public interface ITodosConsolidadorDeCartao
    {
        List<ConsolidadorDeCartao> ObterTodos();
        ConsolidadorDeCartao ObterPor(string codigo);
        List<KeyValuePair<string, string>> ObterTodosChavesEValores();
        void Atualizar(ConsolidadorDeCartao consolidador);
        List<ConsolidadorDeCartao> ObterTodosPor(List<string> codigos);
    }
}
