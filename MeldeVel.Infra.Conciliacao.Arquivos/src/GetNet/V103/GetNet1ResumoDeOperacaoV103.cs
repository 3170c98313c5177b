/*
 * Maps one operation summary line of the V10.3 statement. FileHelpers cuts it by the widths below,
 * in declaration order, into a 400-character record. The named amounts go through Convert2Decimal,
 * and the receipt counts and instalment quantity are parsed as int. The three dates stay as
 * eight-character text, unlike the sale receipt record, which parses its dates. The Zeros fields
 * take up their widths so that later fields land at their offsets.
 */
using FileHelpers;

using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V103
{
    /// <summary>
    /// Laid out as the V10.1 record (GetNet1ResumoDeOperacaoV101), whose offsets match the ones
    /// this version's
    /// reader checks; AllowVariableLength accepts the shorter lines of this version.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet1ResumoDeOperacaoV103
    {
        /// <summary>
        /// Offset 0: the one-character record type.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDaFilial;
        /// <summary>
        /// Offsets 16-17, then FormaDeCaptura at 18-20 and NumeroDoRv at 21-29. The order differs
        /// from the sale receipt, where the Rv number comes straight after the branch.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Produto;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string FormaDeCaptura;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoRv;
        /// <summary>
        /// Offsets 30-37, kept as text with no date conversion; DataDoPagamento at 38-45 is kept
        /// the same way.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataRv;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDoPagamento;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;
        /// <summary>
        /// Offsets 55-65: eleven characters between Agencia and the receipt counts.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros;
        /// <summary>
        /// Offsets 66-74; NumeroCvsRejeitados follows at 75-83. Both are parsed as int, so
        /// 000000012 gives 12.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroCvsAceitos;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroCvsRejeitados;
        /// <summary>
        /// Offsets 84-95: the first of six twelve-character amounts in a row, ending with
        /// ValorCredito at 144-155.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTarifa;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaDesconto;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorRejeicao;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorCredito;
        /// <summary>
        /// Offsets 156-167. This field is declared decimal but has no Convert2Decimal, so
        /// FileHelpers' default decimal parsing applies instead.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal Zeros2;
        /// <summary>
        /// Offsets 168-169: two characters, the width of the AC, PF and RA statuses that
        /// TabelasDaGetNet lists.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoPagamento;
        /// <summary>
        /// Offsets 170-171, kept as text. QuantidadeParcelaRv at 172-173 is parsed as int, so 02
        /// stays 02 here but becomes 2 there.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroParcelaRv;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeParcelaRv;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoPv;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Zeros3;
        /// <summary>
        /// Offsets 204-211, kept as text like DataRv.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataOriginalRv;
        /// <summary>
        /// Offsets 212-223; Zeros5 follows at 224-235. Unlike Zeros2, both run through
        /// Convert2Decimal.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal Zeros4;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal Zeros5;
        /// <summary>
        /// Offsets 236-253. The eighteen characters stay as text, so their leading zeros survive.
        /// </summary>
        [FieldFixedLength(18)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroControleCobranca;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoAluguelEServico;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros6;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Moeda;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificadorBaixaCobrancaServico;
        /// <summary>
        /// Offset 285: a single sign character. No amount in this record is negated by it here.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SinalTransacaoOuAjuste;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoContaPagamento;
        /// <summary>
        /// Offsets 288-307. ChaveUR follows at 308-332, and both are kept as text.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;
        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ChaveUR;
        /// <summary>
        /// Offsets 333-399. FieldOptional lets a line end at offset 333 without failing the read.
        /// </summary>
        [FieldFixedLength(67)]
        [FieldAlign(AlignMode.Left, ' ')]
        [FieldOptional()]
        public string UsoGetNet;
    }

}
