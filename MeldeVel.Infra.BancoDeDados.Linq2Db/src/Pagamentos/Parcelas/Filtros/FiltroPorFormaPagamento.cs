/*
 * Keeps instalments whose FormaDePagamento exactly equals the one given. A null or empty value
 * returns null, so the payment method is not filtered.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorFormaPagamento : IFiltroPorFormaPagamento
{
    public string FormaDePagamento { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(FormaDePagamento))
            return null;

        return e => e.FormaDePagamento == FormaDePagamento;
    }
}
