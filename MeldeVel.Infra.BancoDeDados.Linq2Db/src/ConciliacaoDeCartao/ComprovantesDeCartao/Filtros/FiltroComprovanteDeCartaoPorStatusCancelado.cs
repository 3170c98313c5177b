using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorStatusCancelado : IFiltroComprovanteDeCartaoPorStatusCancelado
{
    public int Cancelado { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // A cancelled receipt carries the date it was cancelled; SAP keeps no date as an empty one.
        var semData = new DateTime(1900, 1, 1);
        if (Cancelado == 1)
            return e => e.DataDoCancelamento > semData;

        return e => e.DataDoCancelamento <= semData;
    }
}
