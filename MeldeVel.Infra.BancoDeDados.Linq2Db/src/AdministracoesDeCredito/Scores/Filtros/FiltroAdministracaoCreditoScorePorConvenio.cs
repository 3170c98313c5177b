/*
 * Builds an optional filter of credit consultations by agreement id.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;

public class FiltroAdministracaoCreditoScorePorConvenio : IFiltroAdministracaoCreditoScorePorConvenio
{
    public int ConvenioId { get; set; }

    public Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro()
    {
        // Zero or a negative id is treated as unset, so null is returned and every agreement
        // passes.
        if (ConvenioId <= 0)
            return null;

        return c => c.ConvenioId == ConvenioId;
    }
}
