/*
 * Receipt filter by one summary number, held as a string.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorResumo : IFiltroComprovanteDeCartao
    {
        string NumeroDoResumo { get; set; }
    }
}
