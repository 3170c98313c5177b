/*
 * Builds the predicate that keeps payments whose StatusId is one of StatusIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorStatus : IFiltroPagamentoPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null. Unlike the slip status filter, the ids are compared
        // directly, with no code conversion.
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.StatusId);
    }
}
