/*
 * Declares a read contract that returns every TipoDeComunicacao record, with no filter.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum.TiposDeComunicacao
{
    public interface ITodosTipoDeComunicacao
    {
        List<TipoDeComunicacao> ObterTodos();
    }
}
