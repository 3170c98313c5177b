/*
 * Receipt filter on cancellation state, held as an int, not a Boolean.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorStatusCancelado : IFiltroComprovanteDeCartao
    {
        int Cancelado { get; set; }
    }
}
