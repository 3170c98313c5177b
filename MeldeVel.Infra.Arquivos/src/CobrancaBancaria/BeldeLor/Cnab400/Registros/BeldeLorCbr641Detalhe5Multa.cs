/*
 * Maps a 400-character type-5 line for the Multa fields: a two-character day count, a
 * two-character code, a six-character start date kept as text, and an amount passed through
 * TwoDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros
{
    /// <summary>
    /// Widths 1+2+2+6+13+370+6 add up to 400. The day count and code are strings right-aligned with
    /// '0', so "5" is written as "05". Column 1 starts as "5", the same type as the discount and
    /// e-mail lines, so that column alone does not tell which of these layouts a line follows.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641Detalhe5Multa
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DiasParaRecebimento;

        /// <summary>
        /// 004-005
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaMulta;

        /// <summary>
        /// 006-011
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataInicioMulta;

        /// <summary>
        /// 012-024
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDaMulta;

        /// <summary>
        /// 025-394
        /// </summary>
        [FieldFixedLength(370), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
