/*
 * Builds an optional movement filter that keeps movements whose TipoDeMovimento is one of the
 * listed type codes.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorTipoDeMovimento : IFiltraMovimentoDeCartaoPorTipoDeMovimento
{
    public List<int> TipoDeMovimentos { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null rather than a filter.
        if (TipoDeMovimentos == null || !TipoDeMovimentos.Any())
            return null;

        // Example: TipoDeMovimentos [2] keeps only the movements of type 2.
        return e => TipoDeMovimentos.Contains(e.TipoDeMovimento);
    }
}
