/*
 * Adds a nullable start and end document date to the customer instalment filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros
{
    public interface IFiltroParcelasClientePorDataDocumento : IFiltroParcelaCliente
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
