/*
 * Gives a filter that keeps templates whose Codigo is in TemplateIds. Unlike the date and inactive
 * filters it never returns null, so it always restricts the query.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros;

public class FiltroTempleteEmailPorIds : IFiltroTempleteEmailPorIds
{
    public List<int> TemplateIds { get; set; } = [];

    public Expression<Func<TemplateEmail, bool>> ObterExpressaoParaFiltro()
    {
        // An empty list keeps no template.
        return e => TemplateIds.Contains(e.Codigo);
    }
}
