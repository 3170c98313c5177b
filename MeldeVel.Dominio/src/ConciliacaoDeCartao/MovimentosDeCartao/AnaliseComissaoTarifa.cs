/*
 * Carries one row of a fee and commission analysis of a card movement as plain settable
 * properties, with no behaviour, defaults or database mapping. Many names match columns of
 * MovimentoDeCartao, and PercentualTaxaContratada, ValorTaxaContratada and DiferencaTaxaContratada
 * match the values its CalcularComissaoEtarifa derives. Nothing here computes or checks them, so
 * they hold only what the filler puts in.
 */
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public class AnaliseComissaoTarifa
    {
        public int CodigoMovimento { get; set; }
        public int TipoDeMovimento { get; set; }
        /// <summary>
        /// A raw int with no enum view here, so any number is kept as it is given.
        /// </summary>
        public int Status { get; set; }
        public string ConsolidadorCodigo { get; set; }
        public string Operadora { get; set; }
        public int ContratoCodigo { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue, while DataDeVencimento and
        /// DataDebitoCredito below can be null.
        /// </summary>
        public DateTime DataDaVenda { get; set; }
        public int FilialCodigo { get; set; }
        public string Produto { get; set; }
        public decimal ValorDaVenda { get; set; }
        public decimal ValorComprovante { get; set; }
        public decimal ValorLiquidoVenda { get; set; }
        public decimal ValorParcelaLiquida { get; set; }
        public decimal TaxaAdquirente { get; set; }
        /// <summary>
        /// In MovimentoDeCartao the value of this name is the fee charged minus the contracted fee,
        /// so a positive value means the acquirer took more.
        /// </summary>
        public decimal DiferencaTaxaContratada { get; set; }
        public decimal ValorTaxaContratada { get; set; }
        public decimal PercentualTaxaAdministracao { get; set; }
        public decimal ValorDiferencaParcelaSimulada { get; set; }
        public decimal ValorDaParcelaSimulada { get; set; }
        public decimal ValorDaParcela { get; set; }
        public decimal ValorDiferencaLiquidaSimulada { get; set; }
        public decimal ValorLiquidoAReceberSimulado { get; set; }
        /// <summary>
        /// QuantidadeDeParcela counts instalments as a number, while Parcela and NumeroDaParcela
        /// are text and need parsing before any arithmetic.
        /// </summary>
        public int QuantidadeDeParcela { get; set; }
        public string Parcela { get; set; }
        public decimal TaxaDeAntecipacao { get; set; }
        public decimal ValorDoAjuste { get; set; }
        public decimal PercentualTaxaContratada { get; set; }
        public string NumeroDoPvFilial { get; set; }
        public string NumeroDoPvAjustado { get; set; }
        public string NumeroDoResumo { get; set; }
        public string NumeroResumoAjustado { get; set; }
        public DateTime DataDoResumo { get; set; }
        public DateTime DataDoProcessamento { get; set; }
        public DateTime DataDaTransacao { get; set; }
        public string NumeroDoComprovante { get; set; }
        public string NumeroDaAutorizacao { get; set; }
        public string NumeroDoCartao { get; set; }
        public DateTime? DataDeVencimento { get; set; }
        public DateTime? DataDebitoCredito { get; set; }
        public string StatusDoCredito { get; set; }
        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string ContaCorrente { get; set; }
        public string NumeroOrdemDebitoCredito { get; set; }
        public string MotivoAjuste { get; set; }
        public string Natureza { get; set; }
        public string TipoDeAjuste { get; set; }
        public string TipoDeCaptura { get; set; }
        public string Bandeira { get; set; }
        public string NumeroDoProcesso { get; set; }
        public string NumeroDaCarta { get; set; }
        /// <summary>
        /// Kept as text, not a DateTime, so its format is whatever was stored and no date check
        /// happens here.
        /// </summary>
        public string DataDaCarta { get; set; }
        public string TipoDeTransacao { get; set; }
        public string NumeroTid { get; set; }
        public string NumeroDoPedido { get; set; }
        public decimal ValorCancelado { get; set; }
        public string NumeroSerieTerminal { get; set; }
        public string ObservacaoMovimento { get; set; }
        public string Log { get; set; }
        public decimal DiferencaPercentualTaxaContratada { get; set; }
        public string NumeroDaParcela { get; set; }
    }
}
