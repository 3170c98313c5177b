/*
 * Keeps the instalments of one supplier code. A null CardCode becomes an empty string, so the
 * condition is always added and never skipped.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorFornecedor : IFiltroPorFornecedor
{
    public string CardCode { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        var codigo = CardCode ?? string.Empty;
        return e => e.CodigoFornecedor == codigo;
    }
}
