/*
 * Builds a status predicate from two flags, matching open instalments, closed instalments, or
 * either.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorStatusDaParcela : IFiltroPorStatusDaParcela
{
    public bool ParcelasAbertas { get; set; }
    public bool ParcelasFechadas { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Open and closed together are joined with OR; neither flag adds no condition.
        Expression<Func<Parcela, bool>> expressao = null;

        if (ParcelasAbertas)
            expressao = e => e.Status == StatusDaParcela.Aberto;

        // Closed alone becomes the whole predicate. When open is already set,
        // CombinarComAClausulaOr from the BancoDeDados namespace joins the two, giving Aberto OR
        // Fechado.
        if (ParcelasFechadas)
            expressao = expressao == null
                ? e => e.Status == StatusDaParcela.Fechado
                : expressao.CombinarComAClausulaOr(e => e.Status == StatusDaParcela.Fechado);

        return expressao;
    }
}
