using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// A filter of the imported card statements; each yields an expression the repository
    /// combines into its query.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartao
    {
        Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
