/*
 * Maps a fixed-width line of up to 56 characters onto trimmed strings and two ddMMyyyy dates, read
 * in declaration order. DataDeCredito at 22 comes before DataDoRv at 30, so swapping the two
 * declarations would swap the values.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 006 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc006ResumoDeVendaRotativo
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRv;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDeCredito;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoRv;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        /// <summary>
        /// Optional and last at 46; a 45-character line leaves it at its default.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string ContaCorrente;
    }
}
