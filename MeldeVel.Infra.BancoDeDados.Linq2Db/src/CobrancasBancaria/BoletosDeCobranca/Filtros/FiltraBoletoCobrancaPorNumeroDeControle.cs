/*
 * Builds a billing-slip filter keeping slips whose NumeroDeControle is one of the listed control
 * numbers.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorNumeroDeControle : IFiltraBoletoCobrancaPorNumeroDeControle
{
    public List<string> NumerosDeControle { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // With no numbers the filter returns null and narrows nothing.
        if (NumerosDeControle == null || !NumerosDeControle.Any())
            return null;

        return e => NumerosDeControle.Contains(e.NumeroDeControle);
    }
}
