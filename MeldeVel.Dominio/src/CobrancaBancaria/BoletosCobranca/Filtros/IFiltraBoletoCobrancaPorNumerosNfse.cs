/*
 * Filter contract for BoletoDeCobranca that carries a settable list of NFSe number strings besides
 * the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorNumerosNfse : IFiltraBoletoCobranca
    {
        List<string> NumerosNfse { get; set; }
    }
}
