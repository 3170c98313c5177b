/*
 * Holds one sales summary line of an EEVD file, which FileHelpers reads column by column in field
 * order; dates use the ddMMyyyy pattern and money columns go through Convert2Decimal.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd01ResumoDeVendas
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDeCredito;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoResumoDevenda;
        /// <summary>
        /// NumeroRv and QuantidadeVenda are parsed as integers, so a non-numeric value in either
        /// column stops the line from converting.
        /// </summary>
        public int NumeroRv;
        public int QuantidadeVenda;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDesconto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;
        public string TipoDeResumo;
        public string Banco;
        public string Agencia;
        public string ContaCorrente;
        public string Bandeira;
    }
}
