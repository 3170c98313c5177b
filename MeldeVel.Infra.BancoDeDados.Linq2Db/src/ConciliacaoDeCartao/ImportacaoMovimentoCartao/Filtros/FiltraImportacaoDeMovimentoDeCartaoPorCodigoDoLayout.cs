/*
 * Builds a query expression keeping only card movement imports whose file layout equals a chosen
 * layout code.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros
{
    public class FiltraImportacaoDeMovimentoDeCartaoPorCodigoDoLayout : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorCodigoDoLayout
    {
        public string CodigoDoLayout { get; set; }
        public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
        {
            // The lambda captures this object, so CodigoDoLayout is read when the query runs
            // rather than when the expression is obtained.
            return c => c.LayoutDoArquivo == CodigoDoLayout;
        }
    }
}
