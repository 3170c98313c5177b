/*
 * Builds the contract condition that keeps contracts whose Descricao contains the given text
 * anywhere, not only as a whole match.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorDescricao : IFiltroContratoBancarioPorDescricao
{
    public string Descricao { get; set; }

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        // Null or empty text adds no condition.
        if (string.IsNullOrEmpty(Descricao))
            return null;

        return e => e.Descricao.Contains(Descricao);
    }
}
