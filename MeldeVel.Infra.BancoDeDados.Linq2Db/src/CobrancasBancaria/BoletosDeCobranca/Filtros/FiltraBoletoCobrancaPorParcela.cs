/*
 * Builds a billing-slip filter keeping slips whose ParcelaId is in the list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorParcela : IFiltraBoletoCobrancaPorParcela
{
    public List<int> ParcelaIds { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // No installment ids returns null, so the filter is skipped.
        if (ParcelaIds == null || !ParcelaIds.Any())
            return null;

        return e => ParcelaIds.Contains(e.ParcelaId);
    }
}
