/*
 * Describes the type-9 line that closes the remittance file, which holds only the record type,
 * spaces and the line's sequence number.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros
{
    /// <summary>
    /// 1 + 393 + 6 = 400 characters. SequencialArquivo is a string, so the caller supplies the
    /// digits and FileHelpers only adds leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoArttaCob400Trailer
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-394
        /// </summary>
        [FieldFixedLength(393), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
