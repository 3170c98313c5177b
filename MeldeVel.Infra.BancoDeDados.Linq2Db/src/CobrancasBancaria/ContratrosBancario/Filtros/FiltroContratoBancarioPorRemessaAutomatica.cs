/*
 * Keeps contracts whose GerarRemessaAutomatica equals the flag; the condition is always built, so
 * the default false selects contracts with GerarRemessaAutomatica off.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorRemessaAutomatica : IFiltroContratoBancarioPorRemessaAutomatica
{
    public bool RemessaAutomatica { get; set; }

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.GerarRemessaAutomatica == RemessaAutomatica;
    }
}
