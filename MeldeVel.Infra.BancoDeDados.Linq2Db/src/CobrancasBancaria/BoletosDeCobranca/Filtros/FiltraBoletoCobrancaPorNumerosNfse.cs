/*
 * Builds a billing-slip filter keeping slips whose NumeroNfse is among the listed numbers.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorNumerosNfse : IFiltraBoletoCobrancaPorNumerosNfse
{
    public List<string> NumerosNfse { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list yields null rather than a match on nothing.
        if (NumerosNfse == null || !NumerosNfse.Any())
            return null;

        return e => NumerosNfse.Contains(e.NumeroNfse);
    }
}
