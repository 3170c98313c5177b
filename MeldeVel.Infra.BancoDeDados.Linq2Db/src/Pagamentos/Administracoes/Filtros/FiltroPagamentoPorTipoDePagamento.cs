/*
 * Builds the predicate that keeps payments whose TipoDePagamento equals this filter's value.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorTipoDePagamento : IFiltroPagamentoPorTipoPagamento
{
    public int TipoDePagamento { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // This always returns a predicate, so 0 is matched when the value is never set.
        return e => e.TipoDePagamento == TipoDePagamento;
    }
}
