/*
 * Keeps contracts whose ProcessarRetornoAutomatico equals the flag; there is no null case, so
 * leaving the flag at its default false still filters to contracts with it off.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorRetornoAutomatico : IFiltroContratoBancarioPorRetornoAutomatico
{
    public bool RetornoAutomatico { get; set; }

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.ProcessarRetornoAutomatico == RetornoAutomatico;
    }
}
