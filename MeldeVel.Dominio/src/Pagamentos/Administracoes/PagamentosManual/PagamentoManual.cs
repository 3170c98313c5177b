/*
 * Computes manual payment totals over a list of parcels, converting foreign-currency parcels to
 * the current currency or to the settlement currency. Conversion uses the typed Ptax when it
 * applies to the parcel, and otherwise the parcel's own rates. Every amount is rounded per parcel
 * before summing, to CasasDecimaisDeValores places or 2 when that is zero or less. A separate
 * validator checks the fields each payment type requires: cash, transfer, or cheque either
 * generated or listed.
 */
using FluentValidation;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual
{
    public class PagamentoManual
    {
        private const int CasasDecimaisPadraoDeValores = 2;
        private const int UnicaMoedaEstrangeira = 1;

        /// <summary>
        /// With CasasDecimaisDeValores 0 rounding uses 2 places, and with 4 it uses 4.
        /// </summary>
        private int CasasDecimaisDeValoresParaCalculo => CasasDecimaisDeValores <= 0 ? PagamentoManual.CasasDecimaisPadraoDeValores : CasasDecimaisDeValores;

        public PagamentoManual()
        {
            Cheques = new List<PagamentoManualCheque>();
            Parcelas = new List<Parcela>();
        }
        public string ContaContabilDinheiro { get; set; }
        public string ContaContabilDinheiroNome { get; set; }
        public string ContaContabilTransf { get; set; }
        public string ContaContabilTransfNome { get; set; }
        public string ReferenciaTransf { get; set; }
        public DateTime DataPagamento { get; set; }
        public string NumeroDaContaCheque { get; set; }
        public string CodigoDoBancoCheque { get; set; }
        public ContaBancariaDaEmpresa ContaCorrenteCheque { get; set; }
        /// <summary>
        /// Each parcel is rounded before the sum, and Decimal.Round rounds midpoints to even. With
        /// two places, parcels of 0.005 and 0.005 give 0.00 + 0.00 = 0.00, not the rounded total
        /// 0.01.
        /// </summary>
        public decimal TotalDoPagamento => Parcelas.Sum(c => Arredondar(c.TotalDoPagamento));
        public decimal TotalDoPagamentoEmMoedaEstrangeira => Parcelas.Sum(c => Arredondar(c.TotalDoPagamentoMe));
        /// <summary>
        /// Current-currency parcels keep TotalDoPagamento, while the others multiply
        /// TotalDoPagamentoMe by the applicable rate. For example, 100 at rate 5.2 adds 520.00.
        /// </summary>
        public decimal TotalDoPagamentoEmMoedaCorrente => Parcelas.Sum(ObterTotalDaParcelaEmMoedaCorrente);
        public String MoedaCorrente { get; set; }
        public String MoedaDaBaixa { get; set; }
        public decimal Ptax { get; set; }
        public Int32 CasasDecimaisDeValores { get; set; }

        /// <summary>
        /// A null or blank MoedaDaBaixa counts as the current currency, so the settlement is then
        /// not foreign.
        /// </summary>
        public Boolean EhBaixaEmMoedaEstrangeira => !EhMoedaCorrente(MoedaDaBaixa);
        public Boolean PossuiParcelaEmMoedaEstrangeira => Parcelas.Any(c => !EhMoedaCorrente(c.Moeda));

        /// <summary>
        /// Lists the distinct foreign currencies of the parcels and appends MoedaCorrente after
        /// them.
        /// </summary>
        public System.Collections.Generic.List<String> ObterMoedasDaBaixa()
        {
            List<string> moedas = this.ObterMoedasEstrangeirasDasParcelas();
            moedas.Add(this.MoedaCorrente);
            return moedas;
        }

        /// <summary>
        /// Returns MoedaDaBaixa when the settlement is foreign, otherwise the first foreign parcel
        /// currency, or null when no parcel is foreign.
        /// </summary>
        public String ObterMoedaDaPtaxSugerida() => EhBaixaEmMoedaEstrangeira ? MoedaDaBaixa : ObterMoedasEstrangeirasDasParcelas().FirstOrDefault();

        /// <summary>
        /// Requires a positive Ptax and an exact match between the settlement and parcel
        /// currencies.
        /// </summary>
        public Boolean EhBaixaNaMoedaDaParcela(Parcela parcela) => EhBaixaEmMoedaEstrangeira && Ptax > 0 && MoedaDaBaixa == parcela.Moeda;

        public decimal ObterTotalDaParcelaNaMoedaDaBaixa(Parcela parcela) => ConverterParaMoedaDaBaixa(parcela, parcela.TotalDoPagamento, parcela.TotalDoPagamentoMe);

        public decimal ObterSaldoDaParcelaNaMoedaDaBaixa(Parcela parcela) => ConverterParaMoedaDaBaixa(parcela, parcela.SaldoParcela, parcela.SaldoParcelaMe);

        public decimal ObterTotalDaParcelaNaMoedaDoDocumento(Parcela parcela)
        {
            return EhMoedaCorrente(parcela.Moeda) ? Arredondar(parcela.TotalDoPagamento) : Arredondar(parcela.TotalDoPagamentoMe);
        }

        /// <summary>
        /// Ptax is used only when TaxaInformadaAplicavelPara accepts the parcel; otherwise the
        /// parcel's own rate chain decides.
        /// </summary>
        public decimal ObterTaxaAplicavelPara(Parcela parcela)
        {
            return TaxaInformadaAplicavelPara(parcela) ? Ptax : ObterTaxaDaParcela(parcela);
        }

        /// <summary>
        /// Null, empty or whitespace-only codes count as current. Any other code must equal
        /// MoedaCorrente exactly, without trimming or case folding.
        /// </summary>
        public Boolean EhMoedaCorrente(string moeda)
        {
            return String.IsNullOrEmpty(moeda?.Trim()) || moeda == MoedaCorrente;
        }

        /// <summary>
        /// The checks run in order. A current-currency parcel takes its plain amount. A foreign
        /// parcel under a foreign settlement takes the Me amount as is, with no rate applied.
        /// Otherwise the Me amount is multiplied by the applicable rate.
        /// </summary>
        private decimal ConverterParaMoedaDaBaixa(Parcela parcela, decimal valorDaParcela, decimal valorEmMoedaEstrangeira)
        {
            if (EhMoedaCorrente(parcela.Moeda)) return Arredondar(valorDaParcela);
            if (EhBaixaEmMoedaEstrangeira) return Arredondar(valorEmMoedaEstrangeira);
            return Arredondar(valorEmMoedaEstrangeira * ObterTaxaAplicavelPara(parcela));
        }

        private decimal ObterTotalDaParcelaEmMoedaCorrente(Parcela parcela)
        {
            if (EhMoedaCorrente(parcela.Moeda)) return Arredondar(parcela.TotalDoPagamento);
            return Arredondar(parcela.TotalDoPagamentoMe * ObterTaxaAplicavelPara(parcela));
        }

        /// <summary>
        /// Ptax applies only when it is positive, the parcel is foreign, and the parcel's currency
        /// is the one Ptax refers to.
        /// </summary>
        private Boolean TaxaInformadaAplicavelPara(Parcela parcela)
        {
            return Ptax > 0 && !EhMoedaCorrente(parcela.Moeda) && parcela.Moeda == ObterMoedaDaTaxaInformada();
        }

        /// <summary>
        /// With a current-currency settlement, Ptax refers to a currency only when exactly one
        /// foreign currency appears among the parcels. With zero or two such currencies the result
        /// is null, so Ptax applies to no parcel and each one falls back to its own rate.
        /// </summary>
        private String ObterMoedaDaTaxaInformada()
        {
            if (EhBaixaEmMoedaEstrangeira) return MoedaDaBaixa;

            var moedas = ObterMoedasEstrangeirasDasParcelas();
            return moedas.Count == 1 ? moedas[0] : null;
        }

        private List<String> ObterMoedasEstrangeirasDasParcelas()
        {
            return Parcelas.Where(c => !EhMoedaCorrente(c.Moeda)).Select(c => c.Moeda).Distinct().ToList();
        }

        /// <summary>
        /// TaxaMoedaCorrente wins over TaxaMoeda. When neither is positive the result is 1, so the
        /// Me amount counts one to one.
        /// </summary>
        private decimal ObterTaxaDaParcela(Parcela parcela)
        {
            if (parcela.TaxaMoedaCorrente > 0) return parcela.TaxaMoedaCorrente;
            if (parcela.TaxaMoeda > 0) return parcela.TaxaMoeda;
            return 1;
        }

        private decimal Arredondar(decimal valor)
        {
            return Decimal.Round(valor, CasasDecimaisDeValoresParaCalculo);
        }

        public List<PagamentoManualCheque> Cheques { get; set; }

        public List<Parcela> Parcelas { get; set; }

        public int TipoDePagamentoId { get; set; }

        /// <summary>
        /// Enum view over the stored TipoDePagamentoId; the cast does not check that the value is
        /// defined.
        /// </summary>
        public TipoDePagamentoManualEnum TipoDePagamentoManualEnum
        {
            get { return (TipoDePagamentoManualEnum)this.TipoDePagamentoId; }
            set { this.TipoDePagamentoId = (int)value; }
        }

        public Boolean PagamentoUnicoParaBanco { get; set; }

        public Boolean EhGeracaoDeCheques { get; set; }

        public Int32 NumeroInicialCheque { get; set; }

        public Int32 ItemDeFormulario { get; set; }

        public Boolean AgruparPorFilialEParceirodeNegocio { get; set; }
    }

    public class PagamentoManualCheque
    {
        public Int32 DocumentoId { get; set; }

        public Int32 TipoDocumentoId { get; set; }

        public Int32 ParcelaId { get; set; }

        public String Banco { get; set; }

        public String Agencia { get; set; }

        public String ContaCorrente { get; set; }

        public String Pais { get; set; }

        public Boolean ChequeManual { get; set; }

        public Int32 NumeroDoCheque { get; set; }

        public String ContaContabil { get; set; }

        public Int32 CodigoEndosso { get; set; }

        public DateTime DataVencimento { get; set; }

        public Decimal Valor { get; set; }

        public String Observacao { get; set; }
    }

    /// <summary>
    /// Each rule receives the whole payment and returns true for payment types it does not govern.
    /// This way only the rules for the chosen TipoDePagamentoManualEnum can fail.
    /// </summary>
    public class ValidadorPagamentoManual : AbstractValidator<PagamentoManual>
    {
        public ValidadorPagamentoManual()
        {
            RuleFor(c => c)
                .Must(ValidaPagamentoCheque)
                .WithMessage("Não foi configurado nenhum parâmetro para pagamento com cheque!");
            RuleFor(c => c)
                .Must(ValidaPagamentoDinheiro)
                .WithMessage("Conta contábil de dinheiro não informada!");
            RuleFor(c => c)
                .Must(ValidaPagamentoTransferencia)
                .WithMessage("Conta contábil de transferência não informada!");
            RuleFor(c => c)
                .Must(ValidaPagamentoGeracaoChequeDataVencimento)
                .WithMessage("Data vencimento não informada!");
            RuleFor(c => c)
                .Must(ValidaPagamentoGeracaoChequeContaCorrente)
                .WithMessage("Conta corrente não informada!");
            RuleFor(c => c)
                .Must(ValidaPagamentoGeracaoChequeContaContabil)
                .WithMessage("Conta Contábil cheque não informada!");
        }

        /// <summary>
        /// For generated cheques, fails when ContaCorrenteCheque or its ContaContabil is null or
        /// empty.
        /// </summary>
        private Boolean ValidaPagamentoGeracaoChequeContaContabil(PagamentoManual pagamentoManual)
        {
            if (pagamentoManual.TipoDePagamentoManualEnum != TipoDePagamentoManualEnum.Cheque) return true;
            if (pagamentoManual.EhGeracaoDeCheques) return !String.IsNullOrEmpty(pagamentoManual?.ContaCorrenteCheque?.ContaContabil);
            return true;
        }

        private Boolean ValidaPagamentoGeracaoChequeContaCorrente(PagamentoManual pagamentoManual)
        {
            if (pagamentoManual.TipoDePagamentoManualEnum != TipoDePagamentoManualEnum.Cheque) return true;
            if (!pagamentoManual.EhGeracaoDeCheques) return true;
            return pagamentoManual.ContaCorrenteCheque != null;
        }

        /// <summary>
        /// For generated cheques, fails only when DataPagamento was never set and is still
        /// DateTime.MinValue.
        /// </summary>
        private Boolean ValidaPagamentoGeracaoChequeDataVencimento(PagamentoManual pagamentoManual)
        {
            if (pagamentoManual.TipoDePagamentoManualEnum != TipoDePagamentoManualEnum.Cheque) return true;
            if (!pagamentoManual.EhGeracaoDeCheques) return true;
            return pagamentoManual.DataPagamento != DateTime.MinValue;
        }

        private Boolean ValidaPagamentoDinheiro(PagamentoManual pagamentoManual)
        {
            if (pagamentoManual.TipoDePagamentoManualEnum != TipoDePagamentoManualEnum.Dinheiro) return true;
            return !String.IsNullOrEmpty(pagamentoManual.ContaContabilDinheiro);
        }

        private Boolean ValidaPagamentoTransferencia(PagamentoManual pagamentoManual)
        {
            if (pagamentoManual.TipoDePagamentoManualEnum != TipoDePagamentoManualEnum.Transferencia) return true;
            return !String.IsNullOrEmpty(pagamentoManual.ContaContabilTransf);
        }

        /// <summary>
        /// Cheques that are not generated must be supplied in Cheques, and a null or empty list
        /// fails. When EhGeracaoDeCheques is true this rule passes, and the three generation rules
        /// above apply instead.
        /// </summary>
        private Boolean ValidaPagamentoCheque(PagamentoManual pagamentoManual)
        {
            if (pagamentoManual.TipoDePagamentoManualEnum != TipoDePagamentoManualEnum.Cheque) return true;
            if (pagamentoManual.EhGeracaoDeCheques) return true;
            return pagamentoManual.Cheques != null && pagamentoManual.Cheques.Any();
        }
    }
}
