/*
 * Maps the type "2" continuation line of a slip for FileHelpers. It carries the second and third
 * discounts (percentage, amount and limit date) together with four free-text message lines, and
 * ends with the same six-digit sequence number column as the type "1" line. The discount limit
 * dates are plain six-character strings rather than converted dates, and the amounts go through
 * TwoDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400.Registros
{
    /// <summary>
    /// Widths total 400 in declaration order (1 + 10 + 13 + 40 + 6 + 10 + 13 + 40 + 6 + 40 + 40 +
    /// 175 + 6), which is what places the sequence number at 395-400. Each 40-column message is
    /// padded on the right with spaces.
    /// </summary>
    [FixedLengthRecord]
    public class BancoInterCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualDesconto2;

        /// <summary>
        /// 012-024
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto2;

        /// <summary>
        /// 025-064
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        /// <summary>
        /// 065-070
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto2;

        /// <summary>
        /// 071-080
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualDesconto3;

        /// <summary>
        /// 081-093
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto3;

        /// <summary>
        /// 094-133
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem3;

        /// <summary>
        /// 134-139
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto3;

        /// <summary>
        /// 140-179
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem4;

        /// <summary>
        /// 180-219
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem5;

        /// <summary>
        /// 220-394
        /// </summary>
        [FieldFixedLength(175), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
