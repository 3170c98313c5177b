/*
 * Filters templates by their inactive flag. A null Inativo returns null, so the filter is skipped;
 * true or false keeps only rows with exactly that flag.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros;

public class FiltroTempleteEmailPorInativo : IFiltroTempleteEmailPorInativo
{
    public bool? Inativo { get; set; }

    public Expression<Func<TemplateEmail, bool>> ObterExpressaoParaFiltro()
    {
        if (Inativo == null)
            return null;

        return e => e.Inativo == Inativo;
    }
}
