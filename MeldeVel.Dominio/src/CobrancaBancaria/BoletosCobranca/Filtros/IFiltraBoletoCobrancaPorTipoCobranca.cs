/*
 * Filter contract for BoletoDeCobranca that carries a settable list of integer charge-type codes
 * besides the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorTipoCobranca : IFiltraBoletoCobranca
    {
        List<int> TiposCobranca { get; set; }
    }
}
