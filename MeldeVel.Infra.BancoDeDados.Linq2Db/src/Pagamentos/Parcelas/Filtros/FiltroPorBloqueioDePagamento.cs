/*
 * Keeps instalments by their payment block code: true matches Y and false matches N. This filter
 * always adds a condition and never returns null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorBloqueioDePagamento : IFiltroPorBloqueioDePagamento
{
    public bool BloqueioDePagamento { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        var bloqueio = BloqueioDePagamento ? "Y" : "N";
        return e => e.CodigoBloqueioPagamento == bloqueio;
    }
}
