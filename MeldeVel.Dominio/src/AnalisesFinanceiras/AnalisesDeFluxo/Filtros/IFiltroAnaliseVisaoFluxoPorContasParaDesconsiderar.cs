using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Leaves out the lines of the given ledger accounts.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar : IFiltroAnaliseVisaoFluxo
    {
        List<string> ContasParaDesconsiderar { get; set; }
    }
}
