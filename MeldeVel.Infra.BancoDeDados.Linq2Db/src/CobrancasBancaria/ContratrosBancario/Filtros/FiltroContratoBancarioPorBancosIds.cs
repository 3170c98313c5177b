/*
 * Builds the contract condition that keeps only contracts whose BancoId is in BancosIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorBancosIds : IFiltroContratoBancarioPorBancosIds
{
    public List<int> BancosIds { get; set; } = [];

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        // An unset or empty list gives null, meaning no condition.
        if (BancosIds == null || !BancosIds.Any())
            return null;

        return e => BancosIds.Contains(e.BancoId);
    }
}
