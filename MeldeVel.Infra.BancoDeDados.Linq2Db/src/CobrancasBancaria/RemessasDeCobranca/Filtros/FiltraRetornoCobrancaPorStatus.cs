/*
 * Limits RetornoCobranca rows to the status codes held in StatuIds. A null or empty list yields
 * null, so no condition is added.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;

public class FiltraRetornoCobrancaPorStatus : IFiltraRetornoCobrancaPorStatus
{
    public List<int> StatuIds { get; set; } = [];

    public Expression<Func<RetornoCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (StatuIds == null || !StatuIds.Any())
            return null;

        return e => StatuIds.Contains(e.Status);
    }
}
