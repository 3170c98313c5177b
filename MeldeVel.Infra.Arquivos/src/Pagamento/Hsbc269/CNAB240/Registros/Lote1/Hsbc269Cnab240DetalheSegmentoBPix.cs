/*
 * Maps the Pix variant of the B segment. It reuses the B segment's record type, letter and first
 * 14 columns, but lays out the rest for a Pix key, TXID and ISPB code instead of an address. Both
 * this class and the plain B segment read as type 3, segment B, so whatever picks the record class
 * must decide which one applies.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento B de Pix do CNAB 240 de pagamentos do HSBC (269): tipo e valor da chave Pix do favorecido.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoBPix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// An int here, unlike the string in the plain B segment; zero padding still gives five
        /// digits, so 3 becomes 00003.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        /// <summary>
        /// The key type takes columns 15 to 17, where the plain B segment has blanks.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoChavePix;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumerodaInscricaoDoFavorecido;
        /// <summary>
        /// The TXID uses 35 left-aligned columns, 33 to 67, and the 60-column information field
        /// follows at 68 to 127.
        /// </summary>
        [FieldFixedLength(35)][FieldAlign(AlignMode.Left, ' ')] public string TxId;
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string Informacao11;
        /// <summary>
        /// The key takes 99 left-aligned columns, 128 to 226. After six blanks, the 8-digit ISPB
        /// code ends the line at 240.
        /// </summary>
        [FieldFixedLength(99)][FieldAlign(AlignMode.Left, ' ')] public string ChavePix;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoIspb;
    }
}
