/*
 * Builds the condition that keeps payment-order returns whose contract code is in ContratosCodigo,
 * or adds none.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros;

public class FiltraRetornoDeOrdemDePagamentoPorContrato : IFiltraRetornoDeOrdemDePagamentoPorContrato
{
    public List<int> ContratosCodigo { get; set; } = [];

    public Expression<System.Func<MeldeVel.Dominio.Pagamentos.RetornoDePagamento.RetornoDeOrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list adds no condition, so every return stays rather than none.
        if (ContratosCodigo == null || !ContratosCodigo.Any())
            return null;

        return e => ContratosCodigo.Contains(e.CodigoDoContrato);
    }
}
