/*
 * Filter contract for BoletoAvulso that holds a settable list of integer status ids alongside the
 * inherited predicate method.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public interface IFiltraBoletoAvulsoPorStatusIds : IFiltraBoletoAvulso
    {
        List<int> StatusIds { get; set; }
    }
}
