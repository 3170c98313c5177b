/*
 * Builds the predicate that keeps payments whose TipoMeioPagamento is one of MeiosDePagamento.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorMeiosDePagamento : IFiltroPagamentoPorMeiosDePagamento
{
    public List<int> MeiosDePagamento { get; set; } = [];

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null. Codes 1 and 4 keep payments of means 1 or 4.
        if (MeiosDePagamento == null || !MeiosDePagamento.Any())
            return null;

        return e => MeiosDePagamento.Contains(e.TipoMeioPagamento);
    }
}
