/*
 * Builds a movement filter for the automatic reconciliation service that keeps only movements not
 * yet processed by it. For any other process value there is no filter.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica : IFiltraMovimentoDeCartaoPorServicoConciliacaoAutomatica
{
    /// <summary>
    /// Chooses whether the filter applies. Only ServicoConciliacaoAutomatica turns it on.
    /// </summary>
    public ProcessoConciliacaoServicoEnum ProcessoConciliacaoServicoEnum { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The automatic reconciliation service takes the movements it has not processed yet.
        if (ProcessoConciliacaoServicoEnum != ProcessoConciliacaoServicoEnum.ServicoConciliacaoAutomatica)
            return null;

        // Example: with the service process selected, a movement whose ProcessadoPeloServico is
        // true is left out.
        return e => !e.ProcessadoPeloServico;
    }
}
