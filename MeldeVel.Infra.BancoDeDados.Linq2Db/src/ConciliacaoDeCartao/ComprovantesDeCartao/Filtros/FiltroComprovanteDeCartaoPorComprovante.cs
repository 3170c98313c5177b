/*
 * Builds the card receipt filter's condition as an exact match between each
 * ComprovanteDeCartaoSap's Comprovante and the text set on the filter.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorComprovante : IFiltroComprovanteDeCartaoPorComprovante
{
    public string Comprovante { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // Null and empty text both give a null expression, not a condition matching receipts with
        // a blank number.
        if (string.IsNullOrEmpty(Comprovante))
            return null;

        return e => e.Comprovante == Comprovante;
    }
}
