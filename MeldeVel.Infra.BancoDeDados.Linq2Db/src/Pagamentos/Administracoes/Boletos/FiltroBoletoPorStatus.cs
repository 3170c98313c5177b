/*
 * Builds the predicate that keeps slips whose stored status code matches one of the BoletoStatus
 * ids in StatusIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorStatus : FiltroBoleto, IFiltroBoletoPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (StatusIds == null || !StatusIds.Any())
            return null;

        // The ids are BoletoStatus values; the table keeps their one-letter codes (G, P, C).
        var codigos = StatusIds.Select(id => new Boleto { BoeStatusEnum = (BoletoStatus)id }.BoeStatus).ToList();

        // codigos is a local list, filled once through Boleto's BoeStatusEnum-to-BoeStatus
        // conversion, so changing StatusIds later does not alter this expression.
        return e => codigos.Contains(e.BoeStatus);
    }
}
