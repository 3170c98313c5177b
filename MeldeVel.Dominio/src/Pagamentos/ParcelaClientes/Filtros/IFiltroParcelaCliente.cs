/*
 * Each customer-installment filter supplies its condition as an expression tree over
 * ParcelaCliente, for query composition.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

public interface IFiltroParcelaCliente
{
    Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro();
}
