using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros
{
    /// <summary>
    /// A condition on templates, built as an expression so the repository can query with it.
    /// </summary>
    public interface IFiltroTemplateEmail
    {
        Expression<Func<TemplateEmail, bool>> ObterExpressaoParaFiltro();
    }
}
