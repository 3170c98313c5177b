/*
 * Filter variant carrying a TiposDeTransferenciaEnum transfer type for its predicate.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros
{
    public interface IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia : IFiltroFormaDePagamentoBancoComMeioDePagamento
    {
        TiposDeTransferenciaEnum TipoDeTransferencia { get ; set ; }
    }
}
