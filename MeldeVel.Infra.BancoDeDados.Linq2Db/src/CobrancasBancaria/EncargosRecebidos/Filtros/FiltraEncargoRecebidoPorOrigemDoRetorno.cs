/*
 * Builds an optional predicate on OrigemDoRetorno: an empty OrigensDoRetorno list yields null so
 * callers can skip it, otherwise records whose OrigemDoRetorno is in the list match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorOrigemDoRetorno : IFiltraEncargoRecebidoPorOrigemDoRetorno
{
    public List<int> OrigensDoRetorno { get; set; } = [];
    
    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!OrigensDoRetorno.Any())
            return null;

        return e => OrigensDoRetorno.Contains(e.OrigemDoRetorno);
    }
}
