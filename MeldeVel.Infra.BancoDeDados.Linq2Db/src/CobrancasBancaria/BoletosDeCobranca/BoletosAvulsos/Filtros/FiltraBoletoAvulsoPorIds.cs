/*
 * Builds a filter keeping standalone slips whose Codigo is among the given ids.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;

public class FiltraBoletoAvulsoPorIds : IFiltraBoletoAvulsoPorIds
{
    public List<int> Ids { get; set; } = [];

    public Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro()
    {
        // Without ids the filter returns null and restricts nothing.
        if (Ids == null || !Ids.Any())
            return null;

        return e => Ids.Contains(e.Codigo);
    }
}
