using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros;

/// <summary>
/// Retornos by file date: a start date is required for a condition. With none of the dates the
/// filter admits no retorno; with only the end date it adds no condition.
/// </summary>
public class FiltraCustodiaDeChequeRetornoPorData : IFiltraCustodiaDeChequeRetornoPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<CustodiaDeChequeRetorno, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return r => false;

        if (DataDeInicio == null)
            return null;

        if (DataDeTermino == null)
            return r => r.DataArquivo >= DataDeInicio;

        return r => r.DataArquivo >= DataDeInicio && r.DataArquivo <= DataDeTermino;
    }
}
