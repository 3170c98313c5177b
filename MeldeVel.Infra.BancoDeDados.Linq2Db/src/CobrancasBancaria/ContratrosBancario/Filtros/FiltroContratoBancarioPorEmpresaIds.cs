/*
 * Builds the contract condition that keeps only contracts whose EmpresaId is in EmpresaIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorEmpresaIds : IFiltroContratoBancarioPorEmpresaIds
{
    public List<int> EmpresaIds { get; set; } = [];

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty yields null, leaving contracts of every company in.
        if (EmpresaIds == null || !EmpresaIds.Any())
            return null;

        return e => EmpresaIds.Contains(e.EmpresaId);
    }
}
