using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoProcessamentoPorContaBancaria : IFiltraExtratoProcessamentoPorContaBancaria
{
    public string ContaBancaria { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(ContaBancaria))
            return null;

        // A statement belongs to the account of its description.
        return e => e.Descricao.Contains(ContaBancaria);
    }
}
