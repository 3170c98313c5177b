/*
 * Defines the Finvest type-2 line: a 12-digit zero-padded NossoNumero, 381 filler characters and
 * the six-digit line sequence, 400 characters in all.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400.Registros
{
    /// <summary>
    /// TipoDeRegistro defaults to "2", so a new instance needs only NossoNumero, Brancos and
    /// SequencialArquivo set.
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinvestCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-013
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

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
