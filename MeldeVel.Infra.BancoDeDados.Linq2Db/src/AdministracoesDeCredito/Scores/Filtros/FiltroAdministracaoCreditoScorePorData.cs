/*
 * Builds an optional filter of credit consultations by consultation date, with the end day counted
 * whole.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;

public class FiltroAdministracaoCreditoScorePorData : IFiltroAdministracaoCreditoScorePorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<AdministracaoCreditoScore, bool>> ObterExpressaoParaFiltro()
    {
        // With neither date, null is returned and no date condition is added.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataConsulta >= DataDeInicio;

        // The date box gives midnight and a consultation keeps its time, so the end day counts whole.
        if (DataDeInicio == null)
            return c => c.DataConsulta < DataDeTermino.Value.Date.AddDays(1);

        // A start of 1 Aug 00:00 and an end of 3 Aug 00:00 give 1 Aug <= DataConsulta < 4 Aug, so
        // a consultation at 3 Aug 18:10 is kept. The start keeps its own time.
        return c => c.DataConsulta >= DataDeInicio && c.DataConsulta < DataDeTermino.Value.Date.AddDays(1);
    }
}
