/*
 * Filter contract for BoletoDeCobranca that carries a settable list of integer status ids besides
 * the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorStatus  : IFiltraBoletoCobranca
    {
        List<int> StatusIds { get; set; }
    }
}
