/*
 * Builds an optional movement filter on the consolidator code, or returns null when no code is
 * given.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorConsolidador : IFiltraMovimentoDeCartaoPorConsolidador
{
    public string ConsolidadorCodigo { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Both null and empty count as unset, so an empty string never becomes a filter.
        if (string.IsNullOrEmpty(ConsolidadorCodigo))
            return null;

        // The lambda reads the property rather than a copy, so changing ConsolidadorCodigo before
        // the query runs changes the comparison.
        return e => e.ConsolidadorCodigo == ConsolidadorCodigo;
    }
}
