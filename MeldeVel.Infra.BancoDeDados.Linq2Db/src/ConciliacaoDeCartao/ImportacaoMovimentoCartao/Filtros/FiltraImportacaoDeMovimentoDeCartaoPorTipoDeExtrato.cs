/*
 * Filters card movement imports by TipoDeConciliacao. A null value returns null, meaning no
 * restriction. Any value, 0 included, keeps only the imports with an equal TipoDeConciliacao.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;

public class FiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorTipoDeExtrato
{
    public int? TipoDeConciliacao { get; set; }

    public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (TipoDeConciliacao == null)
            return null;

        return c => c.TipoDeConciliacao == TipoDeConciliacao;
    }
}
