/*
 * Filters card movement imports on DataDeCriacao. It returns null with no bounds, a one-sided
 * comparison when only one bound is set, and an inclusive range when both are. For example,
 * setting only DataDeInicio keeps the imports created on or after it, and leaves DataDeTermino out
 * of the expression.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;

public class FiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDeCriacao >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDeCriacao <= DataDeTermino;

        return c => c.DataDeCriacao >= DataDeInicio && c.DataDeCriacao <= DataDeTermino;
    }
}
