using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// Reads the forecast and actual lines of a cash-flow analysis under the given filters.
    /// </summary>
    public interface ITodasAsAnaliseVisaoFluxo
    {
        List<AnaliseVisaoFluxo> ObterPor(params IFiltroAnaliseVisaoFluxo[] filtros);
    }
}
