/*
 * Builds the bank-code condition for statement-processing queries, keeping rows whose BancoCodigo
 * equals the set code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoMovimentoPorBanco : IFiltraExtratoProcessamentoPorBanco
{
    public string BancoCodigo { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty code gives no condition, while a code of only whitespace still filters.
        if (string.IsNullOrEmpty(BancoCodigo))
            return null;

        return e => e.BancoCodigo == BancoCodigo;
    }
}
