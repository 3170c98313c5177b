/*
 * Payment method codes for this bank's CNAB 240 files, sparse from 1 to 34.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc.CNAB240.Enumeradores
{
    public enum HsbcEmumFormaDePagamento
    {
        CreditoEmContaCorrenteDoProprioBanco = 1,
        ChequePagamentoAdministrativo = 2,
        TransferenciasOutrosBancos = 3,
        CreditoEmContaPoupanca = 5,
        OrdemDePagamento = 10,
        PagamentoConcessionariaETributosComBarras = 11,
        PagamentoDarfDocumentoArrecadacaoNacional = 16,
        /// <summary>
        /// The identifier contains a cedilla, so name-based lookups must match it exactly.
        /// </summary>
        LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco = 30,
        LiquidacaoDeTitulosDeOutrosBancos = 31,
        LiquidacaoTituloNotaFiscal = 32,
        LiquidacaoParcelaCobrancaNaoRegistrada = 33,
        PagamentoDeGps = 34
    }
}
