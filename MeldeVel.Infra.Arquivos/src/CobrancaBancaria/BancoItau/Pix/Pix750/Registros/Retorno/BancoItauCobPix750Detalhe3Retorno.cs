/*
 * Maps the type "3" detail line of the 750-character Pix return file. EmvDoQrCode occupies only
 * columns 2-11 as space-padded text, holding at most ten characters, and is followed by 733 blanks
 * and the six-digit sequence at 745-750.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCobPix750Detalhe3Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string EmvDoQrCode;

        /// <summary>
        /// 012-744
        /// </summary>
        [FieldFixedLength(733), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 745-750
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
