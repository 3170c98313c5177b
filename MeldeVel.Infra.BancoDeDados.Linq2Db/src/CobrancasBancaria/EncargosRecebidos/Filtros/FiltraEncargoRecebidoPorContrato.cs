/*
 * Builds an optional predicate on ContratoId: an empty ContratoIds list yields null so callers can
 * skip it, otherwise records whose ContratoId is listed match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorContrato : IFiltraEncargoRecebidoPorContrato
{
    public List<int> ContratoIds { get; set; } = [];
    
    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!ContratoIds.Any())
            return null;

        return e => ContratoIds.Contains(e.ContratoId);
    }
}
