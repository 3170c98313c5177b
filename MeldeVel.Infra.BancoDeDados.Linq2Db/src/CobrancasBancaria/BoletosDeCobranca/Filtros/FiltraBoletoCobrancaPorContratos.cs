/*
 * Builds a billing-slip filter keeping slips whose ContratoId is in a list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorContratos : IFiltraBoletoCobrancaPorContratos
{
    public List<int> ContratoIds { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Unlike the single-contract filter, an empty or null list yields no condition.
        if (ContratoIds == null || !ContratoIds.Any())
            return null;

        return e => ContratoIds.Contains(e.ContratoId);
    }
}
