/*
 * Filter contract for BoletoDeCobranca that carries a settable list of integer company ids besides
 * the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorEmpressaId : IFiltraBoletoCobranca
    {
        List<int> EmpresaIds { get; set; }
    }
}
