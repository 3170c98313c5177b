/*
 * Filter variant carrying a TiposDeFormaDePagamentoBancoEnum value, the bank payment form side of
 * the link.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros
{
    public interface IFiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento : IFiltroFormaDePagamentoBancoComMeioDePagamento
    {
        TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get ; set ; }
    }
}
