/*
 * Common shape of the transfer filters: each yields a predicate over a transfer as an expression
 * tree, from values set on it beforehand.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaCliente
    {
        Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
