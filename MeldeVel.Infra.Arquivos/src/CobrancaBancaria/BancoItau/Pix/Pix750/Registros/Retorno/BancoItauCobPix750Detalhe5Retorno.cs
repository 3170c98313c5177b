/*
 * Maps the type "5" detail line of the 750-character Pix return file. It holds a ten-character
 * payment timestamp kept as text, the movement date, the paid, original, fine and discount
 * amounts, agency, account and a one-character identifier. Fields run in declaration order through
 * column 82, and then 668 blanks reach column 750.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno
{
    /// <summary>
    /// This record has no SequencialArquivo field, so its blanks end at column 750 instead of 744.
    /// DataMovimento is parsed with the ddMMyy pattern: 010124 becomes 1 January of year 24, and
    /// text that is not a date in that pattern makes reading the line fail. TimestampPagamento is
    /// not parsed at all.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCobPix750Detalhe5Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TimestampPagamento;

        /// <summary>
        /// 012-017
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataMovimento;

        /// <summary>
        /// 018-030
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 031-035
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 036-042
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 043-055
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOriginal;

        /// <summary>
        /// 056-068
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMulta;

        /// <summary>
        /// 069-081
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 082-082
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Identificador;

        /// <summary>
        /// 083-750
        /// </summary>
        [FieldFixedLength(668), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
