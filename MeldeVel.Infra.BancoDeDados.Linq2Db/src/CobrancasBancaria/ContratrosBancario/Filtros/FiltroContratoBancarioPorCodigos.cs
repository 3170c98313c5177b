/*
 * Builds the contract condition that keeps only contracts whose Codigo is in Codigos.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorCodigos : IFiltroContratoBancarioPorCodigos
{
    public List<int> Codigos { get; set; } = [];

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty means no condition, not no contracts.
        if (Codigos == null || !Codigos.Any())
            return null;

        return e => Codigos.Contains(e.Codigo);
    }
}
