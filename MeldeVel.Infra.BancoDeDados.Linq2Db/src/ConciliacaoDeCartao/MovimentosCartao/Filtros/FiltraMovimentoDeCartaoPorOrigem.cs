/*
 * Builds a movement filter on Origem that is always applied.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorOrigem : IFiltraMovimentoDeCartaoPorOrigem
{
    public int Origem { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Never returns null. An Origem left unset stays 0 and keeps only movements with Origem 0.
        return e => e.Origem == Origem;
    }
}
