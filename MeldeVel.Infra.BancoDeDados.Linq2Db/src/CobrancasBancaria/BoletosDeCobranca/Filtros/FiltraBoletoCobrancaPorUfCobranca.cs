/*
 * Builds the slip condition that keeps only slips whose UfCobranca equals the given UfCobranca
 * exactly.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorUfCobranca : IFiltraBoletoCobrancaPorUfCobranca
{
    public string UfCobranca { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Null and the empty string both mean no condition, so blank values can't be searched for.
        if (string.IsNullOrEmpty(UfCobranca))
            return null;

        return e => e.UfCobranca == UfCobranca;
    }
}
