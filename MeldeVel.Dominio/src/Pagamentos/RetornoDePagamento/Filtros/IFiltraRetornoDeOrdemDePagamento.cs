using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros
{
    /// <summary>
    /// Implementar essa interface para novos filtros customizados a serem utilizados na busca dos retornos de pagamentos.
    /// </summary>
    public interface IFiltraRetornoDeOrdemDePagamento
    {
        /// <summary>
        /// Each filter returns an expression rather than a delegate, so the condition stays an
        /// expression tree the query provider can translate.
        /// </summary>
        Expression<System.Func<MeldeVel.Dominio.Pagamentos.RetornoDePagamento.RetornoDeOrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro();
    }

    /// <summary>
    /// Filter by contract codes; the list is mutable so callers can fill it after creating the
    /// filter.
    /// </summary>
    public interface IFiltraRetornoDeOrdemDePagamentoPorContrato : IFiltraRetornoDeOrdemDePagamento
    {
        List<int> ContratosCodigo { get; set; }
    }

    /// <summary>
    /// Statuses are held as int, so they must match the numeric values of
    /// StatusDoRetornoDeOrdemDePagamento.
    /// </summary>
    public interface IFiltraRetornoDeOrdemDePagamentoPorStatus : IFiltraRetornoDeOrdemDePagamento
    {
        List<int> ListaDeStatus { get; set; }
    }
}
