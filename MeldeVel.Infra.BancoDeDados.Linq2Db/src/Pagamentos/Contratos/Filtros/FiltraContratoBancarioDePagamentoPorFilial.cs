/*
 * Filters contracts to the branch codes in CodigoFilial: [3, 5] keeps contracts of branch 3 or 5.
 * A null or empty list yields no expression, so every branch passes.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;

public class FiltraContratoBancarioDePagamentoPorFilial : IFiltraContratoBancarioDePagamentoPorFilial
{
    public List<int> CodigoFilial { get; set; } = [];

    public Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (CodigoFilial == null || !CodigoFilial.Any())
            return null;

        return e => CodigoFilial.Contains(e.CodigoDaFilial);
    }
}
