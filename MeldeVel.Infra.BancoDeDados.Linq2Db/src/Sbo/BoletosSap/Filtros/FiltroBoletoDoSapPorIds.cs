/*
 * Builds a predicate keeping slips whose BoletoId is in Ids. A null or empty list gives null,
 * which Filtrar skips, rather than an empty result.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorIds : IFiltroBoletoDoSapPorIds
{
    public List<int> Ids { get; set; } = [];

    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (Ids == null || !Ids.Any())
            return null;

        return e => Ids.Contains(e.BoletoId);
    }
}
