/*
 * Payment-report filters supply their condition as an expression tree over RelatorioPagamento, for
 * query composition.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Infra.Arquivos.Pagamento.Relatorios;

namespace MeldeVel.Dominio.Pagamentos.RelatoriosPagamento.Filtros;
public interface IFiltroRelatorioPagamento
{
    Expression<Func<RelatorioPagamento, bool>> ObterExpressaoLambdaParaFiltro();
}
