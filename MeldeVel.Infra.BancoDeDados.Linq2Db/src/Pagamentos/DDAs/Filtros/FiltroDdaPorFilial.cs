/*
 * Gives a predicate that keeps the DDA titles whose branch code is in a chosen list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;

public class FiltroDdaPorFilial : IFiltroDdaPorFilial
{
    public List<int> CodigosDeFilial { get; set; } = [];

    public Expression<Func<Dda, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (CodigosDeFilial == null || !CodigosDeFilial.Any())
            return null;

        return e => CodigosDeFilial.Contains(e.CodFilial);
    }
}
