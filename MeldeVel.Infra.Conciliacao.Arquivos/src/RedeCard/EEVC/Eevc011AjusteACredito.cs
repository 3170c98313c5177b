/*
 * Maps a fixed-width line of up to 145 characters onto trimmed strings, two ddMMyyyy dates at 64
 * and 72 and two amounts, read in declaration order.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 011 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc011AjusteACredito
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        /// <summary>
        /// 20 wide, unlike the 9-character PV of most records, so Bandeira falls at 24 and
        /// NrResumoCredito at 25.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvCred;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NrResumoCredito;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldFixedLength(11)]
        [FieldTrim(TrimMode.Both)]
        public string ContaCorrente;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCredito;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoAjuste;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NaturezaCredito;

        /// <summary>
        /// Characters 100 to 112, followed by ValorDoCredito at 113 to 125; both go untrimmed to
        /// Convert2Decimal, and keeping this order keeps the adjustment and credit values apart.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoAjuste;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoCredito;

        /// <summary>
        /// Optional and last at 126, and left at its default on a shorter line.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string MovitoDoAjuste;
    }
}
