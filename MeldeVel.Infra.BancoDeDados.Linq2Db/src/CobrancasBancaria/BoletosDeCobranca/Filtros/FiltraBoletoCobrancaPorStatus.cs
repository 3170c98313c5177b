/*
 * Builds the slip condition that keeps only slips whose Status is in StatusIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorStatus : IFiltraBoletoCobrancaPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty gives null, which means no condition rather than no match.
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.Status);
    }
}
