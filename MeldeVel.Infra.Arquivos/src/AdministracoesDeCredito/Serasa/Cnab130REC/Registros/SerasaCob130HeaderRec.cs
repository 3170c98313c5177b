/*
 * Describes the 130-character file header for the CNAB130 layouts as a FileHelpers fixed-length
 * record; the reconciliation writer and reader also use it under the alias SerasaCob130HeaderConc.
 * The writer fills company CNPJ, periodicity, reserved text and period end. The reader takes the
 * period end and reserved text from it. Widths are 14+8+8+1+15+3+29+26+2+20+2+2 = 130.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class SerasaCob130HeaderRec
    {
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CnpjEmpresa;

        /// <summary>
        /// Not set by the reconciliation writer. DataFinalPeriodo, by contrast, is parsed as
        /// yyyyMMdd by the reader.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataInicio;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataFinalPeriodo;


        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Periodicidade;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ReservadoSerasa;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificadorSegmento;

        [FieldFixedLength(29)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(26)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        #region Não Devem Ser Alterados
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IndentificacaoHeader = "0";

        /// <summary>
        /// The literal has exactly 20 characters, so it fills its field without padding.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRelatoNegocios = "RELATO COMP NEGOCIOS";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string VercaoLayout = "V.";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroVercaoLayout = "01";
        #endregion
    }
}
