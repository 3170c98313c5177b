/*
 * Filters SAP card receipts by DocBaixa. Unlike the optional filters, it never returns null. A
 * DocBaixa left at its default of 0 still restricts the result to rows whose DocBaixa is 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorDocBaixa : IFiltroComprovanteDeCartaoPorDocBaixa
{
    public int DocBaixa { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.DocBaixa == DocBaixa;
    }
}
