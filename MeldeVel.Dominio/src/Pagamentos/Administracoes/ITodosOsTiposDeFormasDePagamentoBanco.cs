/*
 * Lists bank payment forms three ways: as key/value pairs, as an IEnumerable of full objects, or
 * as one form looked up by int code.
 */
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsTiposDeFormasDePagamentoBanco
    {
        List<KeyValuePair<int, string>> ObterTodos();
        IEnumerable<TipoDeFormaDePagamentoBanco> Todos();
        TipoDeFormaDePagamentoBanco ObterPor(int codigo);
    }
}
