/*
 * Filter contract for BoletoDeCobranca that adds one settable state code string to the inherited
 * predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorUfCobranca : IFiltraBoletoCobranca
    {
        string UfCobranca { get; set; }
    }

}
