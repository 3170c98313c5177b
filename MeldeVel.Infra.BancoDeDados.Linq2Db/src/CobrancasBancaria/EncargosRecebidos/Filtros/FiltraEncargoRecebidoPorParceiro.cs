/*
 * Builds an optional predicate on ParceiroCodigo: an empty ParceiroCodigos list yields null so
 * callers can skip it, otherwise records whose ParceiroCodigo is in the list match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorParceiro : IFiltraEncargoRecebidoPorParceiro
{
    public List<string> ParceiroCodigos { get; set; } = [];
    
    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!ParceiroCodigos.Any())
            return null;

        return e => ParceiroCodigos.Contains(e.ParceiroCodigo);
    }
}
