using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    /// <summary>
    /// A condition on renegotiations; a filter with nothing set gives no expression and is left
    /// out.
    /// </summary>
    public interface IFiltroRenegociacao
    {
        Expression<Func<Renegociacao, bool>> ObterExpressaoParaFiltro();
    }
}
