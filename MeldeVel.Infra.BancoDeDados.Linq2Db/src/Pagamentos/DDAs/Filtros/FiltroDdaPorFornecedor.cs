/*
 * Gives a predicate that keeps the DDA titles of one business partner code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;

public class FiltroDdaPorFornecedor : IFiltroDdaPorFornecedor
{
    public string CardCode { get; set; }

    public Expression<Func<Dda, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty code yields null and adds no condition; a code of only spaces still
        // filters.
        if (string.IsNullOrEmpty(CardCode))
            return null;

        return e => e.CodigoParceiro == CardCode;
    }
}
