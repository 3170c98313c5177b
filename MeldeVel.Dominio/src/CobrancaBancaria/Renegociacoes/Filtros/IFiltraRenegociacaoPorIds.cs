/*
 * Filter contract carrying a list of renegotiation ids to match against.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    public interface IFiltraRenegociacaoPorIds : IFiltroRenegociacao
    {
        List<int> RenegociacaoIds { get; set; }
    }
}
