using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoProcessamentoPorContaBancaria : IFiltraExtratoProcessamentoPorContaBancaria
{
    public string ContaBancaria { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // The statement has no account of its own: the repository matches ContaBancaria on the
        // accounts of the statement's lines.
        return null;
    }
}
