/*
 * Keeps instalments either with a linked payment or without one, depending on which flag is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorPagamentoVinculado : IFiltroPorPagamentoVinculado
{
    public bool ComPagamentoVinculado { get; set; }
    public bool SemPagamentoVinculado { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // This flag is checked first, so it wins when both flags are set. A payment code of 0 or
        // below counts as not linked here.
        if (ComPagamentoVinculado)
            return e => e.CodigoDoPagamento > 0;

        // As the query's form (CodigoDoPagamento compared with null), it matches no instalment.
        if (SemPagamentoVinculado)
            return e => (int?)e.CodigoDoPagamento == null;

        // With neither flag set it returns null, so no condition is added.
        return null;
    }
}
