/*
 * Builds the predicate that keeps slips whose SituacaoDoBoleto code is one of SituacaoIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorSituacao : FiltroBoleto, IFiltroBoletoPorSituacao
{
    public List<int> SituacaoIds { get; set; } = [];

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty SituacaoIds returns null. Ids 2 and 5 keep slips in situation 2 or 5.
        if (SituacaoIds == null || !SituacaoIds.Any())
            return null;

        return e => SituacaoIds.Contains(e.SituacaoDoBoleto);
    }
}
