/*
 * Filters SAP card receipts by the integer Reconhecido. The filter is never switched off: the
 * default 0 keeps only rows whose Reconhecido is 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorStatusReconhecimento : IFiltroComprovanteDeCartaoPorStatusReconhecimento
{
    public int Reconhecido { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.Reconhecido == Reconhecido;
    }
}
