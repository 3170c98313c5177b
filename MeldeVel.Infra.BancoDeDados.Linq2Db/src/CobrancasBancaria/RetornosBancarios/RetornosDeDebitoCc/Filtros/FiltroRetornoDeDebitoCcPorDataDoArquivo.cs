/*
 * Builds an inclusive date-range condition on DataDoArquivo for account-debit return queries,
 * where either bound may be left unset.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros;

public class FiltroRetornoDeDebitoCcPorDataDoArquivo : IFiltroRetornoDeDebitoCcPorDataDoArquivo
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<RetornoDeDebitoCc, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // With no bounds there is no condition, and the caller does not filter by file date.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // With only a start, the range is open at the top. For example, a start of day 5 keeps
        // files dated day 5 and later.
        if (DataDeTermino == null)
            return r => r.DataDoArquivo >= DataDeInicio;

        if (DataDeInicio == null)
            return r => r.DataDoArquivo <= DataDeTermino;

        return r => r.DataDoArquivo >= DataDeInicio && r.DataDoArquivo <= DataDeTermino;
    }
}
