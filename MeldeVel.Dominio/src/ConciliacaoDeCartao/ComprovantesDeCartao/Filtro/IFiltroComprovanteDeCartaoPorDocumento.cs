/*
 * Receipt filter by one document number, held as an int.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartaoPorDocumento : IFiltroComprovanteDeCartao
    {
        int Documento { get; set; }
    }
}
