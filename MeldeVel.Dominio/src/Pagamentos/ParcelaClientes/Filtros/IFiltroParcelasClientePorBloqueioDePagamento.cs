/*
 * Adds a settable boolean for payment blocking to the base customer-installment filter.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
public interface IFiltroParcelasClientePorBloqueioDePagamento : IFiltroParcelaCliente
{
    bool FiltrasBloqueioDePagamento { get; set; }
}
