/*
 * Adds a settable boolean for positive balance to the base customer-installment filter.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
public interface IFiltroParcelasClientePorSaldoPositivo : IFiltroParcelaCliente
{
    bool FiltrasSaldoPositivo { get; set; }
}
