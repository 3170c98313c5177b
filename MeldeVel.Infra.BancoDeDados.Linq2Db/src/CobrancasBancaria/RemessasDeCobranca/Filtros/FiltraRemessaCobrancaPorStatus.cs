/*
 * Limits remittances to a set of status codes. A null or empty StatusIds gives null, and the list
 * is read from this instance when the expression is evaluated.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;

public class FiltraRemessaCobrancaPorStatus : IFiltraRemessaCobrancaPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<RemessaCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.Status);
    }
}
