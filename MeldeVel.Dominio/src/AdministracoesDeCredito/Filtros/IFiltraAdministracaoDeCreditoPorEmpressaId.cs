/*
 * Filter variant that carries a list of company ids to match records against.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    public interface IFiltraAdministracaoDeCreditoPorEmpressaId : IFiltraAdministracaoDeCredito
    {
        List<int> EmpresaIds { get; set; }
    }
}
