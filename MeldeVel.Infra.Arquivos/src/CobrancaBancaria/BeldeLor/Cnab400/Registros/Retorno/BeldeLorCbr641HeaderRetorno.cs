/*
 * Reads a return header only to recognise column 1, preset to "0"; the remaining 399 characters
 * are kept as one string in Brancos.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros.Retorno
{
    [FixedLengthRecord]
    public class BeldeLorCbr641HeaderRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-400
        /// </summary>
        [FieldFixedLength(399), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
