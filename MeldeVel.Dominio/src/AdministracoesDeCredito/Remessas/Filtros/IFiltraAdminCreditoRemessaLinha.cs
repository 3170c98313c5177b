using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// A filter of the boletos searched for a remessa; each yields an expression the repository
    /// combines into its query.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinha
    {
        Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro();
    }
}
