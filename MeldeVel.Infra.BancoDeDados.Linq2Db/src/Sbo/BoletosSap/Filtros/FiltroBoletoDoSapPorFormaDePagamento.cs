/*
 * Builds an exact-match predicate on FormaDePagamento, or returns null for a null or empty value,
 * so that Filtrar skips it.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorFormaDePagamento : IFiltroBoletoDoSapPorFormaDePagamento
{
    public string FormaDePagamento { get; set; }

    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(FormaDePagamento))
            return null;

        // Plain equality, with no partial match.
        return e => e.FormaDePagamento == FormaDePagamento;
    }
}
