/*
 * Maps the N segment for a normal DARF in Lote4. Columns 1 to 132 are laid out as in the GPS N
 * segment. From 133 on it holds the tax code, assessment period, reference number, principal,
 * fine, interest and due date. CodigoDoTributo has no preset here, unlike the GPS record's "17",
 * so the caller must set it.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N de DARF normal do CNAB 240 de pagamentos do HSBC (269): tributo sem código de barras, com o
    /// código de tributo "16" na posição 133.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoN2DarfNormal
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoCliente;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDePagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeReceitaDoTributo;
        /// <summary>
        /// A two-column registration type, as in the GPS record, so 1 is written 01.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaooDaEmpresa;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoTributo;
        /// <summary>
        /// The assessment period is eight characters of plain text at 135 to 142, zero-padded on
        /// the left.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string PeridoDeApuracao;
        /// <summary>
        /// The reference number is left-aligned text in 17 columns, 143 to 159, so it pads with
        /// spaces, not zeros.
        /// </summary>
        [FieldFixedLength(17)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDeReferencia;
        /// <summary>
        /// Principal, fine, and interest plus charges are 15-column amounts at 160 to 204, all
        /// through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrincipal;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorJurosEEncargos;
        /// <summary>
        /// The due date is plain text at 205 to 212; no date converter runs, unlike DataDePagamento
        /// in the A segment.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeVencimento;
        /// <summary>
        /// 18 blanks, 213 to 230, keep the occurrence field at 231 to 240.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciaRetorno;
    }
}
