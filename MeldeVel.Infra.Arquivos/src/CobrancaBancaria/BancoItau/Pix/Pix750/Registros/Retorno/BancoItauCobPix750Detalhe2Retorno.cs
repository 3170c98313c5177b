/*
 * Maps the type "2" detail line of the 750-character Pix return file, holding a one-character
 * document identifier and a ten-character PixLink field. Both are left-aligned and space-padded,
 * so a shorter link starts at column 3 and is followed by blanks up to column 12. After that come
 * 732 blanks and the sequence at 745-750.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCobPix750Detalhe2Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-002
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificadorDocumento;

        /// <summary>
        /// 003-012
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PixLink;

        /// <summary>
        /// 013-744
        /// </summary>
        [FieldFixedLength(732), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 745-750
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
