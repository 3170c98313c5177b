/*
 * A ContratoBancario filter carrying several FormasDePagamento as a list of strings, not a single
 * value.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorFormaDePagamento: IFiltroContratoBancario
    {
        List<string> FormasDePagamento { get; set; }
    }
}
