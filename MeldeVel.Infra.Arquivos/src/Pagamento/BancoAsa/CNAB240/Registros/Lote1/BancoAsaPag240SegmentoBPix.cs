/*
 * Maps the Pix-key form of segment B to one 240-character line, which FileHelpers handles field by
 * field in declaration order. The header and the payee registration at columns 18-32 line up with
 * the plain segment B. Columns 15-17 carry TipoChavePix instead of blanks, and the address block
 * gives way to transaction id, free text and key.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento B do CNAB 240 de pagamentos do Banco ASA para Pix por chave: a forma de iniciação, a
    /// inscrição do favorecido e a chave Pix.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaPag240SegmentoBPix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "594";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        /// <summary>
        /// Zero-padded on the left, so a one-digit key type is written with two leading zeros.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string TipoChavePix;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoFavorecido;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoFavorecido;
        [FieldFixedLength(35)][FieldAlign(AlignMode.Left, ' ')] public string TxIdPix;
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string InformacaoComplPix;
        /// <summary>
        /// The key is left-aligned and padded with spaces to 99 characters, so a short key is
        /// followed by blanks up to column 226.
        /// </summary>
        [FieldFixedLength(99)][FieldAlign(AlignMode.Left, ' ')] public string ChavePix;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoUgSiape;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoIspb;
    }
}
