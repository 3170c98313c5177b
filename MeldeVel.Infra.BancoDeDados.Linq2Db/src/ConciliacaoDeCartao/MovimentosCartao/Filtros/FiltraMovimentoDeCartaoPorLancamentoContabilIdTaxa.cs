/*
 * Builds an optional movement filter on the fee accounting entry, matching
 * LancamentoContabilDeTaxaId against LancamentoContabilTaxaIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa : IFiltraMovimentoDeCartaoPorLancamentoContabilIdTaxa
{
    public List<int> LancamentoContabilTaxaIds { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list gives null rather than a filter.
        if (LancamentoContabilTaxaIds == null || !LancamentoContabilTaxaIds.Any())
            return null;

        // The fee entry column is compared here, not LancamentoContabilId. Example: [40] keeps
        // movements whose fee entry is 40.
        return e => LancamentoContabilTaxaIds.Contains(e.LancamentoContabilDeTaxaId);
    }
}
