/*
 * Read access to slip segments, either as int-string pairs or as TipoSegmentoDoBoleto objects.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public interface ITodosTipoSegmentoDeBoleto
    {
        List<KeyValuePair<int, string>> ObterTodos();

        List<TipoSegmentoDoBoleto> Todos();

        TipoSegmentoDoBoleto ObterPeloCodigo(int codigo);
    }
}
