/*
 * Builds an optional predicate on TipoDeTitulo: an empty TiposDeTitulo list yields null so callers
 * can skip it, otherwise records whose TipoDeTitulo is in the list match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorTipoDeTitulo : IFiltraEncargoRecebidoPorTipoDeTitulo
{
    public List<int> TiposDeTitulo { get; set; } = [];

    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!TiposDeTitulo.Any())
            return null;

        return e => TiposDeTitulo.Contains(e.TipoDeTitulo);
    }
}
