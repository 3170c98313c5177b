/*
 * Builds an optional predicate on Status: an empty StatusIds list yields null so callers can skip
 * it, otherwise records whose Status code is listed match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorStatus : IFiltraEncargoRecebidoPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.Status);
    }
}
