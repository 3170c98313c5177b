/*
 * Describes the fixed-width layout of a UR analytical detail line for FileHelpers. FileHelpers
 * fills one instance per line, taking each field's width in declaration order.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15
{
    /// <summary>
    /// Detail record E (UR analítica): one sale or instalment inside a receivable unit (UR). Fixed
    /// width; the reader takes these fields, in this order; dates are ddMMyyyy text and amounts
    /// carry two implied decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Registro2DetalheUrAnaliticaV15
    {
        /// <summary>
        /// The widths add up to 314 characters before Tid and 334 with it; changing any width or
        /// the field order moves every later field.
        /// </summary>
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EstabelecimentoSubmissor;

        /// <summary>
        /// Only the six-character BIN and four card-number characters are carried; the full card
        /// number is not part of the record.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CartaoBin;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoCartao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoLancamento;

        /// <summary>
        /// The same 100-character, trimmed key field the UR agenda record carries.
        /// </summary>
        [FieldFixedLength(100)]
        [FieldTrim(TrimMode.Both)]
        public string ChaveUR;

        [FieldFixedLength(22)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroTransacao;

        [FieldFixedLength(6)]
        [FieldTrim(TrimMode.Both)]
        public string CodigoAutorizacao;

        [FieldFixedLength(6)]
        [FieldTrim(TrimMode.Both)]
        public string NsuDoc;

        [FieldFixedLength(15)]
        [FieldTrim(TrimMode.Both)]
        public string CodigoUnicoVenda;

        /// <summary>
        /// Parsed as a number, so leading zeros disappear: "000001234" becomes 1234, and Parcela
        /// likewise turns "03" into 3.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public long NumeroLote;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int Parcela;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PlanoVenda;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string FormaPagamento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MeioCaptura;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoTransacao;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BandeiraAutorizacao;

        /// <summary>
        /// Dates and the transaction time stay as text for the caller to parse.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataMovimentoOriginalVenda;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataVencimentoOriginal;

        /// <summary>
        /// Five 13-digit amounts, each converted with two implied decimals; e.g. "0000000010050"
        /// gives 100.50.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTotalVenda;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoVendaOuParcela;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaVenda;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorComissao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoVendaOuParcela;

        /// <summary>
        /// Trimmed on both sides, so padding spaces never reach these text values.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string MotivoRejeicao;

        [FieldFixedLength(8)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroTerminal;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string CodigoPedidoReferencia;

        /// <summary>
        /// Optional, so a line ending right after character 314 still reads, and Tid is left null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string Tid;
    }
}
