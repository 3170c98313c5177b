/*
 * Maps a fixed-width line of up to 106 characters onto trimmed strings and one amount, read in
 * declaration order; both date fields are trimmed text rather than DateTime values.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 029 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc029TransacoesIc
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvOriginal;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        /// <summary>
        /// Characters 25 to 44; DataTransacaoCvNsu follows at 45 to 64, and neither is checked
        /// against a date pattern.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDoRvOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataTransacaoCvNsu;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorPlusRede;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        /// <summary>
        /// Optional and last at 87, and left at its default on a shorter line.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string ModoDeEntradaCartao;
    }
}
