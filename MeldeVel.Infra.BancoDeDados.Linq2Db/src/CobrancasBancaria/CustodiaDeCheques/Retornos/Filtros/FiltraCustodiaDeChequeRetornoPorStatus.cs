/*
 * Builds a filter that keeps cheque custody returns whose Status is in a list, or no filter at all
 * when the list is null or empty.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros;

public class FiltraCustodiaDeChequeRetornoPorStatus : IFiltraCustodiaDeChequeRetornoPorStatus
{
    public List<int> StatuIds { get; set; } = [];

    public Expression<Func<CustodiaDeChequeRetorno, bool>> ObterExpressaoParaFiltro()
    {
        if (StatuIds == null || !StatuIds.Any())
            return null;

        // The list is captured, not copied, so its contents are read when the query is translated.
        return e => StatuIds.Contains(e.Status);
    }
}
