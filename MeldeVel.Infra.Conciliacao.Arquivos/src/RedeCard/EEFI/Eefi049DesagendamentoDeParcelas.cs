/*
 * Describes a 171-column fixed-width line for the FileHelpers engine, whose fields are taken in
 * declaration order. No member is hidden. Three eight-column dates are parsed (columns 55-62,
 * 64-71 and 72-79), separated by the one-column Bandeira. Four amounts go through Convert2Decimal.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 049 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi049DesagendamentoDeParcelas
    {
        /// <summary>
        /// Untrimmed, so the record code is kept as read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRv;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoNsu;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaParcela;

        /// <summary>
        /// Columns 55-62. Text that does not match the date pattern fails conversion for the whole
        /// line.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCancelamento;

        /// <summary>
        /// The single column 63, between two parsed dates; a width change here would break both
        /// neighbouring date parses.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissaoOrdemCredito;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDaTransacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorOriginalDaParcela;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoCancelamento;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDeReferencia;

        /// <summary>
        /// Columns 146-158. It sits after two twenty-column text fields rather than next to the
        /// other amounts.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoAjuste;

        /// <summary>
        /// Last field, columns 159-171. Because it is optional, a shorter line still reads, leaving
        /// it at 0.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldOptional]
        public decimal ValorDoRvOriginal;
    }
}
