/*
 * Builds a predicate that matches one StatusId. It always returns an expression, so a StatusId
 * left at 0 filters for status 0 rather than dropping the condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;

public class FiltraRenegociacaoPorStatus : IFiltraRenegociacaoPorStatus
{
    public int StatusId { get; set; }

    public Expression<Func<Renegociacao, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.StatusId == StatusId;
    }
}
