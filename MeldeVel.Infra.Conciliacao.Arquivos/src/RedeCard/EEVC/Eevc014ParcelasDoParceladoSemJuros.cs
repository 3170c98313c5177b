/*
 * Maps a fixed-width line of up to 42 characters onto trimmed strings and two ddMMyyyy dates, read
 * in declaration order, with NumeroDaParcela kept as text at 30 to 34.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 014 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc014ParcelasDoParceladoSemJuros
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvRo;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoRvRo;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaParcela;

        /// <summary>
        /// Optional and last at 35; on a shorter line it stays at DateTime.MinValue.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        [FieldOptional]
        public DateTime DataDoCredito;
    }
}
