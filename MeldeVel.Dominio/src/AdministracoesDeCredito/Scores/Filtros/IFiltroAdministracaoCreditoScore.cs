using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// A filter of the credit consultations; each yields an expression the repository combines
    /// into its query, or null when it adds no condition.
    /// </summary>
    public interface IFiltroAdministracaoCreditoScore
    {
        Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro();
    }
}
