using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// A filter of the retornos; each yields an expression the repository combines into its query.
    /// </summary>
    public interface IFiltraAdminCreditoRetorno
    {
        Expression<Func<AdminCreditoRetorno, bool>> ObterExpressaoParaFiltro();
    }
}
