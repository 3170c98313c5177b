/*
 * Builds an optional movement filter that keeps movements whose ContratoCodigo is in ContratoIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorContrato : IFiltraMovimentoDeCartaoPorContrato
{
    public List<int> ContratoIds { get; set; } = [];

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list gives null, so no IN test is built from nothing.
        if (ContratoIds == null || !ContratoIds.Any())
            return null;

        // Example: ContratoIds [4, 9] keeps the movements of contract 4 or 9.
        return e => ContratoIds.Contains(e.ContratoCodigo);
    }
}
