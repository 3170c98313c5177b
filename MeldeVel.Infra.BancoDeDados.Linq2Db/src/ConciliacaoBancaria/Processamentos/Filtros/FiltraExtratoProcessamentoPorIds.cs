/*
 * Builds the condition that keeps the statement processings whose Id is in Ids.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoProcessamentoPorIds : IFiltraExtratoProcessamentoPorIds
{
    public List<int> Ids { get; set; } = [];

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // Null or empty Ids means no condition, so every processing remains.
        if (Ids == null || !Ids.Any())
            return null;

        return e => Ids.Contains(e.Id);
    }
}
