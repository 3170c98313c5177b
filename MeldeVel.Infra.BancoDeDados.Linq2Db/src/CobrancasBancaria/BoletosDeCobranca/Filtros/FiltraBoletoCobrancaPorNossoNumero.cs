/*
 * Builds a billing-slip filter keeping slips whose NossoNumero is one of the listed values.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorNossoNumero : IFiltraBoletoCobrancaPorNossoNumero
{
    public List<string> NossoNumero { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // An empty or null list produces no condition, so every slip passes this filter.
        if (NossoNumero == null || !NossoNumero.Any())
            return null;

        return e => NossoNumero.Contains(e.NossoNumero);
    }
}
