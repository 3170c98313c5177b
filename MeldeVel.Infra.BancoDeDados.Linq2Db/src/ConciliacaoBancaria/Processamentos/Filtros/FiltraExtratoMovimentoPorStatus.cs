/*
 * Builds the status condition for statement-processing queries, keeping rows whose Status is in
 * StatusIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoMovimentoPorStatus : IFiltraExtratoProcessamentoPorStatus
{
    public List<Int32> StatusIds { get; set; } = [];

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // An empty or null list turns this condition off instead of matching nothing.
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.Status);
    }
}
