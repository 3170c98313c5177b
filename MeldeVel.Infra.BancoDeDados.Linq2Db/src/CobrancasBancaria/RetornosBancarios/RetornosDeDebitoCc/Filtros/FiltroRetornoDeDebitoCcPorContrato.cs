/*
 * Builds the contract condition for account-debit return queries: a row passes when its ContratoId
 * is in ContratoIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros;

public class FiltroRetornoDeDebitoCcPorContrato : IFiltroRetornoDeDebitoCcPorContrato
{
    public List<int> ContratoIds { get; set; } = [];

    public Expression<Func<RetornoDeDebitoCc, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list gives no condition, not one that matches nothing, so the query is
        // left unfiltered by contract.
        if (ContratoIds == null || !ContratoIds.Any())
            return null;

        return r => ContratoIds.Contains(r.ContratoId);
    }
}
