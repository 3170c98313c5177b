/*
 * Keeps instalments whose CodigoDaFilial is in the list of branch codes. A null or empty list
 * returns null, meaning no branch condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorFilial : IFiltroPorFilial
{
    public List<int> CodigoDaFilial { get; set; } = [];

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (CodigoDaFilial == null || !CodigoDaFilial.Any())
            return null;

        return e => CodigoDaFilial.Contains(e.CodigoDaFilial);
    }
}
