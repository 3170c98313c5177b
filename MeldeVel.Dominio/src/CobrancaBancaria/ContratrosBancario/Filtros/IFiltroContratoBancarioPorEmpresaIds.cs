/*
 * A ContratoBancario filter whose criterion is EmpresaIds, a settable list of integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorEmpresaIds : IFiltroContratoBancario
    {
        List<int> EmpresaIds { get; set; }
    }
}
