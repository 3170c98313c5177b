/*
 * Maps a 250-character legal document ("LEG") line for FileHelpers. Its widths add up to
 * 3+10+15+8+4+1+65+3+141 = 250, which ExactLength requires of every line. The layout matches the
 * invoice record, except that a one-character document type and a 65-character description take
 * the place of the 75-character details field.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class LegalDocumentRecord250
    {
        /// <summary>
        /// Constante com o valor: "LEG"
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoRegistro = "LEG";

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroContaCliente;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ReferenciasTransacao;

        /// <summary>
        /// Written as eight zero-padded digits, so 7 becomes "00000007".
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroSequencial;

        /// <summary>
        /// Four zero-padded digits, for example 3 becomes "0003".
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public int SubSequencia;

        /// <remarks>
        /// Tipos possíveis estão no arquivo txt de configuração de layout.
        /// TIPOS_DE_IMPOSTO_e_PAGAMENTO
        /// </remarks>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeDocumentoLegal;

        /// <summary>
        /// Holds 65 characters, and shorter text is padded with spaces on the right.
        /// </summary>
        [FieldFixedLength(65)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DescricaoLegal;

        /// <summary>
        /// Defaults to the constant "485", like the other record types in this folder.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroPaisCliente = "485";

        /// <summary>
        /// Filler of 141 spaces that makes the line exactly 250 characters long.
        /// </summary>
        [FieldFixedLength(141)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
