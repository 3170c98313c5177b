/*
 * Declares customer-installment queries: a general lookup from filters, and a positive-balance
 * lookup that takes either filter objects or one FiltrosParcelasCliente. A separate call receives
 * a list of installments and a flag for filling combos.
 */
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes;
public interface IServicoDeParcelasCliente
{
    List<ParcelaCliente> ObterPor(params IFiltroParcelaCliente[] filtroDaParcelaClientes);

    List<ParcelaCliente> ObterParcelasComSaldoPositivoParaCliente(params IFiltroParcelaCliente[] filtroDaParcelaClientes);

    List<ParcelaCliente> ObterParcelasComSaldoPositivoParaCliente(FiltrosParcelasCliente filtrosParcelasCliente);

    void PreencherCombos(List<ParcelaCliente> parcelas, bool preencherCombos);
}
