using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros
{
    /// <summary>
    /// Base of the card-import filters: each one gives its condition on the import, or null when it
    /// adds none.
    /// </summary>
    public abstract class FiltraImportacaoDeMovimentoDeCartao : IFiltraImportacaoDeMovimentoDeCartao
    {
        public abstract Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
