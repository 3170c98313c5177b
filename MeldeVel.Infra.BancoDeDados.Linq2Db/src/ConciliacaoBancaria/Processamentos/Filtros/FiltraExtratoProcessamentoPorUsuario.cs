/*
 * Builds the condition that keeps the statement processings run by the user named in
 * UsuarioProcesso, compared exactly.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoProcessamentoPorUsuario : IFiltraExtratoProcessamentoPorUsuario
{
    public string UsuarioProcesso { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty name adds no condition, but whitespace still filters.
        if (string.IsNullOrEmpty(UsuarioProcesso))
            return null;

        return e => e.UsuarioProcesso == UsuarioProcesso;
    }
}
