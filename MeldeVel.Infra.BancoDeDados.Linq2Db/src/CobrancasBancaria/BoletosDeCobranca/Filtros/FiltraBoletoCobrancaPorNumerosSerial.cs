/*
 * Builds a billing-slip filter keeping slips whose SerialDaNf is among the listed serials.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorNumerosSerial : IFiltraBoletoCobrancaPorNumerosSerial
{
    public List<string> NumerosSerial { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty lists give no condition, so this filter restricts nothing.
        if (NumerosSerial == null || !NumerosSerial.Any())
            return null;

        return e => NumerosSerial.Contains(e.SerialDaNf);
    }
}
