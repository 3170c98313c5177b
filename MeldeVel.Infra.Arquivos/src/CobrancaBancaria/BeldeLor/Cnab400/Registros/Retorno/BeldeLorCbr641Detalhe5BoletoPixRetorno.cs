/*
 * Maps a type-5 line read from a return file that carries the Pix link and transaction id, ten
 * characters each, in columns 2-11 and 12-21, padded with spaces on the right.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros.Retorno
{
    /// <summary>
    /// Widths 1+10+10+373+6 add up to 400, so a link or id longer than ten characters does not fit
    /// these columns.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641Detalhe5BoletoPixRetorno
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
        public string LinkUrlPix;

        /// <summary>
        /// 012-021
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TxIdPix;

        /// <summary>
        /// 022-394
        /// </summary>
        [FieldFixedLength(373), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
