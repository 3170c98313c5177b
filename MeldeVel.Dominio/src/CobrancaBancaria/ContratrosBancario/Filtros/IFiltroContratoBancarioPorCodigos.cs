/*
 * A ContratoBancario filter whose criterion is Codigos, a settable list of integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorCodigos : IFiltroContratoBancario
    {
        List<int> Codigos { get; set; }
    }
}
