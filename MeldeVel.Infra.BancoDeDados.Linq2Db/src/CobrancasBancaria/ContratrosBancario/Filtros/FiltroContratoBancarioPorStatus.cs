/*
 * Turns the flags Ativo and Inativo into one condition on the contract's Inativo column.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorStatus : IFiltroContratoBancarioPorStatus
{
    public bool Ativo { get; set; }
    public bool Inativo { get; set; }

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        // Asking for both, or for neither, leaves every contract in.
        if (Ativo == Inativo)
            return null;

        // Here exactly one flag is set: Inativo alone keeps inactive contracts, Ativo alone keeps
        // those with Inativo false.
        return e => e.Inativo == Inativo;
    }
}
