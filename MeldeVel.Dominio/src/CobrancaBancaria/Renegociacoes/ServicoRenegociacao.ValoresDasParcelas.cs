/*
 * Keeps renegotiated instalments in step with their source. An instalment matches another when the
 * document id, document type and instalment id are all equal. AtualizarDadosParcelas copies
 * current open-instalment data onto matching instalments. RecalcularValoresParcelas applies the
 * charges of each matching original instalment and recomputes the dependent value or percentage
 * after each one. The file also builds a sample renegotiation and the e-mail subject from the
 * company and custom-subject settings.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
	public partial class ServicoRenegociacao : IServicoRenegociacao
	{
		/// <summary>
		/// Copies identification, amounts, dates and payment form. The discount, interest, fine and
		/// fee values and percentages are left as they are.
		/// </summary>
		private static void PreencherDadosParcela(RenegociacaoParcela parcelaEmAberto, RenegociacaoParcela parcela)
		{
			parcela.ValorParcela = parcelaEmAberto.ValorParcela;
			parcela.ValorTotalParcela = parcelaEmAberto.ValorTotalParcela;
			parcela.ValorImpostoRetido = parcelaEmAberto.ValorImpostoRetido;
			parcela.CodigoParceiro = parcelaEmAberto.CodigoParceiro;
			parcela.ContratoId = parcelaEmAberto.ContratoId;
			parcela.EmpresaId = parcelaEmAberto.EmpresaId;
			parcela.NomeParceiro = parcelaEmAberto.NomeParceiro;
			parcela.NossoNumero = parcelaEmAberto.NossoNumero;
			parcela.NumeroDeControle = parcelaEmAberto.NumeroDeControle;
			parcela.MoedaCodigo = parcelaEmAberto.MoedaCodigo;
			parcela.LinhaDigitavel = parcelaEmAberto.LinhaDigitavel;
			parcela.QuantidadeDiasAtraso = parcelaEmAberto.QuantidadeDiasAtraso;
			parcela.SerialDaNf = parcelaEmAberto.SerialDaNf;
			parcela.CodigoVendedor = parcelaEmAberto.CodigoVendedor;
			parcela.FormaDePagamento = parcelaEmAberto.FormaDePagamento;
			parcela.FilialId = parcelaEmAberto.FilialId;
			parcela.DataDocumento = parcelaEmAberto.DataDocumento;
			parcela.DataVencimento = parcelaEmAberto.DataVencimento;
		}

		private static bool MesmaParcela(RenegociacaoParcela parcela, RenegociacaoParcela parcelaEmAberto)
		{
			return parcela.DocumentoId == parcelaEmAberto.DocumentoId
				&& parcela.TipoDocumento == parcelaEmAberto.TipoDocumento
				&& parcela.ParcelaId == parcelaEmAberto.ParcelaId;
		}

		/// <summary>
		/// Each installment takes the current data of its open installment; one that is no longer
		/// open keeps what it holds.
		/// </summary>
		public List<RenegociacaoParcela> AtualizarDadosParcelas(List<RenegociacaoParcela> parcelas, List<RenegociacaoParcela> parcelasEmAberto)
		{
			foreach (var parcela in parcelas)
			{
				// If several open instalments match, the first one wins.
				var parcelaEmAberto = parcelasEmAberto.FirstOrDefault(p => MesmaParcela(parcela, p));
				if (parcelaEmAberto != null)
					PreencherDadosParcela(parcelaEmAberto, parcela);
			}
			// The same list is returned, changed in place.
			return parcelas;
		}

		public void RecalcularValoresParcelas(List<RenegociacaoParcela> parcelasAtualizadas, List<RenegociacaoParcela> parcelasOriginais)
		{
			foreach (var parcela in parcelasAtualizadas)
			{
				// Instalments with no original counterpart are left unchanged.
				var parcelaEncontrada = parcelasOriginais.FirstOrDefault(p => MesmaParcela(p, parcela));
				if (parcelaEncontrada != null)
				{
					CalcularValoresParcelas(parcela, parcelaEncontrada);
				}
			}
		}

		/// <summary>
		/// Order matters: each applied charge recalculates at once, so later comparisons see
		/// recalculated figures. If the origin's discount value differs, the percentages are
		/// recomputed from it first, and the origin's discount percentage is then compared with
		/// that new percentage.
		/// </summary>
		private void CalcularValoresParcelas(RenegociacaoParcela parcelaDestino, RenegociacaoParcela parcelaOrigem)
		{
			AtualizarValor(parcelaDestino, parcelaOrigem.ValorDesconto, parcelaDestino.ValorDesconto, valor => parcelaDestino.ValorDesconto = valor, false);
			AtualizarValor(parcelaDestino, parcelaOrigem.ValorJuros, parcelaDestino.ValorJuros, valor => parcelaDestino.ValorJuros = valor, false);
			AtualizarValor(parcelaDestino, parcelaOrigem.ValorMulta, parcelaDestino.ValorMulta, valor => parcelaDestino.ValorMulta = valor, false);
			AtualizarValor(parcelaDestino, parcelaOrigem.ValorTaxa, parcelaDestino.ValorTaxa, v => parcelaDestino.ValorTaxa = v, false);

			AtualizarValor(parcelaDestino, parcelaOrigem.PercentualDesconto, parcelaDestino.PercentualDesconto, valor => parcelaDestino.PercentualDesconto = valor, true);
			AtualizarValor(parcelaDestino, parcelaOrigem.PercentualJuros, parcelaDestino.PercentualJuros, valor => parcelaDestino.PercentualJuros = valor, true);
			AtualizarValor(parcelaDestino, parcelaOrigem.PercentualMulta, parcelaDestino.PercentualMulta, valor => parcelaDestino.PercentualMulta = valor, true);
			AtualizarValor(parcelaDestino, parcelaOrigem.PercentualTaxa, parcelaDestino.PercentualTaxa, valor => parcelaDestino.PercentualTaxa = valor, true);
		}

		/// <summary>
		/// recalcularPorPercentual says which side changed: true recomputes the values from the
		/// percentages, false recomputes the percentages from the values.
		/// </summary>
		private void AtualizarValor(RenegociacaoParcela parcelaDestino, decimal valorNovo, decimal valorAtual, 
			Action<decimal> aplicarValor, bool recalcularPorPercentual)
		{
			// A zero or negative new figure is never applied, so a charge cannot be brought to
			// zero here. An equal figure skips the recalculation.
			if (valorNovo <= 0 || valorNovo == valorAtual)
				return;

			aplicarValor(valorNovo);
			CalcularValoresParcela(parcelaDestino, recalcularPorPercentual);
		}

		/// <summary>
		/// After a percentage changed the values follow it; after a value changed the percentages
		/// follow it. Both end with the instalment's total.
		/// </summary>
		private void CalcularValoresParcela(RenegociacaoParcela parcela, bool recalcularPorPercentual)
		{
			if (recalcularPorPercentual)
				CalcularValoresEncargosParcela(parcela);
			else
				CalcularPercentuaisEncargosParcela(parcela);
		}

		/// <summary>
		/// A fixed sample of the given company, never saved: it only feeds the field list and the
		/// subject preview of the renegotiation e-mail settings.
		/// </summary>
		public Renegociacao ObterRenegociacaoParaTeste(EmpresaLocal empresaLocal)
		{
			return new Renegociacao
			{
				Codigo = 1,
				EmpresaId = empresaLocal.Codigo,
				FilialId = empresaLocal.CodigoDaFilial,
				CodigoParceiro = "C1",
				NomeParceiro = "Nome do Cliente",
				Data = DateTime.Today,
				DataVencimentoProposta = DateTime.Today.AddDays(30),
				QuantidadeParcela = 1,
				ValorTotalParcelas = 1000M,
				ValorTotalRenegociado = 1000M
			};
		}

		public Dictionary<string, object> ObterCamposDaRenegociacaoEValor(Renegociacao renegociacao, EmpresaLocal empresaLocal, bool somenteRenegociacao = false)
		{
			// Delegates to the renegotiation repository, which decides which fields and values are
			// offered.
			return _todasAsRenegociacao.ObterCamposDaRenegociacaoEValor(renegociacao, empresaLocal, somenteRenegociacao);
		}

		/// <summary>
		/// The subject of the renegotiation e-mail: the custom subject with the renegotiation's and
		/// the company's fields filled in, or the standard subject when there is none. The subject is
		/// the same when the caller only shows it (apenasMostrarNaTela, the parameters' preview).
		/// </summary>
		public string ObterAssunto(EmpresaLocal empresaLocal, Renegociacao renegociacao, string assuntoCustomizado, bool apenasMostrarNaTela = false)
		{
			// An empty or null custom subject yields the standard subject followed by the company
			// name.
			if (string.IsNullOrEmpty(assuntoCustomizado))
				return "Proposta de renegociação " + empresaLocal.NomeDaEmpresa;

			// Passes somenteRenegociacao as false, so the company's fields are offered along with
			// the renegotiation's.
			var variaveis = ObterCamposDaRenegociacaoEValor(renegociacao, empresaLocal);
			return _todasAsTemplateDeString.ObterTemplateDaString(variaveis, assuntoCustomizado);
		}
	}
}
