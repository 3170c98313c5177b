/*
 * Gives a filter start and end dates. Both are nullable, so either bound can be absent.
 */
using System;

namespace MeldeVel.Dominio.Filtros
{
    public interface IFiltroPorPeriodo
    {
        DateTime? DataDeInicio { get; set; }

        DateTime? DataDeTermino { get; set; }
    }
}
