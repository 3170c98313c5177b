/*
 * Reads a fixed-width card-acquirer return file with a FileHelpers MultiRecordEngine and turns its
 * records into one card reconciliation result. For each line, the record selector checks the
 * leading record-type character and a marker at a fixed position, and any line it cannot place
 * stops the whole read with an exception. Conversion then clears the shared transaction list and
 * copies the header data. It adds transactions in a fixed order: sales from summaries matched to
 * their receipts, then advance summaries, then adjustments matched back to their summaries. The
 * adjustment test needs the static status list, which the constructor loads from the layout, so an
 * instance must be constructed before any line is classified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V10
{
	public class RetornoGetNetV10 : BaseLeitorDeArquivosConciliacaoDeCartao
	{
		/// <summary>
		/// Product codes that, together with a brand other than BandeiraVisaCredito, pick
		/// TipoDeOperacao.Visa on the credit path and Ligadas on the debit path in
		/// ObterTipoDeOperacao.
		/// </summary>
		private readonly List<string> _listaProdutoDebito = new List<string> { "SR", "SE", "PV", "PM", "ED" };
		private const string ArquivoEVersaoNoHeader = "CEADM100";
		/// <summary>
		/// Static and reassigned by every constructor, so all instances share the list loaded by
		/// the most recently constructed one; SeFor3Ajustes reads it to accept type-3 lines.
		/// </summary>
		private static List<StatusDoCreditoCartao> _statusPagamentoGetNet;
		private const string BandeiraVisaCredito = "CVC";
		private const string DoisEspacosEmBranco = "  ";
		private const string SinalMenosDebito = "-";
		private const string SinalMaisCredito = "+";
		public RetornoGetNetV10()
		{
			// The layout must be assigned first, because the status list on the next line is read
			// from it.
			LayoutDeConciliacaoDeCartao = new LayoutGetNetV10();
			_statusPagamentoGetNet = LayoutDeConciliacaoDeCartao.ObterStatusDeCredito();
		}
		protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
		{
			// The selector may only return types from this array; the engine maps each line onto
			// the type the selector returns.
			Type[] listaDeTiposParaConversao =
			{
				typeof (GetNet0HeaderArquivoV10),
				typeof (GetNet1ResumoDeOperacaoV10),
				typeof (GetNet2ComprovanteVendaV10),
				typeof (GetNet3AjustesV10),
				typeof (GetNet4DetalheAntecipacaoV10),
				typeof (GetNet5DetalheOperacaDeGravameV10),
				typeof (GetNet6DetalheRecebiveisOperacaoGravameV10),
				typeof (GetNet9TrailerV10),
			};
			return new FileHelpers.MultiRecordEngine(CustomRecordSelector, listaDeTiposParaConversao);
		}

		/// <summary>
		/// Tries header, then detail, then trailer tests, and the first match wins. Each test looks
		/// at a different leading character, so the order does not change the outcome. Because of
		/// the throw, one unrecognized line rejects the whole file, and the message carries the
		/// layout code and description.
		/// </summary>
		private Type CustomRecordSelector(FileHelpers.MultiRecordEngine engine, string recordString)
		{
			if (ValidaHeaders(recordString, out Type type))
				return type;

			if (ValidaDetalhes(recordString, out Type type1))
				return type1;

			if (ValidaTrailer(recordString, out Type typef))
				return typef;

			throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]");

		}

		private bool ValidaHeaders(string recordString, out Type type)
		{
			if (SeFor0HeaderDoArquivo(recordString))
			{
				type = typeof(GetNet0HeaderArquivoV10);
				return true;
			}
			type = null;
			return false;
		}

		/// <summary>
		/// The tests run in order from type 1 to type 6. Because each requires a different first
		/// character, no two can match the same line.
		/// </summary>
		private static bool ValidaDetalhes(string recordString, out Type type1)
		{
			if (SeFor1ResumoVenda(recordString))
			{
				type1 = typeof(GetNet1ResumoDeOperacaoV10);
				return true;
			}

			if (SeFor2ComprovanteDeVenda(recordString))
			{
				type1 = typeof(GetNet2ComprovanteVendaV10);
				return true;
			}

			if (SeFor3Ajustes(recordString))
			{
				type1 = typeof(GetNet3AjustesV10);
				return true;
			}

			if (SeFor4DetalheAntecipacao(recordString))
			{
				type1 = typeof(GetNet4DetalheAntecipacaoV10);
				return true;
			}

			if (SeFor5DetalheOperacaDeGravame(recordString))
			{
				type1 = typeof(GetNet5DetalheOperacaDeGravameV10);
				return true;
			}

			if (SeFor6DetalheRecebiveisOperacaoGravame(recordString))
			{
				type1 = typeof(GetNet6DetalheRecebiveisOperacaoGravameV10);
				return true;
			}

			type1 = null;
			return false;
		}

		private bool ValidaTrailer(string recordString, out Type typef)
		{
			if (SeFor9TrailerDoArquivo(recordString))
			{
				typef = typeof(GetNet9TrailerV10);
				return true;
			}

			typef = null;
			return false;
		}

		/// <summary>
		/// Substring(233, 2) reads zero-based positions 233 and 234, so the line must be at least
		/// 235 characters long. The StartsWith check short-circuits first, which means only lines
		/// beginning with "6" are measured.
		/// </summary>
		private static bool SeFor6DetalheRecebiveisOperacaoGravame(string recordString) => recordString.StartsWith("6") && recordString.Substring(233, 2).Equals(DoisEspacosEmBranco);

		/// <summary>
		/// Any line starting with "5" is accepted, with no positional marker.
		/// </summary>
		private static bool SeFor5DetalheOperacaDeGravame(string recordString) => recordString.StartsWith("5");

		/// <summary>
		/// Characters 23 to 30 must equal ArquivoEVersaoNoHeader; a header-like line with another
		/// marker falls through and ends in the selector's exception.
		/// </summary>
		private static bool SeFor0HeaderDoArquivo(string recordString) => recordString.StartsWith("0") && recordString.Substring(23, 8).Equals(ArquivoEVersaoNoHeader);

		/// <summary>
		/// Positions 308 and 309 must be blank, so a summary line needs at least 310 characters.
		/// </summary>
		private static bool SeFor1ResumoVenda(string recordString) => recordString.StartsWith("1") && recordString.Substring(308, 2).Equals(DoisEspacosEmBranco);

		private static bool SeFor2ComprovanteDeVenda(string recordString)
		{
			// The status character at position 143 must be C, X or E, and positions 172 to 173
			// must be blank.
			return recordString.StartsWith("2") && new[] { "C", "X", "E" }.Contains(recordString.Substring(143, 1)) && recordString.Substring(172, 2).Equals(DoisEspacosEmBranco);
		}

		/// <summary>
		/// The two-character code at positions 133 to 134 must match a Codigo in the layout's
		/// credit status list; other type-3 lines are rejected.
		/// </summary>
		private static bool SeFor3Ajustes(string recordString) => recordString.StartsWith("3") && _statusPagamentoGetNet.Exists(x => x.Codigo == recordString.Substring(133, 2));

		private static bool SeFor4DetalheAntecipacao(string recordString)
		{
			// Positions 132 to 133 must read "AC" for an advance detail line.
			return recordString.StartsWith("4") && recordString.Substring(132,2).Equals("AC");
		}

		/// <summary>
		/// For the trailer, only positions 10 and 11 are checked, and they must be blank.
		/// </summary>
		private static bool SeFor9TrailerDoArquivo(string recordString) => recordString.StartsWith("9") && recordString.Substring(10, 2).Equals(DoisEspacosEmBranco);

		protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			// Clearing first keeps transactions from a file read earlier on the same instance out
			// of this result; the header runs before the transactions.
			ConciliacaoDeCartao.TransacaoDeCartao.Clear();
			ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
			ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
			return ConciliacaoDeCartao;
		}

		private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			// GetType() is compared for exact type equality, so the Cast that follows cannot fail.
			// Only summary, receipt and adjustment records feed transactions.
			var resumos = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(GetNet1ResumoDeOperacaoV10)).Cast<GetNet1ResumoDeOperacaoV10>().ToList();
			var comprovantes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(GetNet2ComprovanteVendaV10)).Cast<GetNet2ComprovanteVendaV10>().ToList();
			var comprovantesAjustes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(GetNet3AjustesV10)).Cast<GetNet3AjustesV10>().ToList();
			// The order of these calls sets the order of the final list: sales first, then
			// advances, then adjustments.
			ObterTransacoesDeVendasEPagamentos(resumos, comprovantes);
			ObterTransacoesDeAntecipacao(resumos);
			ObterTransacoesDeAjustes(resumos, comprovantesAjustes);
		}

		private void ObterTransacoesDeAntecipacao(List<GetNet1ResumoDeOperacaoV10> resumos)
		{
			// Contains matches "AC" anywhere in the status. Sorting uses the concatenated branch
			// and RV strings, so the order is lexical, not numeric.
			var resumosDeAntecipacao = resumos.Where(x => x.StatusPagamento.Contains("AC"));
			foreach (var comprovante in resumosDeAntecipacao.OrderBy(x => x.NumeroDaFilial+x.NumeroDoRv))
			{
				var transacaoCartao = ObterTransacaoAntecipacao(comprovante);
				ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoCartao);
			}
		}

		private TransacaoDeCartao ObterTransacaoAntecipacao(GetNet1ResumoDeOperacaoV10 resumo)
		{
			// Worked example: a fee of -2.50 on a gross of 100 gives -2.5, which Abs turns into
			// 2.5. A zero ValorBruto throws DivideByZeroException.
			var percentualDeDesconto = Math.Abs(decimal.Round((resumo.ValorTaxaDesconto / resumo.ValorBruto) * 100, 5));

			var numeroDaParcela = resumo.NumeroParcelaRv.To<int>();

			// A parcel count of zero becomes 1, so "00" yields 1 and "03" yields 3.
			var numeroDeParcelas = Convert.ToInt32(resumo.NumeroParcelaRv) == 0 ? decimal.One.To<int>() : Convert.ToInt32(resumo.NumeroParcelaRv);

			var transacao = new TransacaoDeCartao
			{
				TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
				TipoDeOperacao = TipoDeOperacao.Antecipacao,
				TipoDeTransacao = decimal.One.ToString("00"),
				Operadora = ConciliacaoDeCartao.Operadora,
				NumeroFilial = resumo.NumeroDaFilial.Trim(),
				Bandeira = string.Empty,
				NumeroDaParacelaRv = resumo.NumeroParcelaRv.To<int>().ToString("00"),
				NumeroRvRo = resumo.NumeroDoRv,
				DataRvRo = resumo.DataRv,
				BancoCredito = resumo.Banco,
				AgenciaCredito = resumo.Agencia,
				ContaCredito = resumo.ContaCorrente,
				DataDebitoCredito = resumo.DataDoPagamento,
				DataTransacaoCv = resumo.DataRv,
				HoraDaTransacaoCv = string.Empty,
				NumeroCv = resumo.NumeroDoRv,
				NumeroDocNsu = resumo.NumeroDoRv,
				NumeroDoTerminalCv = string.Empty,
				DataProcessamento = resumo.DataRv,
				ValorVenda = resumo.ValorBruto,
				ValorTaxaDeDesconto = resumo.ValorTaxaDesconto,
				NumeroDoBilhete1 = string.Empty,
				ValorLiquido = resumo.ValorLiquido,
				PercentualTaxaDeDesconto = percentualDeDesconto,
				NumeroDeParcelas = numeroDeParcelas,
				DataVencimento = resumo.DataDoPagamento,
				StatusTransacao = resumo.StatusPagamento,
				ResumoId = resumo.NumeroDoRv,
				NumeroAutorizacao = resumo.NumeroDoRv,
				NumeroDoCartao = string.Empty,
				TransacaoId = resumo.NumeroOrdemAntecipacao,
				ValorLiquidoParcela1 = numeroDaParcela == decimal.One ? resumo.ValorLiquido : decimal.Zero,
				ValorLiquidoDemaisParcelas = numeroDaParcela != decimal.One ? resumo.ValorLiquido : decimal.Zero,
				Produto = resumo.Produto,
				NumeroPedido = string.Empty,
				Tid = string.Empty,
				TipoDeCaptura = resumo.FormaDeCaptura,
				IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ResumoDeOperacao,
			};

			// Builds the single parcel from NumeroDaParacelaRv and the net field chosen above, so
			// the parcel carries ValorLiquido.
			FormatarParcelasDaTransacao(transacao);
			return transacao;
		}

		private void ObterTransacoesDeAjustes(List<GetNet1ResumoDeOperacaoV10> resumosDeOperacao, List<GetNet3AjustesV10> comprovantesAjustados)
		{
			foreach (var comprovanteDeAjuste in comprovantesAjustados.OrderBy(x => x.NumeroDaFilial + x.NumeroRv))
			{
				// If no summary matches the adjustment's branch and RV, the adjustment is skipped
				// because its rates and bank data come from the summary.
				var resumo = resumosDeOperacao.FirstOrDefault(x => x.NumeroDaFilial == comprovanteDeAjuste.NumeroDaFilial && x.NumeroDoRv == comprovanteDeAjuste.NumeroRv);
				if (resumo == null)
					continue;
				// An advance summary has no receipt, so NumeroCv, NumeroDocNsu, NumeroAutorizacao
				// and ResumoId are all filled with the RV number instead.
				var transacaoCartao = ObterTransacaoAjustes(resumo, comprovanteDeAjuste);
				ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoCartao);
			}
		}

		private TransacaoDeCartao ObterTransacaoAjustes(GetNet1ResumoDeOperacaoV10 resumo, GetNet3AjustesV10 comprovante)
		{
			// Rates come from the matched summary and are applied to the adjustment amount.
			// Example: a fee of 3 and charges of 1 on a gross of 100 give 3% and 1%. For an
			// adjustment of -50 this yields valorDedutaxado -1.5, a net of -48.5 and valorDoDotax
			// -0.5. ValorVenda and ValorAjuste are stored as absolute values, while the fee and
			// net keep their sign.
			var percentualDeDesconto = Math.Abs(decimal.Round((resumo.ValorTaxaDesconto / resumo.ValorBruto) * 100, 5));
			var percentualTaxaDotax = Math.Abs(decimal.Round((resumo.ValorEncargos / resumo.ValorBruto) * 100, 5));
			var valorDedutaxado = decimal.Round(comprovante.ValorAjuste * percentualDeDesconto / 100, 5);

			var valorDoAjusteComDesconto = decimal.Round(comprovante.ValorAjuste - valorDedutaxado, 5);

			var valorDoDotax = decimal.Round(comprovante.ValorAjuste * percentualTaxaDotax / 100, 5);

			var tipoOperacao = ObterTipoDeOperacaoAjuste(comprovante);


			// A positive NSU marks the adjustment for unique-NSU matching, except for
			// AjusteDebitoCV, which is always NaoIdentificado.
			var tipoAgrupadorNaBaixaNoEnum = tipoOperacao != TipoDeOperacao.AjusteDebitoCV
					? (comprovante.NumeroNsu.To<int>() > decimal.Zero ? TipoAgrupadorNaBaixaEnum.NsUnico : TipoAgrupadorNaBaixaEnum.NaoIdentificado)
					: TipoAgrupadorNaBaixaEnum.NaoIdentificado;

			// No Parcelas list is built here. NumeroDeParcelas is zero and ResumoId is empty, and
			// the original transaction date is parsed as ddMMyyyy.
			var transacao = new TransacaoDeCartao
			{
				TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
				TipoDeOperacao = tipoOperacao,
				Operadora = ConciliacaoDeCartao.Operadora,
				NumeroFilial = comprovante.NumeroDaFilial.Trim(),
				Bandeira = string.Empty,
				NumeroRvRo = comprovante.NumeroRv,
				DataRvRo = comprovante.DataRv,
				BancoCredito = resumo.Banco,
				AgenciaCredito = resumo.Agencia,
				ContaCredito = resumo.ContaCorrente,
				DataVencimento = resumo.DataDoPagamento,
				DataDebitoCredito = resumo.DataDoPagamento,
				DataProcessamento = resumo.DataRv,
				DataTransacaoCv = comprovante.DataTrnasacaoOriginal.ConverteStringParaData("ddMMyyyy"),
				ValorVenda = Math.Abs(comprovante.ValorAjuste),
				ValorTaxaDeDesconto = valorDedutaxado,
				PercentualTaxaDeDesconto = percentualDeDesconto,
				NumeroDeParcelas = decimal.Zero.To<int>(),
				ValorLiquido = valorDoAjusteComDesconto,
				StatusTransacao = resumo.StatusPagamento,
				MotivoAjuste = comprovante.MotivoAjuste,
				TipoDeAjuste = comprovante.MotivoAjuste,
				ValorAjuste = Math.Abs(comprovante.ValorAjuste),
				Produto = resumo.Produto,
				TipoDeTransacao = resumo.StatusPagamento,
				ResumoId = string.Empty,
				NumeroDoPvAjustado = resumo.NumeroDoPv,
				IdentificadoNaBaixaPor = tipoAgrupadorNaBaixaNoEnum,
				NumeroDocNsu = comprovante.NumeroNsu,
				NumeroCv = comprovante.NumeroNsu,
				ValorTaxaDeAntecipacao = valorDoDotax,
			};
			return transacao;
		}

		/// <summary>
		/// Reason "01" splits on an untrimmed sign, where "-" gives Debito and "+" gives Credito;
		/// any other sign with "01" reaches the default case, which is also Debito. For "02" and
		/// "08" the sign is trimmed before it is compared, while for "04" it is compared as read.
		/// Any unlisted reason maps to Debito.
		/// </summary>
		private TipoDeOperacao ObterTipoDeOperacaoAjuste(GetNet3AjustesV10 comprovanteDeAjuste)
		{
			var motivoAjuste = comprovanteDeAjuste.MotivoAjuste;

			if (motivoAjuste.Equals("01") && comprovanteDeAjuste.SinalAjuste == SinalMenosDebito)
				return TipoDeOperacao.Debito;
			if (motivoAjuste.Equals("01") && comprovanteDeAjuste.SinalAjuste == SinalMaisCredito)
				return TipoDeOperacao.Credito;
			switch (motivoAjuste)
			{
				case "02":
				case "08":
					return comprovanteDeAjuste.SinalAjuste.Trim().Equals(SinalMenosDebito)
						? TipoDeOperacao.AjusteDebitoCV
						: TipoDeOperacao.AjusteCreditoCV;
				case "03":
				case "12":
					return TipoDeOperacao.AjusteCreditoDebito;
				case "04":
					return comprovanteDeAjuste.SinalAjuste.Equals(SinalMenosDebito)
						? TipoDeOperacao.AjusteDebitoRDA
						: TipoDeOperacao.AjusteCreditoRDA;
				case "05":
				case "07":
				case "09":
				case "10":
				case "11":
				case "13":
					return TipoDeOperacao.Debito;
				default:
					return TipoDeOperacao.Debito;
			}

		}

		private void ObterTransacoesDeVendasEPagamentos(List<GetNet1ResumoDeOperacaoV10> resumosDeOperacao, List<GetNet2ComprovanteVendaV10> comprovantes)
		{
			// Summaries with "AC" in their status are left to ObterTransacoesDeAntecipacao. A
			// receipt joins a summary when the trimmed branch, the trimmed RV and the installment
			// number (as int) all match. A summary with no such receipt adds nothing.
			foreach (var resumo in resumosDeOperacao.Where(x => !x.StatusPagamento.Contains("AC")).OrderBy(x => x.NumeroDaFilial + x.NumeroDoRv))
			{
				var comprovantesDaTransacao = comprovantes.Where(x => x.NumeroDaFilial.Trim() == resumo.NumeroDaFilial.Trim()
					&& x.NumeroRv.Trim() == resumo.NumeroDoRv.Trim()
					&& x.NumeroDaParcela.To<int>() == resumo.NumeroParcelaRv.To<int>()).OrderBy(x => x.NumeroDaParcela).ToList();

				foreach (var comprovante in comprovantesDaTransacao)
				{
					var transacaoCartao = ObterTransacao(resumo, comprovante);

					ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoCartao);
				}

			}
		}

		private TransacaoDeCartao ObterTransacao(GetNet1ResumoDeOperacaoV10 resumo, GetNet2ComprovanteVendaV10 comprovante)
		{
			// Worked example: a fee of 4 on a gross of 200 gives 2%. For a receipt of 300 with a
			// parcel of 100 and QuantidadeParcelaRv 3, the fee is 6 / 3 = 2, the net is 98 and the
			// sale is 100. With a zero parcel value, the full transaction value is used instead. A
			// zero QuantidadeParcelaRv throws on the division.
			var percentualDeDesconto = Math.Abs(decimal.Round((resumo.ValorTaxaDesconto / resumo.ValorBruto) * 100, 5));
			var numeroDaParcela = comprovante.NumeroDaParcela.To<int>();

			var numeroDeParcelas = Convert.ToInt32(comprovante.NumeroParcelas) == 0 ? decimal.One.To<int>() : Convert.ToInt32(comprovante.NumeroParcelas);
			var valorVenda = comprovante.ValorDaParcela != decimal.Zero ? comprovante.ValorDaParcela : comprovante.ValorTransacao;
			var valorTaxaDesconto = decimal.Round(comprovante.ValorTransacao * percentualDeDesconto / 100, 5) / resumo.QuantidadeParcelaRv;
			var valorLiquido = comprovante.ValorDaParcela != decimal.Zero ? comprovante.ValorDaParcela - valorTaxaDesconto : comprovante.ValorTransacao - valorTaxaDesconto;
			var tipoDeTransacao = decimal.One.ToString("00");
			var numeroDaParcelaRv = comprovante.NumeroDaParcela.To<int>().ToString("00");
			var transacao = new TransacaoDeCartao
			{
				TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
				TipoDeOperacao = ObterTipoDeOperacao(resumo, comprovante),
				TipoDeTransacao = tipoDeTransacao,
				Operadora = ConciliacaoDeCartao.Operadora,
				NumeroFilial = comprovante.NumeroDaFilial.Trim(),
				Bandeira = comprovante.Bandeira.Trim(),
				NumeroDaParacelaRv = numeroDaParcelaRv,
				NumeroRvRo = resumo.NumeroDoRv,
				DataRvRo = resumo.DataRv,
				BancoCredito = resumo.Banco,
				AgenciaCredito = resumo.Agencia,
				ContaCredito = resumo.ContaCorrente,
				DataDebitoCredito = resumo.DataDoPagamento,
				DataTransacaoCv = comprovante.DataTransacao,
				HoraDaTransacaoCv = comprovante.HoraTransacao,
				NumeroCv = comprovante.NumeroNsu,
				NumeroDocNsu = comprovante.NumeroNsu,
				NumeroDoTerminalCv = comprovante.NumeroTerminal,
				DataProcessamento = resumo.DataRv,
				ValorVenda = valorVenda,
				ValorTaxaDeDesconto = valorTaxaDesconto,
				NumeroDoBilhete1 = string.Empty,
				ValorLiquido = valorLiquido,
				PercentualTaxaDeDesconto = percentualDeDesconto,
				NumeroDeParcelas = numeroDeParcelas,
				DataVencimento = comprovante.DataDoPagamento,
				StatusTransacao = resumo.StatusPagamento,
				ResumoId = resumo.NumeroDoRv,
				NumeroAutorizacao = comprovante.NumeroAutorizacao,
				NumeroDoCartao = comprovante.NumeroCartao,
				TransacaoId = comprovante.NumeroNsu,
				ValorLiquidoParcela1 = numeroDaParcela == decimal.One ? valorLiquido : decimal.Zero,
				ValorLiquidoDemaisParcelas = numeroDaParcela != decimal.One ? valorLiquido : decimal.Zero,
				Produto = resumo.Produto,
				NumeroPedido = string.Empty,
				Tid = string.Empty,
				TipoDeCaptura = resumo.FormaDeCaptura,
				IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.GrupoOperacional,
			};

			// Because both net fields were set from the same parcel number, the helper picks the
			// non-zero one for the single parcel.
			FormatarParcelasDaTransacao(transacao);
			return transacao;
		}

		/// <summary>
		/// Always produces exactly one parcel, replacing any existing list. Parcel 1 takes
		/// ValorLiquidoParcela1, and every other number, including 0, takes
		/// ValorLiquidoDemaisParcelas. A parcel number of 0 is written as "01".
		/// </summary>
		private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
		{
			var numeroDaParcela = transacao.NumeroDaParacelaRv.To<int>();

			decimal valorLiquido;
			switch (numeroDaParcela)
			{
				case 1:
					valorLiquido = transacao.ValorLiquidoParcela1;
					break;
				default:
					valorLiquido = transacao.ValorLiquidoDemaisParcelas;
					break;
			}

			var parcelas = new List<TransacaoDeCartaoParcela>
			{
				new TransacaoDeCartaoParcela
				{
					NumeroParcela = numeroDaParcela == 0
						? decimal.One.ToString("00")
						: numeroDaParcela.ToString("00"),
					NumeroCartao = transacao.NumeroDoCartao,
					DataVencimento = transacao.DataVencimento,
					NumeroAutorizacao = transacao.NumeroAutorizacao,
					StatusCredito = transacao.StatusTransacao,
					ValorParcela = valorLiquido
				}
			};

			transacao.Parcelas = parcelas;
		}

		/// <summary>
		/// On the credit path, a receipt status other than "C" becomes AjusteCreditoDebito first.
		/// Next, a brand other than CVC with a listed product becomes Visa, and a CVC brand with
		/// more than one installment becomes credit in installments; everything else is a
		/// single-payment credit sale. The debit path checks the status, then AC, then picks
		/// Ligadas or AluguelMaquininha. The brand is compared untrimmed.
		/// </summary>
		private TipoDeOperacao ObterTipoDeOperacao(GetNet1ResumoDeOperacaoV10 resumo, GetNet2ComprovanteVendaV10 comprovante)
		{
			var tipoDeConciliacao = ObterTipoDeConciliacao(resumo);

			if (tipoDeConciliacao == TipoDeConciliacao.Credito)
			{
				if (!comprovante.StatusTransacao.Equals("C")) return TipoDeOperacao.AjusteCreditoDebito;
				if (!comprovante.Bandeira.Equals(BandeiraVisaCredito) && _listaProdutoDebito.Contains(resumo.Produto)) return TipoDeOperacao.Visa;
				if (comprovante.Bandeira.Equals(BandeiraVisaCredito) && comprovante.NumeroParcelas > decimal.One) return TipoDeOperacao.VendaCreditoParcelado;
				return TipoDeOperacao.VendaCreditoAVista;
			}
			if (!comprovante.StatusTransacao.Equals("C")) return TipoDeOperacao.AjusteCreditoDebito;
			if (resumo.StatusPagamento.Contains("AC")) return TipoDeOperacao.Antecipacao;
			return !comprovante.Bandeira.Equals(BandeiraVisaCredito) && _listaProdutoDebito.Contains(resumo.Produto) ? TipoDeOperacao.Ligadas : TipoDeOperacao.AluguelMaquininha;
		}

		private static TipoDeConciliacao ObterTipoDeConciliacao(GetNet1ResumoDeOperacaoV10 resumoOperacao)
		{
			string[] topicosCreditoCartao = { "PF", "RA" };
			// The trimmed summary status must be exactly "PF" or "RA" (case-sensitive) for
			// Credito; anything else, including blank, is Debito.
			return topicosCreditoCartao.Contains(resumoOperacao.StatusPagamento.Trim()) ? TipoDeConciliacao.Credito : TipoDeConciliacao.Debito;
		}

		private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
		{
			ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
			ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
			ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
			ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
			var header = (GetNet0HeaderArquivoV10)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(GetNet0HeaderArquivoV10));
			// Without a header record, DataEHoraDoArquivo keeps whatever value it already held.
			if (header != null) ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataDoArquivo;
			ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Nenhum;
		}
	}
}
