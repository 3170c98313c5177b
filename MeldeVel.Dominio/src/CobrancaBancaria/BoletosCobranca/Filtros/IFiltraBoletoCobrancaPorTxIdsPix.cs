/*
 * Filter contract for BoletoDeCobranca that carries a settable list of Pix transaction id strings
 * besides the predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorTxIdsPix : IFiltraBoletoCobranca
    {
        List<string> TxIdsPix { get; set; }
    }

}
