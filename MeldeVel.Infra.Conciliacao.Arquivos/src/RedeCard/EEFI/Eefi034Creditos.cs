/*
 * Maps one fixed-width line of 210 columns onto public fields for the FileHelpers engine. The
 * engine reads the fields in declaration order, and each field starts where the widths before it
 * end. Resizing or reordering a field therefore shifts every field after it.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 034 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi034Creditos
    {
        /// <summary>
        /// No trim is declared, so the three record-code characters are kept exactly as read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        /// <summary>
        /// The engine ignores this field, so it takes no columns and reading leaves it at 0; any
        /// other value must be assigned after parsing.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvOriginal;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvRo;

        /// <summary>
        /// Columns 22-34, converted by Convert2Decimal. When a record is written, a shorter value
        /// is padded on the left with '0' to thirteen characters.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoLancamento;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaParcela;

        /// <summary>
        /// Columns 40-59, kept as trimmed text rather than a DateTime, so its content is never
        /// parsed or checked here.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDoMovimento;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaDesconto;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoRv;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldFixedLength(11)]
        [FieldTrim(TrimMode.Both)]
        public string ContaCorrente;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoLancamento;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoRv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string StatusDoCredito;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoDocumento;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NaturezaDoLancamento;

        /// <summary>
        /// Last field, columns 191-210. Because it is optional, a line that ends before column 191
        /// still reads, leaving this field null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string TipoDeTransacao;
    }
}
