/*
 * Defines one 240-character Pix segment B record for the Bradesco 240-position payment file,
 * carrying the Pix key type, the payee's registration number, the transaction ID, extra
 * information and the key. FileHelpers writes the fields in declaration order at fixed widths, and
 * ExactLength requires the widths, which total 240, to match the line length.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.MultiPag240.Registros.Lote1
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BradescoPag240PixSegmentoBChavePix
    {
        [FieldFixedLength(3)]
        [CampoObrigatorio]
        public string CodigoDoBanco = "237";

        /// <summary>
        /// The lot and sequence numbers are zero-padded on the left, so lot 1 is written as "0001".
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoDoLote;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroSequencialDoRegistro;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Segmento = "B";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoChavePix;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoDaInscricaoDaEmpresa;

        /// <summary>
        /// Kept as a string and padded on the left with zeros, so an 11-digit CPF fills the 14
        /// positions.
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumerodaInscricaoDoFavorecido;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TxIdPix;

        [FieldFixedLength(65)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string InformacaoComplPix;

        [FieldFixedLength(99)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        /// <summary>
        /// Right-aligned with spaces, unlike the numeric fields above, which use zeros.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string CodigoUgCentraliuzadora;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Ocorrencias;
    }
}
