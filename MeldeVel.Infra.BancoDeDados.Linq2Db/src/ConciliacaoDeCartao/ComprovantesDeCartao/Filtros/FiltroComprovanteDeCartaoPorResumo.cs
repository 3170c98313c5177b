/*
 * Keeps the SAP card receipts whose NumeroDoResumoDeVenda equals the single NumeroDoResumo. The
 * list form of this match is FiltroComprovanteDeCartaoPorListaDeResumos. A null or empty value
 * returns null and adds no restriction.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorResumo : IFiltroComprovanteDeCartaoPorResumo
{
    public string NumeroDoResumo { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(NumeroDoResumo))
            return null;

        return e => e.NumeroDoResumoDeVenda == NumeroDoResumo;
    }
}
