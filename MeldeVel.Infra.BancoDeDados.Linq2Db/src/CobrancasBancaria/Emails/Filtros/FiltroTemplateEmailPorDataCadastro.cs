using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros;

public class FiltroTemplateEmailPorDataCadastro : IFiltroTemplateEmailPorDataCadastro
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<TemplateEmail, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataCadastro >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataCadastro <= DataDeTermino;

        // Both ends are inclusive and compare full timestamps, so an end set at midnight drops
        // rows registered later that day.
        return e => e.DataCadastro >= DataDeInicio && e.DataCadastro <= DataDeTermino;
    }
}
