/*
 * Keeps the card movement imports whose Status is one of the integers in Status. An empty list
 * returns null and imposes no restriction. Status must not be null, because Any is called on it
 * without a check.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;

public class FiltraImportacaoDeMovimentoDeCartaoPorStatus : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorStatus
{
    public List<int> Status { get; set; } = [];

    public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (!Status.Any())
            return null;

        return c => Status.Contains(c.Status);
    }
}
