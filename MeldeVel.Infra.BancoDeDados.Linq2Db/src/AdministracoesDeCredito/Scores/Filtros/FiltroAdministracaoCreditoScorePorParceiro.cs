/*
 * Builds an optional exact-match filter of credit consultations by partner code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;

public class FiltroAdministracaoCreditoScorePorParceiro : IFiltroAdministracaoCreditoScorePorParceiro
{
    public string ParceiroCodigo { get; set; }

    public Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty code yields null, so the consultations of every partner are returned.
        if (string.IsNullOrEmpty(ParceiroCodigo))
            return null;

        return c => c.ParceiroCodigo == ParceiroCodigo;
    }
}
