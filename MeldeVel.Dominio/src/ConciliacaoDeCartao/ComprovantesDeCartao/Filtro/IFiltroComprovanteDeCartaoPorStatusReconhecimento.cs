/*
 * Receipt filter on recognition state, held as an int, not a Boolean.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorStatusReconhecimento : IFiltroComprovanteDeCartao
    {
        int Reconhecido { get; set; }
    }
}
