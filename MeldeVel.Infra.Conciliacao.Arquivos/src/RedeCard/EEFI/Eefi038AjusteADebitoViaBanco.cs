/*
 * Defines a 396-column fixed-width line for the FileHelpers engine. Fields are cut in declaration
 * order, each starting where the previous field's width ends. No member is hidden, so every field
 * maps to columns. DataDoDebito is the only parsed date; the other date-named fields remain
 * trimmed text. Five adjacent amounts go through Convert2Decimal.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 038 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi038AjusteADebitoViaBanco
    {
        /// <summary>
        /// No trim is declared, so the record code is kept exactly as read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvOriginal;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvOriginal;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoNsu;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(6)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroAutorizacao;

        /// <summary>
        /// Columns 56-75. With no trim and no converter, the text keeps any padding; the '0'
        /// alignment only applies when writing.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDaCarta;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDoRvOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDeEmissao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDaTransacaoCv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string BandeiraRvOrigem;

        /// <summary>
        /// Banco, Agencia and ContaCorrente occupy columns 156-158, 159-163 and 164-174, in that
        /// order. This is not the Agencia-then-Banco order used by the 034 and 036 layouts, so
        /// copying field order between those classes would misread these columns.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldFixedLength(11)]
        [FieldTrim(TrimMode.Both)]
        public string ContaCorrente;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoResunoDoDebito;

        /// <summary>
        /// Columns 204-211, the only field parsed into a DateTime; text that does not match the
        /// pattern fails conversion for the line.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NaturezaDoDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string MotivoDoDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaCarta;

        /// <summary>
        /// Columns 272-284, the first of five adjacent thirteen-column amounts that end at column
        /// 336. Each is padded on the left with '0' when written.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoCreditoOriginal;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoCancelamentoSolicitado;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoDebito;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaTransacaoOriginal;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorPendente;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoDocumento;

        /// <summary>
        /// Last field, columns 377-396. Because it is optional, a line that ends before column 377
        /// still reads, leaving this field null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string NumeroDoProcesso;
    }
}
