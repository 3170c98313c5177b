/*
 * Keeps the SAP card receipts whose NumeroDoResumoDeVenda matches one of the strings in
 * NumerosDosResumos. The match is an exact string equality. A null or empty list returns null, so
 * it leaves the result unrestricted rather than empty.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorListaDeResumos : IFiltroComprovanteDeCartaoPorListaDeResumos
{
    public List<String> NumerosDosResumos { get; set; } = [];

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (NumerosDosResumos == null || !NumerosDosResumos.Any())
            return null;

        return e => NumerosDosResumos.Contains(e.NumeroDoResumoDeVenda);
    }
}
