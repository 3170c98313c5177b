/*
 * Builds the predicate a transfer filter applies, as an expression tree rather than a compiled
 * delegate.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreConta
    {
        Expression<Func<TransferenciaEntreConta, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
