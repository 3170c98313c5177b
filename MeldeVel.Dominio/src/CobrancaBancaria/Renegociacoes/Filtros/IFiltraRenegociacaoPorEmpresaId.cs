/*
 * Filter on renegotiations that narrows the results to a list of company ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    public interface IFiltraRenegociacaoPorEmpresaId : IFiltroRenegociacao
    {
        List<int> EmpresaIds { get; set; }
    }
}
