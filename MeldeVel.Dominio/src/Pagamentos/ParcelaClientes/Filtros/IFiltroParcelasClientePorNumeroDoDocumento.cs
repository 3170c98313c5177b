/*
 * Adds a single settable integer document number to the base customer-installment filter.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
public interface IFiltroParcelasClientePorNumeroDoDocumento : IFiltroParcelaCliente
{
    int NumeroDoDocumento { get; set; }
}
