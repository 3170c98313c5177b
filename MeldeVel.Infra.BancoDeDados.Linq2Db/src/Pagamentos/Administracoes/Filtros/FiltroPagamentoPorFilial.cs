/*
 * Builds the predicate that keeps payments whose FilialId is in CodigoDaFilial.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorFilial : IFiltroPagamentoPorFilial
{
    public List<int> CodigoDaFilial { get; set; } = [];

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // An empty or null list returns null. Branches 1 and 2 keep the payments of either branch.
        if (CodigoDaFilial == null || !CodigoDaFilial.Any())
            return null;

        return e => CodigoDaFilial.Contains(e.FilialId);
    }
}
