/*
 * Maps a fixed-width line of up to 214 characters onto fifteen fields read in declaration order:
 * three ddMMyyyy dates at 64, 104 and 112, three amounts through Convert2Decimal, and trimmed
 * strings for the rest.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 069 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi069DesagendamentoDeParcelas
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        /// <summary>
        /// NumeroDaParcelaRvAjustado, NumeroDoPvAjustado and NumeroDoRvAjustado are 20 wide each,
        /// starting at 4, 24 and 44.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaParcelaRvAjustado;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvAjustado;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvAjustado;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataCancelamento;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string BandeiraRvAjustado;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataRvAjustado;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDaTransacao;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        /// <summary>
        /// Characters 136 to 148; ValorDoCancelamento follows at 149 to 161, and both go untrimmed
        /// into Convert2Decimal.
        /// </summary>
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
        public string TipoDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroReferencia;

        /// <summary>
        /// Optional and last at 202; when absent it stays 0, the decimal default, with no flag
        /// marking it as missing.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldOptional]
        public decimal ValorDoAjuste;
    }
}
