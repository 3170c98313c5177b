/*
 * Receipt filter by one installment, held as a string.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorParcela : IFiltroComprovanteDeCartao
    {
        string Parcela { get; set; }
    }
}
