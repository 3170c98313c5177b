/*
 * Contract that lists the accounting periods currently being closed.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.PeriodosContabeis
{
    public interface ITodosOsPeriodosContabeis
    {
        List<PeriodoContabil> ObterEmEncerramento();
    }
}
