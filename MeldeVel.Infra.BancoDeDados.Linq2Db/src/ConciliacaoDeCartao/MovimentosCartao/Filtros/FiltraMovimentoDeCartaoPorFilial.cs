/*
 * Builds an optional movement filter that keeps movements whose FilialId appears in FilialIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorFilial : IFiltraMovimentoDeCartaoPorFilial
{
    public List<int> FilialIds { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list gives null, so every filial stays in.
        if (FilialIds == null || !FilialIds.Any())
            return null;

        // Example: FilialIds [1, 3] keeps filiais 1 and 3 and drops filial 2.
        return e => FilialIds.Contains(e.FilialId);
    }
}
