/*
 * Defines the read-only store for links between bank payment forms and payment means. It returns
 * one link by code, all links, or those passing a params array of filters.
 */
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento
{
    public interface ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
    {
        VinculoDeFormaDePagamentoBancoComMeioDePagamento ObterPor(int codigo);
        IEnumerable<VinculoDeFormaDePagamentoBancoComMeioDePagamento> ObterPor(params IFiltroFormaDePagamentoBancoComMeioDePagamento[] filtros);
        IEnumerable<VinculoDeFormaDePagamentoBancoComMeioDePagamento> Todos();
    }
}
