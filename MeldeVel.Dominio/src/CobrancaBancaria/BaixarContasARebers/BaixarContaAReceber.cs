/*
 * Holds the input for settling receivable installments: accounting accounts and names for cash,
 * transfer and check payments, the dates, the installments in Parcelas, the checks in Cheques, and
 * the payment settings. All the totals are computed on each read from Parcelas, and none of them
 * is stored. Most of them round each installment's value to CasasDecimaisDeValoresParaCalculo
 * before adding. Taxa selects the currency mode. When Taxa is zero or negative, each
 * "MoedaCorrente" total equals its plain total and each "OutraMoeda" total is zero. When Taxa is
 * positive, the foreign-currency sum is multiplied by Taxa.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public class BaixarContaAReceber
    {
        /// <summary>
        /// Creating both lists here means that the sums and Cheques.Any() work on a fresh instance
        /// and give zero or false instead of throwing.
        /// </summary>
        public BaixarContaAReceber()
        {
            Parcelas = new List<BaixarContaAReceberParcela>();
            Cheques = new List<BaixarContaAReceberCheque>();
        }

        public string ContaContabilDinheiro { get; set; }
        public string ContaContabilDinheiroNome { get; set; }
        public string ContaContabilTransf { get; set; }
        public string ContaContabilTransfNome { get; set; }
        public DateTime DataTransferencia { get; set; }
        public string ReferenciaTransf { get; set; }
        public DateTime DataDocumento { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataLancamento { get; set; }
        public string ContaContabilCheque { get; set; }
        public string ContaContabilChequeNome { get; set; }
        public ContaBancariaDaEmpresa ContaCorrenteCheque { get; set; }

        public decimal ValorTotalDoPagamento
        {
            // The rounding is applied to each installment before adding, so the result can differ
            // from rounding the sum. With 2 places, two installments of 10.005 each round to 10.00
            // under decimal.Round's default to-even rule, which gives 20.00 rather than 20.01.
            get { return Parcelas.Sum(c => decimal.Round(c.TotalDoPagamento, CasasDecimaisDeValoresParaCalculo)); }
        }
        public decimal TotalPagamentoMoedaCorrente
        {
            get
            {
                if (Taxa <= 0)
                    return ValorTotalDoPagamento;

                // The result is not rounded. For example, a foreign total of 100 at Taxa 5.2 gives
                // 520.0.
                return TotalPagamentoOutraMoeda * Taxa;
            }
        }
        public decimal TotalPagamentoOutraMoeda
        {
            get
            {
                // Unlike the other foreign-currency sums, this one adds TotalDoPagamentoOutraMoeda
                // without rounding each installment first.
                return (Taxa <= 0) ? 0 : Parcelas.Sum(c => c.TotalDoPagamentoOutraMoeda);
            }
        }

        public decimal ValorTotalDeJuros
        {
            get { return Parcelas.Sum(c => decimal.Round(c.TotalJuros, CasasDecimaisDeValoresParaCalculo)); }
        }
        public decimal TotalJurosMoedaCorrente
        {
            get
            {
                if (Taxa <= 0)
                    return ValorTotalDeJuros;
                // This uses the per-installment rounded foreign interest sum multiplied by Taxa.
                // The plain ValorTotalDeJuros is ignored here.
                return ValorTotalDeJurosOutraMoeda * Taxa;
            }
        }
        public decimal ValorTotalDeJurosOutraMoeda
        {
            get { return Taxa <= 0 ? 0 : Parcelas.Sum(c => decimal.Round(c.TotalJurosOutraMoeda, CasasDecimaisDeValoresParaCalculo)); }
        }


        public decimal ValorTotalDesconto
        {
            get { return Parcelas.Sum(c => decimal.Round(c.ValorDesconto, CasasDecimaisDeValoresParaCalculo)); }
        }

        public decimal ValorTotalDescontoOutraMoeda
        {
            get
            {
                if (Taxa <= 0)
                    return 0;
                return Parcelas.Sum(c => decimal.Round(c.TotalDescontoOutraMoeda, CasasDecimaisDeValoresParaCalculo));
            }
        }

        public decimal ValorTotalDescontoMoedaCorrente
        {
            get
            {
                if (Taxa <= 0)
                    return ValorTotalDesconto;
                // Just as for interest and fines, the converted discount comes only from the
                // foreign-currency amounts.
                return ValorTotalDescontoOutraMoeda * Taxa;
            }
        }
        public decimal ValorTotalMulta
        {
            get { return Parcelas.Sum(c => decimal.Round(c.ValorMulta, CasasDecimaisDeValoresParaCalculo)); }
        }
        public decimal ValorTotalMultaMoedaCorrente
        {
            get
            {
                if (Taxa <= 0)
                    return ValorTotalMulta;

                return ValorTotalMultaOutraMoeda * Taxa;
            }
        }
        public decimal ValorTotalMultaOutraMoeda
        {
            get
            {
                return Taxa <= 0 ? 0 : Parcelas.Sum(c => decimal.Round(c.TotalMultaOutraMoeda, CasasDecimaisDeValoresParaCalculo));
            }
        }
        public List<BaixarContaAReceberCheque> Cheques { get; set; }
        public List<BaixarContaAReceberParcela> Parcelas { get; set; }
        public int TipoDeBaixarId { get; set; }

        /// <summary>
        /// The cast lets any integer through, including values that the enum does not define.
        /// </summary>
        public TipoDeBaixarContaAReceberEnum TipoDeBaixaContaAReceberEnum
        {
            get { return (TipoDeBaixarContaAReceberEnum)TipoDeBaixarId; }
            set { TipoDeBaixarId = (int)value; }
        }

        public bool EhGeracaoDeCheques { get; set; }
        public decimal PercentualJuros { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal PercentualDesconto { get; set; }
        public string TeplateObservacaoDiario { get; set; }
        public bool EhChequeAgrupadoMesmoParceiro { get; set; }
        public bool AlterarStatusBoletosParaLiquidado { get; set; }
        public decimal ValorTotalDinheiro { get; set; }
        public string MoedaCodigo { get; set; }
        public decimal Taxa { get; set; }

        public bool EhPagamentoChequeDinheiro
        {
            get
            {
                // This is true only with a positive cash amount, a Dinheiro or Cheque settlement
                // type, and at least one check. If Cheques has been set to null, Any throws.
                return ValorTotalDinheiro > 0
                    && (TipoDeBaixaContaAReceberEnum == TipoDeBaixarContaAReceberEnum.Dinheiro
                        || TipoDeBaixaContaAReceberEnum == TipoDeBaixarContaAReceberEnum.Cheque)
                    && Cheques.Any()
                    && TipoDeBaixaContaAReceberEnum != TipoDeBaixarContaAReceberEnum.Transferencia;
            }
        }
        public bool AgruparPorFilialEParceirodeNegocio { get; set; }
        public string ObservacaoDiario { get; set; }
        public int ItemDeFormulario { get; set; }
        public int CasasDecimaisDeValores { get; set; }

        /// <summary>
        /// The fallback is 2 when no positive precision is set, so 0 or -1 gives 2, while 4 stays
        /// 4.
        /// </summary>
        private int CasasDecimaisDeValoresParaCalculo
        {
            get { return (CasasDecimaisDeValores <= 0) ? 2 : CasasDecimaisDeValores; }
        }
    }
}
