/*
 * Maps the type "9" closing line of the 750-character Pix return file, which carries only 749
 * blanks after the type and no sequence number.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCobPix750TrailerRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-750
        /// </summary>
        [FieldFixedLength(749), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
