/*
 * Builds the status condition for account-debit return queries: a row passes when its Status is
 * among StatusIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros;

public class FiltroRetornoDeDebitoCcPorStatus : IFiltroRetornoDeDebitoCcPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<RetornoDeDebitoCc, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list means no condition, not a filter that matches nothing.
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return r => StatusIds.Contains(r.Status);
    }
}
