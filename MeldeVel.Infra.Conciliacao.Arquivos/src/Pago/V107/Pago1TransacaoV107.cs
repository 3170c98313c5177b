/*
 * Maps one fixed-width transaction line onto fields that FileHelpers fills in declaration order,
 * with widths summing to 313. The sale and adjustment types and both dates are converted while
 * reading, so bad digits or dates there fail the line. Five amounts at 86-150 carry two implied
 * decimals. The 161-character Reservado block then fills the line out to column 311.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    /// <summary>
    /// Transaction record of types 1 to 4 (sale, cancellation, adjustment, payment); the record
    /// type is the transaction type the reader filters on. Dates are yyyyMMdd and amounts carry two
    /// implied decimals. The reader takes these fields; the columns up to 311 that it does not take
    /// are kept in Reservado, and columns 312 and 313 are blank.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Pago1TransacaoV107
    {
        /// <summary>
        /// Column 1, untrimmed: the character that tells the four transaction kinds apart.
        /// </summary>
        [FieldFixedLength(1)]
        public string TipoDeTransacao;

        /// <summary>
        /// Nine digits at 2-10, kept as text with their leading zeros.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeLancamento;

        /// <summary>
        /// Parsed as an int from columns 12-13, so 01 becomes 1; a non-numeric value fails the
        /// conversion.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoVenda;

        /// <summary>
        /// One digit at column 14, parsed as an int.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoAjuste;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataTransacao;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;

        /// <summary>
        /// Columns 29-36, converted with yyyyMMdd like the transaction date at 15-22.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDoPagamento;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroTerminal;

        [FieldFixedLength(2)]
        [FieldTrim(TrimMode.Both)]
        public string MeioDeCaptura;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaParcela;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroParcelas;

        /// <summary>
        /// Columns 86-98; 0000000045678 reads as 456.78.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTransacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaAdmin;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaAntecipacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoParcela;

        /// <summary>
        /// Columns 151-311 are kept as one untrimmed string, so their spaces survive and the fields
        /// after it stay aligned.
        /// </summary>
        [FieldFixedLength(161)]
        public string Reservado;

        /// <summary>
        /// Optional and trimmed, so a line may end at column 311.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string Brancos;
    }
}
