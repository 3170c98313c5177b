/*
 * Read access to slip types, either as int-string pairs or as TiposDeBoleto objects.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public interface ITodosOsTiposDeBoleto
    {
        List<KeyValuePair<int, string>> ObterTodos();

        List<TiposDeBoleto> Todos();

        TiposDeBoleto ObterPeloCodigo(int codigo);
    }
}
