/*
 * Keeps the SAP card receipts whose FilialId is in FilialIds. A null or empty list returns null,
 * which means no branch restriction, not no rows. The lambda reads FilialIds through the instance
 * when the query runs.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorFilial : IFiltroComprovanteDeCartaoPorFilial
{
    public List<Int32> FilialIds { get; set; } = [];

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (FilialIds == null || !FilialIds.Any())
            return null;

        return e => FilialIds.Contains(e.FilialId);
    }
}
