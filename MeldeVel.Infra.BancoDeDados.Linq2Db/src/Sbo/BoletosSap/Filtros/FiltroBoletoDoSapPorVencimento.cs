/*
 * Builds an optional range predicate on DataVencimento for Filtrar.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorVencimento : IFiltroBoletoDoSapPorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    /// <summary>
    /// Both bounds are inclusive; with neither set, null is returned.
    /// </summary>
    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // A bound left null is tested inside the expression and makes its clause true, so a start
        // alone keeps every slip due on or after it.
        return e => (DataDeInicio == null || e.DataVencimento >= DataDeInicio) && (DataDeTermino == null || e.DataVencimento <= DataDeTermino);
    }
}
