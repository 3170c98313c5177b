/*
 * Builds a predicate that keeps renegotiations whose EmpresaId is in EmpresaIds. A null or empty
 * list yields null instead of a predicate.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;

public class FiltraRenegociacaoPorEmpresaId : IFiltraRenegociacaoPorEmpresaId
{
    public List<int> EmpresaIds { get; set; } = [];

    public Expression<Func<Renegociacao, bool>> ObterExpressaoParaFiltro()
    {
        if (EmpresaIds == null || !EmpresaIds.Any())
            return null;

        // The lambda captures this, so items added to EmpresaIds later still change what the
        // expression matches.
        return e => EmpresaIds.Contains(e.EmpresaId);
    }
}
