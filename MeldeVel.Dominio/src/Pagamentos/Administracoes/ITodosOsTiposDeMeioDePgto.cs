/*
 * Lists payment method types as pairs or as full objects, and finds one by its int code.
 */
using System.Collections.Generic;
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsTiposDeMeioDePgto
    {
        List<KeyValuePair<int, string>> ObterTodos();
        List<TipoDeMeioDePagamento> Todos();
        TipoDeMeioDePagamento ObterPeloCodigo(int codigo);
    }
}
