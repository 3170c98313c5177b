/*
 * Receipt filter by a list of record ids, named ListIds.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorId : IFiltroComprovanteDeCartao
    {
        List<int> ListIds { get; set; }
    }
}
