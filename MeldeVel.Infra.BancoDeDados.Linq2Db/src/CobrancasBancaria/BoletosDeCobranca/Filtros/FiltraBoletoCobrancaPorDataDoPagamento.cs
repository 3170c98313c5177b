/*
 * Builds the payment-date filter for billing slips from an optional range whose bounds are both
 * inclusive.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorDataDoPagamento : IFiltraBoletoCobrancaPorDataDoPagamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Absent bounds give null. With only DataDeTermino set, every slip whose DataDoPagamento
        // is on or before it is kept.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataDoPagamento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataDoPagamento <= DataDeTermino;

        return e => e.DataDoPagamento >= DataDeInicio && e.DataDoPagamento <= DataDeTermino;
    }
}
