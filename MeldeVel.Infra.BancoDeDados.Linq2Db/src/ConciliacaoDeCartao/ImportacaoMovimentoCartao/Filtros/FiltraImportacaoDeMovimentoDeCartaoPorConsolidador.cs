/*
 * Filters card movement imports by ConsolidadorCodigo, overriding the expression of the base
 * FiltraImportacaoDeMovimentoDeCartao. A null or empty code returns null, which signals no
 * restriction. Any other value keeps only the imports whose ConsolidadorCodigo matches it exactly.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;

public class FiltraImportacaoDeMovimentoDeCartaoPorConsolidador : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorConsolidador
{
    public string ConsolidadorCodigo { get; set; }

    public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(ConsolidadorCodigo))
            return null;

        return c => c.ConsolidadorCodigo == ConsolidadorCodigo;
    }
}
