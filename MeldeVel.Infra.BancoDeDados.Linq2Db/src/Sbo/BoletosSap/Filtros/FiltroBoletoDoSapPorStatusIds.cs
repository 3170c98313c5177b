/*
 * Turns a list of slip status ids into a query condition: a slip passes when its StatusId is in
 * the list, and a null or empty list returns null, which adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorStatusIds : IFiltroBoletoDoSapPorStatusIds
{
    public List<string> StatusIds { get; set; } = [];

    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.StatusId);
    }
}
