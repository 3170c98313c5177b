/*
 * Builds an optional movement filter that keeps movements created from the import lines listed in
 * ImportacaoLinhaIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorImportacaoLinhaId : IFiltraMovimentoDeCartaoPorImportacaoLinhaId
{
    public List<int> ImportacaoLinhaIds { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list yields null rather than an empty IN test.
        if (ImportacaoLinhaIds == null || !ImportacaoLinhaIds.Any())
            return null;

        // Example: ImportacaoLinhaIds [7, 8] keeps movements whose ImportacaoLinhaId is 7 or 8.
        return e => ImportacaoLinhaIds.Contains(e.ImportacaoLinhaId);
    }
}
