/*
 * Builds an optional movement filter that keeps movements whose DepositoFinanceiroId is in
 * DepositosIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorDepositoId : IFiltraMovimentoDeCartaoPorDepositoId
{
    public List<int> DepositosIds { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null instead of a filter that would match nothing.
        if (DepositosIds == null || !DepositosIds.Any())
            return null;

        // Example: DepositosIds [12] keeps only the movements of deposit 12.
        return e => DepositosIds.Contains(e.DepositoFinanceiroId);
    }
}
