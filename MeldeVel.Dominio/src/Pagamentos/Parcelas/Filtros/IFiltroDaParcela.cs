/*
 * Each installment filter supplies its condition as an expression tree over Parcela, so filters
 * can be combined in a query.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

public interface IFiltroDaParcela
{
    Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro();
}
