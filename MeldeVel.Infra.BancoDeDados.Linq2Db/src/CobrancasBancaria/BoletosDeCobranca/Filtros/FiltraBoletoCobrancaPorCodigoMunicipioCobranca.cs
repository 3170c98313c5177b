/*
 * Builds a billing-slip filter on the municipality code as an exact match on
 * CodigoMunicipioCobranca, or null when no code is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorCodigoMunicipioCobranca : IFiltraBoletoCobrancaPorCodigoMunicipioCobranca
{
    public string CodigoMunicipioCobranca { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // An empty string counts as unset, not as a search for blank codes.
        if (string.IsNullOrEmpty(CodigoMunicipioCobranca))
            return null;

        return e => e.CodigoMunicipioCobranca == CodigoMunicipioCobranca;
    }
}
