/*
 * Filter contract for BoletoDeCobranca that carries a settable list of integer instalment ids
 * besides the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public  interface IFiltraBoletoCobrancaPorParcela : IFiltraBoletoCobranca
    {
        List<int> ParcelaIds { get; set; }
    }
}
