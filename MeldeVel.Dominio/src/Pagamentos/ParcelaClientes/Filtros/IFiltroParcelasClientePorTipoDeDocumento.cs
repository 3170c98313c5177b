/*
 * Adds a settable list of TiposDeDocumentosDaParcelaClienteEnum values to the base
 * customer-installment filter, so several document types can be given at once.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
public interface IFiltroParcelasClientePorTipoDeDocumento : IFiltroParcelaCliente
{
    List<TiposDeDocumentosDaParcelaClienteEnum> TiposDeDocumentosDaParcelas { get; set; }
}
