/*
 * Base filter for SAP card receipts: each filter yields an expression tree predicate over
 * ComprovanteDeCartaoSap.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    public interface IFiltroComprovanteDeCartao
    {
        Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro();
    }
}
