/*
 * Filter variant carrying a TiposDeMeioPagamento value, the payment means side of the link.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros
{
    public interface IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento : IFiltroFormaDePagamentoBancoComMeioDePagamento
    {
        TiposDeMeioPagamento MeioDePagamento { get ; set ; }
    }
}
