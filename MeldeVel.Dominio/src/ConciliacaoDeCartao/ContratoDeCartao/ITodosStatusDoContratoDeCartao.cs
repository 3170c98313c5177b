using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// The statuses a card contract (and its statement kinds and points of sale) can have, as
    /// value and description pairs for combo boxes.
    /// </summary>
    public interface ITodosStatusDoContratoDeCartao
    {
        List<KeyValuePair<int, string>> ObterTodos();
    }
}
