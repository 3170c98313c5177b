/*
 * Builds a predicate that keeps renegotiations whose Codigo is in RenegociacaoIds. A null or empty
 * list yields null instead of a predicate.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;

public class FiltraRenegociacaoPorIds : IFiltraRenegociacaoPorIds
{
    public List<int> RenegociacaoIds { get; set; } = [];

    public Expression<Func<Renegociacao, bool>> ObterExpressaoParaFiltro()
    {
        if (RenegociacaoIds == null || !RenegociacaoIds.Any())
            return null;

        // Matches on Codigo, the renegotiation's own key. The list is read through this when the
        // expression is evaluated.
        return e => RenegociacaoIds.Contains(e.Codigo);
    }
}
