/*
 * Gives a query predicate that keeps only the DDA titles of one contract.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;

public class FiltroDdaPorContrato : IFiltroDdaPorContrato
{
    public int CodigoDoContrato { get; set; }

    public Expression<Func<Dda, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Never null, so this filter always adds a condition, even with the default contract code
        // 0.
        return e => e.CodigoDoContrato == CodigoDoContrato;
    }
}
