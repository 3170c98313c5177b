/*
 * Receipt filter by a single receipt number held as a string.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorComprovante : IFiltroComprovanteDeCartao
    {
        string Comprovante { get; set; }
    }
}
