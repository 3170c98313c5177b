/*
 * Filter variant that narrows records to one business partner code.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    public interface IFiltraAdministracaoDeCreditoPorParceiro : IFiltraAdministracaoDeCredito
    {
        string ParceiroCodigo { get; set; }
    }
}
