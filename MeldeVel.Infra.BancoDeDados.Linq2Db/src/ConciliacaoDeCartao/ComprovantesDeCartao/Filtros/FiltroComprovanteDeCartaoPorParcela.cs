/*
 * Keeps the SAP card receipts whose Parcela equals the set string. The match is exact string
 * equality. A null or empty Parcela returns null, and the receipt query then skips this filter.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorParcela : IFiltroComprovanteDeCartaoPorParcela
{
    public string Parcela { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(Parcela))
            return null;

        return e => e.Parcela == Parcela;
    }
}
