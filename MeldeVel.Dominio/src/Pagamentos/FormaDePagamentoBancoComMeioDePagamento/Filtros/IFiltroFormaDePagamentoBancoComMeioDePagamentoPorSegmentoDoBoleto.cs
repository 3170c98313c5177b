/*
 * Filter variant carrying a boleto segment type for its predicate to compare.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros
{
    public interface IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto : IFiltroFormaDePagamentoBancoComMeioDePagamento
    {
        TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get ; set ; }
    }
}
