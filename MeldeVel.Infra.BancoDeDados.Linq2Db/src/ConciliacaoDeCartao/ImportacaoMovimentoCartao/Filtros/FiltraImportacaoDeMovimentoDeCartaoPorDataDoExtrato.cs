/*
 * Filters card movement imports on DataDoArquivo, the file date. It returns null when both bounds
 * are null, a single comparison when only one bound is set, and an inclusive range when both are.
 * Bounds compare full DateTime values, so any time part of a bound counts.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;

public class FiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDoArquivo >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDoArquivo <= DataDeTermino;

        return c => c.DataDoArquivo >= DataDeInicio && c.DataDoArquivo <= DataDeTermino;
    }
}
