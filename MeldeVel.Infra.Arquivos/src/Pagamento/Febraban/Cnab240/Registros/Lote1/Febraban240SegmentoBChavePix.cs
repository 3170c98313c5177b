/*
 * Maps one 240-character Pix-by-key segment B line onto fields that FileHelpers writes and reads
 * in declaration order, each padded to its FieldFixedLength: right-aligned fields get leading
 * zeros and left-aligned ones get trailing spaces. The widths add up to exactly 240
 * (3+4+1+5+1+3+1+14+35+60+99+6+8), so changing one width or the field order shifts every later
 * column.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1
{
    /// <summary>
    /// Segmento B do CNAB 240 de pagamentos no padrão FEBRABAN para Pix por chave: a forma de iniciação, a
    /// inscrição do favorecido e a chave Pix.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoBChavePix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        /// <summary>
        /// TipoChavePix is a string in columns 15 to 17, so the zero padding writes "1" as "001".
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string TipoChavePix;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumerodaInscricaoDoFavorecido;
        [FieldFixedLength(35)][FieldAlign(AlignMode.Left, ' ')] public string Informacao10;
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string Informacao11;
        [FieldFixedLength(99)][FieldAlign(AlignMode.Left, ' ')] public string Informacao12;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoUgSiape;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoIspb;
    }
}
