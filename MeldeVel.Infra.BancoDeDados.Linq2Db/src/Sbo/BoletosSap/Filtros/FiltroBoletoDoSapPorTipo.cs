/*
 * Builds an exact-match predicate on Tipo, or returns null for a null or empty value, which
 * Filtrar then skips.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorTipo : IFiltroBoletoDoSapPorTipo
{
    public string Tipo { get; set; }

    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(Tipo))
            return null;

        return e => e.Tipo == Tipo;
    }
}
