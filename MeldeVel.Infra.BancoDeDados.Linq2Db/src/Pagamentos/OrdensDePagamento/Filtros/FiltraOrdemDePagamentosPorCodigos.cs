/*
 * Limits payment orders to the codes listed; a null or empty list gives null, so the query is not
 * limited by code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros;

public class FiltraOrdemDePagamentosPorCodigos : IFiltraOrdemDePagamentosPorCodigos
{
    public List<int> ListaIds { get; set; } = [];

    public Expression<Func<OrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaIds == null || !ListaIds.Any())
            return null;

        // The lambda reads ListaIds through the property when the query runs, not when the
        // expression is built.
        return e => ListaIds.Contains(e.Codigo);
    }
}
