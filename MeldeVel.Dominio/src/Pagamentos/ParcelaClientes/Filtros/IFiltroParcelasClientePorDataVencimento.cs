/*
 * Adds a nullable start and end due date to the customer instalment filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros
{
    public interface IFiltroParcelasClientePorDataVencimento : IFiltroParcelaCliente
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
