/*
 * Builds the condition that keeps only the processings of one statement setting, matched by
 * ConfiguracaoExtratoId.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoProcessamentoPorConfiguracaoExtrato : IFiltraExtratoProcessamentoPorConfiguracaoExtrato
{
    public int ConfiguracaoExtratoId { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // This filter never returns null, so when left at the default of 0 it keeps only rows
        // whose id is 0.
        return e => e.ConfiguracaoExtratoId == ConfiguracaoExtratoId;
    }
}
