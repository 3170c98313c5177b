/*
 * Receipt filter by one settlement document number, held as an int.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorDocBaixa : IFiltroComprovanteDeCartao
    {
        int DocBaixa { get; set; }
    }
}
