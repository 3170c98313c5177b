/*
 * Filter contract for BoletoDeCobranca that adds one settable payment-means string to the
 * inherited predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorMeioDePagamento : IFiltraBoletoCobranca
    {
        string MeioDePagamento { get; set; }
    }
}
