/*
 * Describes the type-2 line of the remittance file, which carries the 50-character EmailSacado and
 * the 44-character ChaveNfe, followed by the line's sequence number.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2.Cnab400.Registros
{
    /// <summary>
    /// 1+50+44+299+6 = 400. ChaveNfe is right-aligned with '0', so a key shorter than 44 characters
    /// gets leading zeros. SequencialRegistro is an int that gets the same zero padding.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBS2Cob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-051
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string EmailSacado;

        /// <summary>
        /// 052-095
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNfe;

        /// <summary>
        /// 096-394
        /// </summary>
        [FieldFixedLength(299), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public int SequencialRegistro;
    }
}
