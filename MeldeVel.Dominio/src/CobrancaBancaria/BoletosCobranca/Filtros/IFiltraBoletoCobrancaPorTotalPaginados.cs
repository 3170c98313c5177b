/*
 * Filter contract for BoletoDeCobranca that carries a single integer RegistrosPaginados besides
 * the predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorTotalPaginados : IFiltraBoletoCobranca
    {
        int RegistrosPaginados { get; set; }
    }
}
