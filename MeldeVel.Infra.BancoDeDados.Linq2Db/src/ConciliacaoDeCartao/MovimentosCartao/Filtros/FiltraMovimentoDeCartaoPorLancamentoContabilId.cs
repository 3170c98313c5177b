/*
 * Builds an optional movement filter that keeps movements whose LancamentoContabilId is one of
 * LancamentoContabilIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorLancamentoContabilId : IFiltraMovimentoDeCartaoPorLancamentoContabilId
{
    public List<int> LancamentoContabilIds { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null, so the filter does not restrict.
        if (LancamentoContabilIds == null || !LancamentoContabilIds.Any())
            return null;

        // Example: LancamentoContabilIds [30] keeps only the movements tied to accounting entry
        // 30.
        return e => LancamentoContabilIds.Contains(e.LancamentoContabilId);
    }
}
