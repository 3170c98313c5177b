/*
 * Holds one Segment W detail line of 240 columns for FileHelpers: two 80-column free-text blocks,
 * then tax identification and the FGTS identifier. Its leading fields are named CodigoDoLote and
 * NumeroSequencialDoRegistro. They still occupy the same columns, 4 to 7 and 9 to 13, as the lot
 * and sequence fields of the Segment N classes.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento W do CNAB 240 de pagamentos do Sicoob: informações complementares do tributo, como o
    /// identificador do FGTS.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoW
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "W";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string ComplementoDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string IdentificaUsoDaInformacao;
        /// <summary>
        /// Informacao1 spans columns 17 to 96 and Informacao2 spans 97 to 176, both space-padded on
        /// the right.
        /// </summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao1;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoTributo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceita;
        /// <summary>
        /// An int, unlike most codes here, so it is written as two zero-padded digits, such as 02
        /// for 2.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDoFgts;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
