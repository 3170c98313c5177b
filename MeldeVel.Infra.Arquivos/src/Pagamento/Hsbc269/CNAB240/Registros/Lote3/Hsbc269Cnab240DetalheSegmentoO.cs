/*
 * Maps the O segment, the detail line in Lote3 for paying utility bills and bar-coded taxes. Its
 * first 61 columns match the J segment, with the bar code at 18 to 61, but it carries only one
 * amount and the two document numbers. 68 blank columns come before the occurrence field.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote3
{
    /// <summary>
    /// Segmento O do CNAB 240 de pagamentos do HSBC (269): contas de concessionárias e tributos com código de
    /// barras.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoO
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "O";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoOrgao;
        /// <summary>
        /// The due and payment dates are plain eight-character text at 92 to 99 and 100 to 107; no
        /// date parsing happens.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeVencimento;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDePagamento;
        /// <summary>
        /// A single 15-column amount at 108 to 122, through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoCliente;
        /// <summary>
        /// The client and bank document numbers come before this field at 123 to 142, each 20
        /// left-aligned columns; this bank number fills 143 to 162.
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoBanco;
        [FieldFixedLength(68)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// The occurrence field sits at 231 to 240, after the blanks at 163 to 230.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciaRetorno;
    }
}
