/*
 * Maps a 400-character fixed-length return line of type "3" with FileHelpers: column 1 holds the
 * type and columns 2-400 are read as one unsplit Brancos string.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoVortxCob400Detalhe3Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// 002-400
        /// </summary>
        [FieldFixedLength(399), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
