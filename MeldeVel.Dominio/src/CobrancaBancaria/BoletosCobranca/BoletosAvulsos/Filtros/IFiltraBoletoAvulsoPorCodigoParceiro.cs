/*
 * Filter contract for BoletoAvulso that adds one settable partner code string to the inherited
 * predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public interface IFiltraBoletoAvulsoPorCodigoParceiro : IFiltraBoletoAvulso
    {
        string CodigoParceiro { get; set; }
    }
}
