using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines whose boleto has one of the given situations.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorSituacaoBoleto : IFiltroAnaliseVisaoFluxo
    {
        List<int> SituacaoBoletoIds { get; set; }
    }
}
