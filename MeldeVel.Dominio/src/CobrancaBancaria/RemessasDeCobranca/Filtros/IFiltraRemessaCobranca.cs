using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros
{
    /// <summary>
    /// A condition on remittances; a filter with nothing set gives no expression and is left out.
    /// </summary>
    public interface IFiltraRemessaCobranca
    {
        Expression<Func<RemessaCobranca, bool>> ObterExpressaoParaFiltro();
    }
}
