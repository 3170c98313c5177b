/*
 * Holds one link, identified by Codigo, that pairs a payment means, a transfer type and a boleto
 * segment with a bank payment form. It stores values only and contains no lookup or logic.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento
{
    public class VinculoDeFormaDePagamentoBancoComMeioDePagamento
    {
        public int Codigo { get; set; }

        public TiposDeMeioPagamento MeioDePagamento { get; set; }

        public TiposDeTransferenciaEnum TipoDeTransferencia { get; set; }

        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }

        public TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }
    }
}
