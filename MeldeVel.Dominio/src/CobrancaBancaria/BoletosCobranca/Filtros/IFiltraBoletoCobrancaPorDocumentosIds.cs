/*
 * Filter contract for BoletoDeCobranca that carries a settable list of integer document ids
 * besides the inherited predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorDocumentosIds : IFiltraBoletoCobranca
    {
        List<int> DocumentosIds { get; set; }
    }
}
