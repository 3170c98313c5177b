/*
 * Builds the predicate that keeps payments whose BoletoSituacao, cast to int, is one of
 * SituacaoIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorSituacao : IFiltroPagamentoPorSituacao
{
    public List<int> SituacaoIds { get; set; } = [];

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (SituacaoIds == null || !SituacaoIds.Any())
            return null;

        // The cast turns BoletoSituacao into an int so it can be tested against the int list.
        return e => SituacaoIds.Contains((int)e.BoletoSituacao);
    }
}
