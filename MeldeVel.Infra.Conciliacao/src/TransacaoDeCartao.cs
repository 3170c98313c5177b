/*
 * Flat model of one reconciled card transaction, with its installments held in a child list of
 * TransacaoDeCartaoParcela. Codes and identifiers are strings, so they keep their leading zeros
 * and source text. Amounts are decimal, and most dates are non-nullable DateTime, while the
 * debit/credit and due dates are nullable.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public class TransacaoDeCartao
	{
		/// <summary>
		/// A new instance starts with an empty installment list and ComprovanteEData as its
		/// grouping key, so a reader has to set these only when they differ.
		/// </summary>
		public TransacaoDeCartao()
		{
			Parcelas = new List<TransacaoDeCartaoParcela>();
			IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ComprovanteEData;
		}

		public TipoAgrupadorNaBaixaEnum IdentificadoNaBaixaPor { get; set; }
		public string NumeroFilial { get; set; }
		public TipoDeConciliacao TipoDeConciliacao { get; set; }
		public TipoDeOperacao TipoDeOperacao { get; set; }
		public string Operadora { get; set; }
		public string Bandeira { get; set; }
		public string Produto { get; set; }
		public string TipoDeCaptura { get; set; }
		public string MotivoAjuste { get; set; }
		public string MotivoRejeicao { get; set; }
		public string TipoDeTransacao { get; set; }
		public string StatusTransacao { get; set; }
		public string ResumoId { get; set; }
		public string NumeroRvRo { get; set; }
		public string TransacaoId { get; set; }
		public string NumeroCv { get; set; }
		public DateTime DataRvRo { get; set; }
		public DateTime DataProcessamento { get; set; }
		public DateTime DataTransacaoCv { get; set; }
		/// <summary>
		/// Nullable, unlike the other dates, so a missing value stays distinguishable from a real
		/// date. The non-nullable DateTime fields default to DateTime.MinValue when unset.
		/// </summary>
		public DateTime? DataDebitoCredito { get; set; }
		public DateTime? DataVencimento { get; set; }
		public string NumeroDoCartao { get; set; }
		public string NumeroAutorizacao { get; set; }
		public string NumeroDocNsu { get; set; }
		/// <summary>
		/// This is a separate count that is not derived from Parcelas, and nothing here keeps the
		/// two in step.
		/// </summary>
		public int NumeroDeParcelas { get; set; }
		public List<TransacaoDeCartaoParcela> Parcelas { get; set; }
		public string BancoCredito { get; set; }
		public string AgenciaCredito { get; set; }
		public string ContaCredito { get; set; }
		public string MotivoCancelamento { get; set; }
		public string TipoDeComprovante { get; set; }
		/// <summary>
		/// Amounts are decimal and default to zero, so an unset amount cannot be told apart from a
		/// real zero.
		/// </summary>
		public decimal ValorVenda { get; set; }
		public decimal ValorTaxaDeDesconto { get; set; }
		public decimal PercentualTaxaDeDesconto { get; set; }
		public decimal ValorLiquido { get; set; }
		public decimal ValorCancelamento { get; set; }
		public decimal ValorGorjeta { get; set; }
		public decimal ValorTaxaEmbarque { get; set; }
		public decimal ValorAjuste { get; set; }
		public decimal ValorPedente { get; set; }
		public decimal ValorLiquidoParcela1 { get; set; }
		public decimal ValorLiquidoDemaisParcelas { get; set; }
		public decimal ValorBrutoRvOriginal { get; set; }
		/// <summary>
		/// Holds a movement-nature code as text. TipoDeNaturezaDeMovimento defines "D" and "C"
		/// values of this kind.
		/// </summary>
		public string NaturezaDoMovimento { get; set; }
		public string NumeroRvAjustado { get; set; }
		public string NumeroDoPvAjustado { get; set; }
		public string TipoDeAjuste { get; set; }
		public string NumeroOrdemDebitoCredito { get; set; }
		public string NumeroCarta { get; set; }
		/// <summary>
		/// Kept as text, unlike the DateTime date fields.
		/// </summary>
		public string DataCarta { get; set; }
		public string Tid { get; set; }
		public string NumeroPedido { get; set; }
		public DateTime DataCotacaoDoDolar { get; set; }
		public decimal CotacaoDoDolar { get; set; }
		public string NumeroDaParacelaRv { get; set; }
		public string NumeroDoProcesso { get; set; }
		public string NumeroDoProcessoRetencao { get; set; }
		public string MeioDeComprensacao { get; set; }
		public string HoraDaTransacaoCv { get; set; }
		public string NumeroDoTerminalCv { get; set; }
		public string NumeroDoBilhete1 { get; set; }
		public string NumeroDoBilhete2 { get; set; }
		public string NumeroDoBilhete3 { get; set; }
		public string NumeroDoBilhete4 { get; set; }
		public string PaisDoCartao { get; set; }
		public decimal ValorTaxaDeAntecipacao { get; set; }
		public string DescricaoMotivoAjuste { get; set; }
		public string Projeto { get; set; }
	}

	/// <summary>
	/// One installment of a transaction. Its due date is nullable and its number is text.
	/// </summary>
	public class TransacaoDeCartaoParcela
	{
		public string NumeroCartao { get; set; }
		public string NumeroAutorizacao { get; set; }
		public string NumeroParcela { get; set; }
		public DateTime? DataVencimento { get; set; }
		public decimal ValorParcela { get; set; }
		public string StatusCredito { get; set; }
	}
}
