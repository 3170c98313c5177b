using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtros;

public class FiltraImportacaoDeMovimentoDeCartaoPorOrigem : FiltraImportacaoDeMovimentoDeCartao, IFiltraImportacaoDeMovimentoDeCartaoPorOrigem
{
    public List<int> Origens { get; set; } = [];

    public override Expression<Func<ImportacaoDeMovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The origin of an import is the kind of statement it was read as (TipoDeConciliacao), the
        // same value its lines keep as Origem.
        if (!Origens.Any())
            return null;

        return c => Origens.Contains(c.TipoDeConciliacao);
    }
}
