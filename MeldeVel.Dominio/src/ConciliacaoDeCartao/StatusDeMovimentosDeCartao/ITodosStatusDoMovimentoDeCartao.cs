/*
 * Declares read-only access to card-movement statuses, returned either as full objects or as
 * integer-keyed key/value pairs.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeMovimentosDeCartao
{
    using System.Collections.Generic;

    public interface ITodosStatusDoMovimentoDeCartao
    {
        List<KeyValuePair<int, string>> ObterTodosChavesEValores();

        List<StatusDoMovimentoDeCartao> ObterTodos();
    }
}
