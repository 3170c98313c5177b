/*
 * Turns a list of status numbers into a payment-order predicate on StatusId; a null or empty list
 * gives null, so status is not filtered.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros;

public class FiltraOrdemDePagamentoPorStatus : IFiltraOrdemDePagamentoPorStatus
{
    public List<int> ListaDeStatus { get; set; } = [];

    public Expression<Func<OrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeStatus == null || !ListaDeStatus.Any())
            return null;

        return e => ListaDeStatus.Contains(e.StatusId);
    }
}
