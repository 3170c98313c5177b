/*
 * Declares read-only access to card sale movement types as integer-keyed string pairs.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeMovimentoDeVendaCartao
{
    using System.Collections.Generic;

    public interface ITodosTipoDeMovimentoDeVendaComCartao
    {
        List<KeyValuePair<int, string>> ObterTodos();
    }
}
