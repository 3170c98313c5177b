/*
 * Maps the type-6 detail record of the Banco Safra CNAB400 file onto one 400-character line
 * through FileHelpers. The record carries a rebate value and a second and a third discount, each
 * given as a type, a value and a limit date. The field widths, read in declaration order, sum to
 * exactly 400: 1, 13, 10, 13, 6, 10, 13, 6, 316, 6 and 6.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400.Registros
{
    /// <summary>
    /// FileHelpers lays the fields out in declaration order, so reordering a field or changing a
    /// width shifts every later position and breaks the ranges in the summaries. TipoDeRegistro
    /// starts as 6, so a new instance writes that type unless a caller changes it. The two limit
    /// dates are plain strings with no converter, so callers must pass them already formatted.
    /// Right-aligned fields pad with leading zeros, so a sequence of 12 is written as 000012.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSafraCob400Detalhe6
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "6";

        /// <summary>
        /// 002-014
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 015-024
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDesconto2;

        /// <summary>
        /// 025-037
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto2;

        /// <summary>
        /// 038-043
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto2;

        /// <summary>
        /// 044-053
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDesconto3;

        /// <summary>
        /// 054-066
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto3;

        /// <summary>
        /// 067-072
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto3;

        /// <summary>
        /// 073-388
        /// </summary>
        [FieldFixedLength(316), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 389-394
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
