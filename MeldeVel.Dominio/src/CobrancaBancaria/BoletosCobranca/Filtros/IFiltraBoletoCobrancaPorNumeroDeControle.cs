/*
 * Filter contract for BoletoDeCobranca that carries a settable list of control number strings
 * besides the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorNumeroDeControle : IFiltraBoletoCobranca
    {
        List<string> NumerosDeControle { get; set; }
    }
}
