/*
 * Holds one negotiated, liquidated debit transaction line of an EEVD file; FileHelpers maps the
 * comma-separated columns to fields in declaration order. Every column is kept as text except
 * ValorRvLiquidado and ValorNegociacao, which go through Convert2Decimal.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd18TransacaoNegociadaLiquidadaDebito
    {
        public string TipoDeRegistro;
        public string NumeroDoPv;
        public string NumeroRv;
        /// <summary>
        /// The five date columns are raw strings, so no date format is enforced when the line is
        /// read.
        /// </summary>
        public string DataRv;
        public string DataCreditoRv;
        public string TipoTransacao;
        public string Bandeira;
        public string TipoNegociacao;
        public string NumeroRvLiquidado;
        public string DataRvLiquidado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorRvLiquidado;
        public string ContratoNegociacao;
        public string CnpjParceiro;
        public string DocumentoNegociacao;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorNegociacao;
        public string DataNegociacao;
        public string DataLiquidacao;
        public string Banco;
        public string Agencia;
        public string Conta;
        public string StatusCredito;
    }
}
