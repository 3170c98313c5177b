/*
 * Holds one liquidated pre-dated transaction line of an EEVD file; FileHelpers maps the
 * comma-separated columns to the fields in declaration order, parsing three ddMMyyyy dates and
 * three Convert2Decimal amounts.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd09TransacaoPreDatadaLiquidada
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataLiquidacao;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidado;
        /// <summary>
        /// The NSU stays as text, keeping any leading zeros, and sits between the liquidated amount
        /// and the transaction date.
        /// </summary>
        public string NumeroNsu;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataTransacao;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataVencimento;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDesconto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;
        public string Bandeira;
    }
}
