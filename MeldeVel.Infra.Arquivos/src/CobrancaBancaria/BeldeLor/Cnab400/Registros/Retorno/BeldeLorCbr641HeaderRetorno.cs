/*
 * Maps the 400-character header line of a CNAB 400 return file onto string fields in declaration
 * order, with FileHelpers reading each field at its fixed width. The widths 1+75+3+15+6+300 add up
 * to 400. Only the record type, bank code and generation date carry data; the other fields are
 * blank filler.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros.Retorno
{
    /// <summary>
    /// Fields are read by position, so changing the width or order of one field shifts every field
    /// after it.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641HeaderRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-076
        /// </summary>
        [FieldFixedLength(75), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 077-079
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 080-094
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// 095-100
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataGeracao;

        /// <summary>
        /// 101-400
        /// </summary>
        [FieldFixedLength(300), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;
    }
}
