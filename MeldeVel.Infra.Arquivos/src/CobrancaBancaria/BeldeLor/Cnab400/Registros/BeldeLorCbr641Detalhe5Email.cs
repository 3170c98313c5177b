/*
 * Maps a 400-character type-5 line holding the payer e-mail in columns 2-51, left-aligned and
 * padded with spaces to 50 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros
{
    /// <summary>
    /// Widths 1+50+343+6 give 400. Column 1 is preset to "5", and the sequence is zero-padded to
    /// six digits.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641Detalhe5Email
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-051
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string EmailPagador;

        /// <summary>
        /// 052-394
        /// </summary>
        [FieldFixedLength(343), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
