/*
 * Builds an optional predicate on ModeloDaNota: an empty Modelos list yields null so callers can
 * skip it, otherwise records whose ModeloDaNota is listed match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorModelo : IFiltraEncargoRecebidoPorModelo
{
    public List<int> Modelos { get; set; } = [];
    
    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!Modelos.Any())
            return null;

        return e => Modelos.Contains(e.ModeloDaNota);
    }
}
