/*
 * Holds one segment N line for DARJ, read and written by FileHelpers in declaration order over 240
 * columns. The common first 134 columns are followed by the state registration, the origin
 * document number, four amounts, the due date and the instalment period. Unlike the other segment
 * N records there is no blank filler: the instalment period ends exactly at column 230. Any width
 * change in the tail therefore shifts the return codes straight away. Both dates are
 * caller-formatted strings.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos do Banco do Brasil para DARJ: receita, contribuinte, documento de
    /// origem e valores.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixSegmentoN8
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        /// <summary>
        /// Columns 88-95, text with no date conversion, only zero-padded on the left.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTotalDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeIdentificacaoDoTributo;
        /// <summary>
        /// Columns 135-142, eight characters left-filled with zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string InscricaoEstadual;
        /// <summary>
        /// Columns 143-158, sixteen characters left-filled with zeros.
        /// </summary>
        [FieldFixedLength(16)][FieldAlign(AlignMode.Right, '0')] public string NumeroDoDocumentoDeOrigem;
        /// <summary>
        /// Columns 159-173. The four amounts run in the order principal, monetary update, late
        /// charge and fine, each 15 wide through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrincipal;
        /// <summary>
        /// Columns 174-188.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaAtualizacaoMonetaria;
        /// <summary>
        /// Columns 189-203.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMora;
        /// <summary>
        /// Columns 204-218.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMulta;
        /// <summary>
        /// Columns 219-226, preformatted text rather than a DateTime.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeVencimento;
        /// <summary>
        /// Columns 227-230, zero-padded, ending right before the return codes with no blank gap in
        /// between.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string PeriodoDaParcela;
        /// <summary>
        /// Columns 231-240.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
