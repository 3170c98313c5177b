/*
 * Describes a fixed-width line of 408 columns for the FileHelpers engine, which cuts the fields in
 * the order declared here. Inserting, removing or resizing one field shifts every field after it.
 * DataDoAjuste is the only field parsed as a DateTime; the other date-named fields stay as raw
 * text. Seven amounts go through Convert2Decimal.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 035 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi035AjusteNetEDesagendamento
    {
        /// <summary>
        /// Kept untrimmed, exactly as the first three columns read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        /// <summary>
        /// Ignored by the engine, so it occupies no columns and stays 0 after reading unless
        /// something assigns it.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvOriginal;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvOriginal;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoAjuste;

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
        /// Columns 69-88. With no trim and no converter, the text keeps any padding as read; the
        /// '0' alignment only pads on the left when writing.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDaCarta;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDoRvOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDoCredito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDaTransacaoCv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeMovimento;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string BandeiraRvOrigem;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvAjustado;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvAjustado;

        /// <summary>
        /// Columns 229-236. This is the only DateTime in the record, so text that does not match
        /// the eight-character pattern fails conversion for the line.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoAjuste;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NaturezaDoAjuste;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string MovitoDoAjuste;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaCarta;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaTransacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoRvOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeDebito;

        /// <summary>
        /// NumeroDaOrdemDeDebito and NumeroDaOrdemDeDebito2 are separate, consecutive twenty-column
        /// slices: 343-362 and 363-382.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaOrdemDeDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaOrdemDeDebito2;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorPendente;

        /// <summary>
        /// Last field, columns 396-408. Because it is optional, a line that ends before it still
        /// reads, leaving it at 0.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldOptional]
        public decimal ValorTotalDoDebito;
    }
}
