/*
 * Maps a fixed-width line of up to 143 characters onto strings, three dates and one amount, read
 * in declaration order. Dates use the exact ddMMyyyy pattern, the amount goes through
 * Convert2Decimal, and the other fields are only trimmed.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 064 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi064PagamentoSuspenso
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaParcela;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoEstabelecimento;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRv;

        /// <summary>
        /// Characters 38 to 45; text that does not match ddMMyyyy fails the conversion.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoRv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroOrdemDeCredito;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataSuspensaoDoCredito;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoLancamento;

        /// <summary>
        /// Characters 83 to 95, passed untrimmed to Convert2Decimal; the zero padding shapes output
        /// when a record is written.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaOrdemDeCredito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroContrato;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroContratoCip;

        /// <summary>
        /// Kept as raw text from 136 to 143 and not parsed as a date like the fields above; it is
        /// the optional last field.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldOptional]
        public string DataOriginalContrato;
    }
}
