using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros
{
    /// <summary>
    /// A condition on returns; a filter with nothing set gives no expression, and the repository
    /// then leaves it out.
    /// </summary>
    public interface IFiltraRetornoCobranca
    {
        Expression<Func<RetornoCobranca, bool>> ObterExpressaoParaFiltro();
    }
}
