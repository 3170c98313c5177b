/*
 * Declares a storage lookup of customer installments from any number of filters, passed through
 * params.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes;
public interface ITodasAsParcelasClientes
{
    List<ParcelaCliente> ObterPor(params IFiltroParcelaCliente[] filtroDaParcelaClientes);
}
