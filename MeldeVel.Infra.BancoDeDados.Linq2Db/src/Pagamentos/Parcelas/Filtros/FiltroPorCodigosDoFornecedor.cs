/*
 * Keeps instalments whose CodigoFornecedor is in the given list, and a null or empty list returns
 * null and adds nothing. The lambda reads the list when it is evaluated, not when it is built.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorCodigosDoFornecedor : IFiltroPorCodigosDoFornecedor
{
    public List<string> CodigosDoFornecedor { get; set; } = [];

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (CodigosDoFornecedor == null || !CodigosDoFornecedor.Any())
            return null;

        return e => CodigosDoFornecedor.Contains(e.CodigoFornecedor);
    }
}
