/*
 * Builds an optional filter that keeps the credit consultations whose TipoRiscoCredito is one of
 * the listed risk types.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;

public class FiltroAdministracaoCreditoScorePorTipoRisco : IFiltroAdministracaoCreditoScorePorTipoRisco
{
    public List<int> TiposRisco { get; set; } = [];

    public Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list returns null, which means no risk-type restriction.
        if (TiposRisco == null || !TiposRisco.Any())
            return null;

        return c => TiposRisco.Contains(c.TipoRiscoCredito);
    }
}
