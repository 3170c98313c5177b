/*
 * Keeps instalments whose NumRefFornecedor exactly equals the given supplier reference. Null or
 * empty returns null and adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorNumRefFornecedor : IFiltroPorNumRefFornecedor
{
    public string NumRefFornecedor { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(NumRefFornecedor))
            return null;

        return e => e.NumRefFornecedor == NumRefFornecedor;
    }
}
