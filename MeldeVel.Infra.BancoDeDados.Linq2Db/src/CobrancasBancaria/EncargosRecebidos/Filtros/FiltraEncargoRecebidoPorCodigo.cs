/*
 * Builds an optional predicate on Codigo: an empty Codigos list yields null so callers can skip
 * it, otherwise records whose Codigo is listed match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorCodigo : IFiltraEncargoRecebidoPorCodigo
{
    public List<int> Codigos { get; set; } = [];

    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!Codigos.Any())
            return null;
        
        return e => Codigos.Contains(e.Codigo);
    }
}
