/*
 * Builds an optional predicate on FilialId: an empty FilialIds list yields null so callers can
 * skip it, otherwise records whose FilialId is listed match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorFilial : IFiltraEncargoRecebidoPorFilial
{
    public List<int> FilialIds { get; set; } = [];

    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!FilialIds.Any())
            return null;

        return e => FilialIds.Contains(e.FilialId);
    }
}
