/*
 * Filter contract for BoletoAvulso that carries a settable list of record ids besides the
 * inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public interface IFiltraBoletoAvulsoPorIds : IFiltraBoletoAvulso
    {
        List<int> Ids { get; set; }
    }
}
