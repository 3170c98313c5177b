/*
 * Keeps the SAP card receipts whose Id is in ListIds. A null or empty list returns null and
 * imposes no restriction. For example, ids 3 and 7 keep only those two receipts, while an empty
 * list keeps them all.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorId : IFiltroComprovanteDeCartaoPorId
{
    public List<int> ListIds { get; set; } = [];

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListIds == null || !ListIds.Any())
            return null;

        return e => ListIds.Contains(e.Id);
    }
}
