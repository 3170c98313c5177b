/*
 * Builds the slip condition that keeps only slips whose TxIdPix is one of TxIdsPix.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorTxIdsPix : IFiltraBoletoCobrancaPorTxIdsPix
{
    public List<string> TxIdsPix { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty yields null, leaving the query without this condition.
        if (TxIdsPix == null || !TxIdsPix.Any())
            return null;

        return e => TxIdsPix.Contains(e.TxIdPix);
    }
}
