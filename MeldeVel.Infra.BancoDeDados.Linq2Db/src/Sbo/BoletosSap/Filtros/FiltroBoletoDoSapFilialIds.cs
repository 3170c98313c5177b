/*
 * Builds a predicate keeping slips whose FilialId is in FilialIds, or returns null for a null or
 * empty list, so that Filtrar adds no branch condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapFilialIds : IFiltroBoletoDoSapFilialIds
{
    public List<int> FilialIds { get; set; } = [];

    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (FilialIds == null || !FilialIds.Any())
            return null;

        return e => FilialIds.Contains(e.FilialId);
    }
}
