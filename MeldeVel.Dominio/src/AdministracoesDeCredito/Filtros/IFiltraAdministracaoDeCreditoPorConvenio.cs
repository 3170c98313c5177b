/*
 * Filter variant that narrows credit-administration records to one agreement id.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    public interface IFiltraAdministracaoDeCreditoPorConvenio : IFiltraAdministracaoDeCredito
    {
        int ConvenioId { get; set; }
    }
}
