/*
 * Pix variant of the segment B layout for FileHelpers. Its first fifteen fields match the plain
 * segment B record column for column. After them, 40 blank columns, CodigoUgCentraliuzadora,
 * Ocorrencias and 59 more blanks replace the date, amounts and document fields, still totalling
 * 240 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab240.Lote1
{
    [FixedLengthRecord()]
    public class Safra240SegmentoBPix
    {
        [FieldFixedLength(3)]
        [CampoObrigatorio]
        public string CodigoDoBanco = "422";

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoDoLote;

        [FieldFixedLength(1)]
        [CampoObrigatorio]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroSequencialDoRegistro;

        [FieldFixedLength(1)]
        [CampoObrigatorio]
        public string Segmento = "B";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string FormaIniciacao;

        [FieldFixedLength(1)]
        [CampoObrigatorio]
        public int TipoDaInscricaoDoFavorecido;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumerodaInscricaoDoFavorecido;

        [FieldFixedLength(30)]
        public string EnderecoDoFavorecido;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoFavorecido;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ComplementoDoFavorecido;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string BairroDoFavorecido;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CidadeDoFavorecido;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, '0')]
        public string CepDoFavorecido;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EstadoDoFavorecido;


        /// <summary>
        /// Filler at columns 128 to 167; space padding means an empty string still fills all 40
        /// columns.
        /// </summary>
        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;

        /// <summary>
        /// Starts at column 168 here, not 227 as in the plain segment B record, so the two layouts
        /// differ from column 128 on.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string CodigoUgCentraliuzadora;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Ocorrencias;

        /// <summary>
        /// Trailing filler, columns 182 to 240.
        /// </summary>
        [FieldFixedLength(59)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos2;

    }
}
