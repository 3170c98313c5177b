/*
 * Builds the predicate that keeps slips whose TipoMeioPagamento is among the codes in
 * MeiosDePagamento.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorMeiosDePagamento : FiltroBoleto, IFiltroBoletoPorMeiosDePagamento
{
    public List<int> MeiosDePagamento { get; set; } = [];

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null. With codes 1 and 3, the predicate keeps slips of type
        // 1 or 3.
        if (MeiosDePagamento == null || !MeiosDePagamento.Any())
            return null;

        return e => MeiosDePagamento.Contains(e.TipoMeioPagamento);
    }
}
