/*
 * Maps a fixed-width line of up to 151 characters onto trimmed strings, one ddMMyyyy date at 42
 * and one amount, read in declaration order. The bank details sit at 104 (Agencia, 5 wide), 109
 * (Banco, 3) and 112 (Conta, 20).
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 066 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi066ReservaTecnica
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroParcela;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRv;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoRv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoDocumento;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        /// <summary>
        /// Characters 71 to 83, handed untrimmed to Convert2Decimal; the '0' alignment only affects
        /// writing.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaOrdemDeCredito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoDocumentoReferencia;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string Conta;

        /// <summary>
        /// Optional and last at 132; a 131-character line leaves it at its default, and any field
        /// added after it must also be optional.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string StatusReserva;
    }
}
