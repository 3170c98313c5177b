using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of the given cash accounts.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorContaCaixa : IFiltroAnaliseVisaoFluxo
    {
        List<string> ContasContabil { get; set; }
    }
}
