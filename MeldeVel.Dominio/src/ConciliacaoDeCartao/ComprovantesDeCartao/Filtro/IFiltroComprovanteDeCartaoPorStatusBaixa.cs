/*
 * Receipt filter on settlement state, held as an int, not a Boolean.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorStatusBaixa : IFiltroComprovanteDeCartao
    {
        int Baixado { get; set; }
    }
}
