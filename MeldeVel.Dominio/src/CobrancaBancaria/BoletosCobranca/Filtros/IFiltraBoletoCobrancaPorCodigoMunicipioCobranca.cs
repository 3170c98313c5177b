/*
 * Filter contract for BoletoDeCobranca that adds one settable municipality code string to the
 * inherited predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorCodigoMunicipioCobranca: IFiltraBoletoCobranca
    {
        string CodigoMunicipioCobranca { get; set; }
    }
}
