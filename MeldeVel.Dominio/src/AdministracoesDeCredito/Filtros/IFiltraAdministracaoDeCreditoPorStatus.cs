/*
 * Filter variant that carries a list of integer status ids to match records against.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    public interface IFiltraAdministracaoDeCreditoPorStatus : IFiltraAdministracaoDeCredito
    {
        List<int> StatusIds { get; set; }
    }
}
