/*
 * Builds an optional predicate on Banco: an empty Bancos list yields null so callers can skip it,
 * otherwise records whose Banco is in the list match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorBanco : IFiltraEncargoRecebidoPorBanco
{
    public List<string> Bancos { get; set; } = [];

    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        if (!this.Bancos.Any())
            return null;

        // The lambda captures this, so Bancos is read when the query runs, not when the expression
        // is built.
        return e => this.Bancos.Contains(e.Banco);
    }
}
