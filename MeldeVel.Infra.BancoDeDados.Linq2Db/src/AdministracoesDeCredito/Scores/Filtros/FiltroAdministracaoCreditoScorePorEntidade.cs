/*
 * Builds an optional filter of credit consultations by entity id.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;

public class FiltroAdministracaoCreditoScorePorEntidade : IFiltroAdministracaoCreditoScorePorEntidade
{
    public int EntidadeId { get; set; }

    public Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro()
    {
        // Ids of zero or below count as unset and give null, so every entity passes.
        if (EntidadeId <= 0)
            return null;

        return c => c.EntidadeId == EntidadeId;
    }
}
