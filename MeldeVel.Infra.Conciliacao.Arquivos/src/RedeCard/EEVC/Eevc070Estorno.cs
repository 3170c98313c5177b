/*
 * Turns one fixed-width line of 198 characters into typed fields. FileHelpers slices it by the
 * declared widths, converts the two date columns with the ddMMyyyy pattern and the amount through
 * Convert2Decimal, and trims the text columns. Each width fixes where every later column starts,
 * so changing one moves all that follow.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 070 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc070Estorno
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoNsuEstorno;

        /// <summary>
        /// Positions 34 to 41 hold day, then month, then a four-digit year; DataDaVendaOriginal
        /// follows at positions 42 to 49.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoEstorno;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDaVendaOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string HoraDaVendaOriginal;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoTerminal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPedido;

        /// <summary>
        /// Positions 126 to 138, written right-aligned with zeros on the left; with two implied
        /// decimals, 0000000012345 stands for 123.45.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoEstorno;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeEstorno;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoNsuOriginal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string Tid;
    }
}
