/*
 * Describes the trailer record as a FileHelpers fixed-length layout of 400 columns: the record
 * code 9, then 393 blank columns, then a six-digit sequence number right-aligned and padded with
 * zeros.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    [FixedLengthRecord]
    public class BancoBradescoCob400TrailerGenial
    {
        #region ============================ PROPRIEDADES =======================================

        /// <summary>Código do registro 9 - Trailler</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro = "9";
        
        /// <summary>
        /// 393 is what remains of 400 after the 1-column code and the 6-column sequence, so change
        /// it only together with those widths.
        /// </summary>
        [FieldFixedLength(393)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>Código sequencial do registro</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        #endregion ===========================================================================
    }
}
