/*
 * Builds the issue-date filter for billing slips as an inclusive range on DataDocumento, with
 * either bound optional.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorEmissao : IFiltraBoletoCobrancaPorEmissao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // The issue date is the document's date (the posting date has its own filter).
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // With only a start bound set, every slip dated on or after it is kept.
        if (DataDeTermino == null)
            return e => e.DataDocumento >= DataDeInicio;

        // With only an end bound set, every slip dated on or before it is kept.
        if (DataDeInicio == null)
            return e => e.DataDocumento <= DataDeTermino;

        return e => e.DataDocumento >= DataDeInicio && e.DataDocumento <= DataDeTermino;
    }
}
