/*
 * Builds the slip-date filter for standalone slips from an optional range whose two bounds are
 * both inclusive.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;

public class FiltraBoletoAvulsoPorDataBoleto : IFiltraBoletoAvulsoPorDataBoleto
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro()
    {
        // No bounds means no condition. A single bound gives an open-ended range; for instance,
        // only DataDeInicio keeps every slip on or after it.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.Data >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.Data <= DataDeTermino;

        return e => e.Data >= DataDeInicio && e.Data <= DataDeTermino;
    }
}
