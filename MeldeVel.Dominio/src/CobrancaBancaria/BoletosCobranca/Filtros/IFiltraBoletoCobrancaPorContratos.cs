/*
 * Filter contract for BoletoDeCobranca holding a list of contract ids, the plural form of the
 * single-id filter.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorContratos : IFiltraBoletoCobranca
    {
        List<int> ContratoIds { get; set; }
    }
}
