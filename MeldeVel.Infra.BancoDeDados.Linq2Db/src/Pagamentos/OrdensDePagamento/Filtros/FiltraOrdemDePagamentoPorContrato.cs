/*
 * Turns a list of bank contract codes into a payment-order predicate; a null or empty list gives
 * null, which the order repository takes as no filter.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros;

public class FiltraOrdemDePagamentoPorContrato : IFiltraOrdemDePagamentoPorContrato
{
    public List<int> ContratosCodigo { get; set; } = [];

    public Expression<Func<OrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ContratosCodigo == null || !ContratosCodigo.Any())
            return null;

        return e => ContratosCodigo.Contains(e.CodigoDoContratoBancario);
    }
}
