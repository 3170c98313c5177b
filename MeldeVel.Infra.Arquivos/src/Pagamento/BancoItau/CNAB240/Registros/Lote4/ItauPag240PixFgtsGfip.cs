/*
 * Lays out one 240-column segment N detail line for an FGTS-GFIP payment with barcode, for the
 * FileHelpers engine to read or write. FileHelpers handles the public fields in declaration order
 * at their fixed widths, so the order of the fields is the column layout. The class holds no
 * logic. A caller fills the fields, and the engine pads each one with zeros on the left or spaces
 * on the right, as its attribute says. The widths add up to exactly 240, so widening, removing or
 * reordering a field shifts every later column.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N de FGTS-GFIP com código de barras do SISPAG CNAB 240 do Itaú.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixFgtsGfip
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        /// <summary>
        /// Columns 1 to 17 have the same widths in all four Itaú segment N classes. Columns 18 and
        /// 19 hold "11" here, against "01", "05" and "07" in the GPS, GARE and IPVA classes, so
        /// this pair tells the variants apart.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoTributo = "11";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeReceita;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDoContribuinte;
        /// <summary>
        /// Takes columns 39 to 86 and is padded with trailing spaces, so a shorter barcode keeps
        /// its first digit at column 39.
        /// </summary>
        [FieldFixedLength(48)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDoFgts;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string LacreDeConectividade;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string DigitoDoLacre;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        /// <summary>
        /// Kept as a string, so the caller must supply eight characters already in the bank's date
        /// form; nothing here checks that they form a date.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        /// <summary>
        /// Takes columns 152 to 165. TwoDecimalsConverter produces the text for the amount, and the
        /// right alignment fills any unused leading columns with zeros.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPeloBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
