/*
 * Maps one 240-column segment J detail line for FileHelpers, with fields in declaration order,
 * their declared padding, and widths adding up to 240. Unlike in segment A, both dates here are
 * strings, so the caller passes them already formatted. TipoDeMovimento is text here, not an int.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J do CNAB 240 de pagamentos do Banco do Brasil: liquidação de títulos (boletos) pelo código de
    /// barras, com vencimento, valores e data do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixSegmentoJ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        /// <summary>
        /// J sits at column 14. The J-52 complement also has J here, and J-52 puts its 52 in the
        /// first two columns of the span that holds the barcode in this segment.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaInstrucaoParaMovimento;
        /// <summary>
        /// Forty-four columns, 18 to 61, padded on the right with spaces.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoCedente;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoVencimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorNominalDoTitulo;
        /// <summary>
        /// Discount and rebate share one field, as do late-payment and fine. Each is 15 columns
        /// through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDescontoMaisAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMoraMaisMulta;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        /// <summary>
        /// Uses FiveDecimalsConverter, unlike the amounts before it.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaMoeda = "09";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigosDasOcorrenciasParaRetorno;
    }
}
