/*
 * Filter that hands its Boleto predicate over as a translatable expression tree.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoleto
    {
        Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
