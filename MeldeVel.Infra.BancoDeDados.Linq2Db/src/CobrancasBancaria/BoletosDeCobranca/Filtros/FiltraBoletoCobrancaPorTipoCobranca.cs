/*
 * Builds the slip condition that keeps only slips whose TipoCobranca is one of TiposCobranca.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorTipoCobranca : IFiltraBoletoCobrancaPorTipoCobranca
{
    public List<int> TiposCobranca { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // An unset or empty list yields null: no condition, not an empty result.
        if (TiposCobranca == null || !TiposCobranca.Any())
            return null;

        return e => TiposCobranca.Contains(e.TipoCobranca);
    }
}
