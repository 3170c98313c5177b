/*
 * Carries the count of rows already paged through along with the other slip filters; its
 * expression is always null, so it never narrows which slips match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorTotalPaginados : IFiltraBoletoCobrancaPorTotalPaginados
{
    public int RegistrosPaginados { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // The repository skips this many rows; it adds no condition.
        return null;
    }
}
