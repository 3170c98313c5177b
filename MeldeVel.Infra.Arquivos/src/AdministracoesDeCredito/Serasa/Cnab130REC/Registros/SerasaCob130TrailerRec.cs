/*
 * Describes the 130-character trailer of the CNAB130 layouts as a FileHelpers fixed-length record.
 * The reconciliation writer sets only the title count. Widths are 11+44+11+32+30+2 = 130.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class SerasaCob130TrailerRec
    {
        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantRegistrosRelacionamennto;

        [FieldFixedLength(44)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantRegistrosTitulos;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ReservadoSerasa;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        #region Não Devem Ser Alterados
        /// <summary>
        /// Right alignment with '9' pads "9" to "99".
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '9')]
        public string TipoDeRegistro = "9";
        #endregion
    }
}
