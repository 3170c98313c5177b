/*
 * Maps the N segment for GPS, a tax payment without a bar code, in Lote4. Its first 132 columns
 * are laid out the same as the DARF N segment: document numbers, taxpayer name, payment date and
 * amount, revenue code and the company's registration. From position 133 the layout is
 * GPS-specific. The preset "17" at 133 to 134 is what tells it apart from the DARF record, which
 * also carries segment N.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N de GPS do CNAB 240 de pagamentos do HSBC (269): tributo sem código de barras, com o código
    /// de tributo "17" na posição 133.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoN1GPS
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoDeInstrucaoParaMovimento;
        /// <summary>
        /// The client and bank document numbers take 18 to 57, and the taxpayer name takes 58 to
        /// 87.
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoCliente;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDePagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        /// <summary>
        /// The revenue code uses six zero-filled columns, 111 to 116, so "123" becomes "000123".
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeReceitaDoTributo;
        /// <summary>
        /// Here the registration type is two columns, 117 to 118, not one as in the headers, so an
        /// int 1 is written 01.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaooDaEmpresa;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoTributo = "17";
        /// <summary>
        /// Competence month and year are six characters at 135 to 140, zero-padded on the left.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string MesAnoCompetencia;
        /// <summary>
        /// Expected INSS, other entities and monetary update are three 15-column amounts, 141 to
        /// 185, through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrevistoINSS;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorOutrasEntidades;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAtualizacaoMonetaria;
        /// <summary>
        /// 45 blanks, 186 to 230, bring the occurrence field to 231 to 240.
        /// </summary>
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciaRetorno;
    }
}
