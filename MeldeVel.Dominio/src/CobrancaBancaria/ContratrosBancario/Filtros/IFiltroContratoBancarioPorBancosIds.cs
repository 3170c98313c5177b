/*
 * A ContratoBancario filter whose criterion is BancosIds, a settable list of integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorBancosIds : IFiltroContratoBancario
    {
        List<int> BancosIds { get; set; }
    }
}
