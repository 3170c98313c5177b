/*
 * Describes one receivable installment in a settlement: its document identifiers, dates, amounts
 * in the current currency and in another currency, and many display-text fields. Two totals are
 * derived on each read. Each one adds the fine and interest to the amount due and then applies the
 * discount, with a sign that depends on whether that subtotal is positive. DiasAtraso counts the
 * days from the due date to the settlement date, or to today when there is no settlement date, and
 * it never goes below zero. BaixarContaAReceber rounds and sums these per-installment values.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public class BaixarContaAReceberParcela
    {
        /// <summary>
        /// This is used as the floor for DiasAtraso.
        /// </summary>
        const int Zero = 0;
        public int FilialId { get; set; }
        public string CodigoParceiro { get; set; }
        public string NomeParceiro { get; set; }
        public int TipoDocumento { get; set; }

        public int TipoDoObjetoDoSap
        {
            // Only the sign of TipoDocumento is dropped, so -13 and 13 both give 13.
            get => Math.Abs(TipoDocumento);
        }
        public int DocumentoId { get; set; }
        public int SerieDoDocumento { get; set; }
        public decimal ValorParcela { get; set; }
        public int ParcelaId { get; set; }

        public DateTime DataDocumento { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime? DataDaBaixa { get; set; }

        /// <summary>
        /// The cast truncates fractional days toward zero. A due date on the 10th with a settlement
        /// on the 15th gives 5. When DataDaBaixa is null, DateTime.Today (midnight) is used. A
        /// settlement before the due date gives a negative count.
        /// </summary>
        private int AxiliarDiasEmAtraso => (int)((DataDaBaixa ?? DateTime.Today) - DataVencimento).TotalDays;

        /// <summary>
        /// A negative count, meaning payment before the due date, is clamped to 0. For example, a
        /// due date on the 20th with a settlement on the 15th gives -5, which becomes 0.
        /// </summary>
        public int DiasAtraso => AxiliarDiasEmAtraso <= 0 ? Zero : AxiliarDiasEmAtraso;

        public decimal ValorTaxa { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal ValorDoJurosAoDia { get; set; }

        public decimal TotalAPagar { get; set; }

        public decimal SaldoParcela { get; set; }

        public decimal TotalDoPagamento
        {
            get
            {
                // The discount is subtracted when the subtotal is positive and added otherwise, so
                // a negative balance moves toward zero. For example, 100 + 2 + 3 with a discount
                // of 5 gives 100, and -100 with a discount of 5 gives -95. A subtotal of exactly 0
                // takes the second branch, so a discount of 5 gives 5.
                return
                (TotalAPagar + ValorMulta + TotalJuros) > 0
                    ? TotalAPagar + ValorMulta + TotalJuros - ValorDesconto
                    : TotalAPagar + ValorMulta + TotalJuros + ValorDesconto;
            }
        }
        public decimal TotalAPagarOutraMoeda { get; set; }
        public decimal TotalDoPagamentoOutraMoeda
        {
            get
            {
                // This follows the same sign rule as TotalDoPagamento, using only the
                // foreign-currency fields. It is not rounded here.
                return
                (TotalAPagarOutraMoeda + TotalMultaOutraMoeda + TotalJurosOutraMoeda) > 0
                    ? TotalAPagarOutraMoeda + TotalMultaOutraMoeda + TotalJurosOutraMoeda - TotalDescontoOutraMoeda
                    : TotalAPagarOutraMoeda + TotalMultaOutraMoeda + TotalJurosOutraMoeda + TotalDescontoOutraMoeda;
            }
        }
        public decimal TotalMultaOutraMoeda { get; set; }
        public decimal TotalJurosOutraMoeda { get; set; }
        public decimal TotalDescontoOutraMoeda { get; set; }
        public decimal ValorTotalParcela { get; set; }
        public decimal ValorImpostoRetido { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal PercentualTaxa { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal PercentualJuroAoMes { get; set; }
        public decimal PercentualDesconto { get; set; }
        public string FormaDePagamento { get; set; }
        public int EmpresaId { get; set; }
        public int CodigoVendedor { get; set; }
        public string MoedaCodigo { get; set; }
        public decimal TotalJuros { get; set; }
        public int ContratoId { get; set; }
        public string NossoNumero { get; set; }
        public string LinhaDigitavel { get; set; }
        public string NumeroControle { get; set; }
        public string MunicipoCodigo { get; set; }
        public string EstadoCodigo { get; set; }
        public string Projeto { get; set; }
        public int ModeloId { get; set; }
        public string LogErro { get; set; }
        public int StatusBoletoId { get; set; }
        public int SituacaoBoletoId { get; set; }
        public string InscricaoParceiro { get; set; }
        public string NumeroNfse { get; set; }
        public string QueryNfse { get; set; }
        public string Ref1Lancamento { get; set; }
        public string ParceiroFantasia { get; set; }
        public string TipoDocumentoCombo { get; set; }
        public string ContratoCombo { get; set; }
        public string FormaDePagamentoCombo { get; set; }
        public string StatusBoletoCombo { get; set; }
        public string SituacaoBoletoCombo { get; set; }
        public string FilialCombo { get; set; }
        public string ProjetoCombo { get; set; }
        public string ModeloCombo { get; set; }
        public string UfCobrancaCombo { get; set; }
        public string MunicipioCobrancaCombo { get; set; }
        public string VendedorCombo { get; set; }
        public string InformacaoCobranca { get; set; }
        public string ParceiroCpfCnpj { get; set; }
        public string FormaDePagamentoDaParcela { get; set; }
        public string FormaDePagamentoParcelaCombo { get; set; }
        public string Observacao { get; set; }
        public decimal SaldoDaParcelaFc { get; set; }
        public decimal SaldoDocumentoFc { get; set; }
    }
}
