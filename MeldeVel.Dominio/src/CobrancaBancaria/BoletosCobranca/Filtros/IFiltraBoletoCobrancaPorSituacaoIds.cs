/*
 * Filter contract for BoletoDeCobranca that carries a settable list of integer situation ids
 * besides the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorSituacaoIds : IFiltraBoletoCobranca
    {
        List<int> SituacaoIds { get; set; }
    }
}
