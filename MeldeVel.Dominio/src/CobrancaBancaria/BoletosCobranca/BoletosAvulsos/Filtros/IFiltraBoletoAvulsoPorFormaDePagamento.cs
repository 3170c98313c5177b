/*
 * Filter contract for BoletoAvulso that adds one settable payment-form string to the inherited
 * predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public interface IFiltraBoletoAvulsoPorFormaDePagamento : IFiltraBoletoAvulso
    {
        string FormaDePagamento { get; set; }
    }
}
