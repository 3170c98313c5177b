/*
 * Adds a settable list of integer branch codes to the base customer-installment filter.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
public interface IFiltroParcelasClientePorFilial : IFiltroParcelaCliente
{
    List<int> CodigosDaFilial { get; set; }
}
