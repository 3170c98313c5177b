/*
 * Filter contract for BoletoDeCobranca that carries a settable list of serial number strings
 * besides the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorNumerosSerial : IFiltraBoletoCobranca
    {
        List<string> NumerosSerial { get; set; }
    }
}
