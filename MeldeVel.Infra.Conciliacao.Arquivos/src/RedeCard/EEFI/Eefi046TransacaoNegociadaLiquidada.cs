/*
 * Maps a 236-column fixed-width line for the FileHelpers engine, which reads the fields in
 * declaration order. Every date-named field is twenty columns of trimmed text, so no date parsing
 * happens and malformed dates pass through unchanged. Only ValorOrigemC and ValorNegociacao are
 * converted.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 046 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi046TransacaoNegociadaLiquidada
    {
        /// <summary>
        /// Kept untrimmed as read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvOriginal;

        /// <summary>
        /// Twenty columns (13-32) here, not the nine-column RV width of layouts such as 038 or 044,
        /// so every later offset depends on this width.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroRvOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DocReferencia;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataRvOriginal;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DocumentoNegociacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataLiquidacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataOrigemC;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string ContratoNegociacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataNegociacao;

        /// <summary>
        /// Columns 183-195, then ValorNegociacao at 196-208. Both go through Convert2Decimal and
        /// are padded on the left with '0' when written.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorOrigemC;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorNegociacao;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        /// <summary>
        /// Conta comes last, at columns 217-236, and is optional: a line that stops at column 216
        /// reads with it null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string Conta;
    }
}
