/*
 * Builds the status filter for standalone slips from a list of status ids matched against
 * StatusId.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;

public class FiltraBoletoAvulsoPorStatusIds : IFiltraBoletoAvulsoPorStatusIds
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro()
    {
        // An absent or empty list produces no condition instead of an empty result.
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.StatusId);
    }
}
