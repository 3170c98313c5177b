/*
 * Maps the second detail line, type "2". It carries only the fine settings: a two-digit code, a
 * six-character date string and a four-character percentage passed through TwoDecimalsConverter.
 * These are followed by 381 blanks and the six-digit sequence at 395-400, for 400 characters in
 * all.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVotorantim.Cnab400.Registros
{
    /// <summary>
    /// DataMulta is a plain string rather than a converted DateTime, so an empty value is written
    /// as six zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoVotorantimCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 004-009
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataMulta;

        /// <summary>
        /// 010-013
        /// </summary>
        [FieldFixedLength(4), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal PercentualMulta;

        /// <summary>
        /// 014-394
        /// </summary>
        [FieldFixedLength(381), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
