/*
 * Keeps the SAP card receipts whose DocNumero equals Documento. It always returns an expression,
 * so the default value 0 restricts to DocNumero 0 and does not turn the filter off.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorDocumento : IFiltroComprovanteDeCartaoPorDocumento
{
    public int Documento { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.DocNumero == Documento;
    }
}
