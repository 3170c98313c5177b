/*
 * Filter contract for BoletoDeCobranca that adds one settable partner code string to the inherited
 * predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorParceiro : IFiltraBoletoCobranca
    {
        string ParceiroCodigo { get; set; }
    }
}
