/*
 * Adds a nullable start and end posting date to the customer instalment filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros
{
    public interface IFiltroParcelasClientePorDataLancamento : IFiltroParcelaCliente
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
