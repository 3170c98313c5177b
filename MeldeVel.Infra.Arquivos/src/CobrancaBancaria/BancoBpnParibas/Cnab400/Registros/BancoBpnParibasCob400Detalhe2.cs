/*
 * Describes the type-2 detail record of the BNP Paribas file: the type digit followed by 399 blank
 * characters, with no sequence number field.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBpnParibas.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoBpnParibasCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-400
        /// </summary>
        [FieldFixedLength(399), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
