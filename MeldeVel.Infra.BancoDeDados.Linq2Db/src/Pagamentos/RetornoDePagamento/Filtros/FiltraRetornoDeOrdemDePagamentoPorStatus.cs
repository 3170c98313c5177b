/*
 * Keeps payment returns whose StatusEnum, cast to int, is among the int codes in ListaDeStatus. A
 * null or empty list returns null and adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros;

public class FiltraRetornoDeOrdemDePagamentoPorStatus : IFiltraRetornoDeOrdemDePagamentoPorStatus
{
    public List<int> ListaDeStatus { get; set; } = [];

    public Expression<System.Func<MeldeVel.Dominio.Pagamentos.RetornoDePagamento.RetornoDeOrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeStatus == null || !ListaDeStatus.Any())
            return null;

        return e => ListaDeStatus.Contains((int)e.StatusEnum);
    }
}
