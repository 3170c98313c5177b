/*
 * Reads a V4.0 card sales statement, a pipe-delimited text file, and turns it into card
 * transactions for reconciliation. A FileHelpers MultiRecordEngine asks CustomRecordSelector for
 * the class of each line, chosen from its leading two-digit type code.
 * ConvertaListaDeRegistrosEmTransacaoCartao receives the parsed records and clears the shared
 * ConciliacaoDeCartao transaction list. It then fills the header fields from the layout and the
 * file header, and adds one TransacaoDeCartao per type-11 detail whose NrResumoVenda matches a
 * type-06 summary. Type-20 and trailer records are parsed but not read while building
 * transactions.
 */
using System;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Venda;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Venda
{
	public class RetornoMoozVendaV40 : BaseLeitorDeArquivosConciliacaoDeCartao
	{
		/// <summary>
		/// Set from the first 02 record on each conversion; stays null when the file has none.
		/// </summary>
		private MoozHeaderArquivoV40 _headerDoArquivo;

		private const string VersaoV400 = "400";

		public RetornoMoozVendaV40()
		{
			// The layout supplies the layout code, operator code and reconciliation type copied
			// onto the result, and the text of the incompatible-file error.
			LayoutDeConciliacaoDeCartao = new LayoutMoozVendaV40();
		}

		protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
			CustomRecordSelector,
			typeof(MoozHeaderArquivoV40),
			typeof(MoozTrailerArquivoV40),
			typeof(MoozResumoVendaV40),
			typeof(MoozDetalhe11TransacaoV40),
			typeof(MoozDetalhe20ParceladoFuturoV40)
		);

		/// <summary>
		/// Checks header, then detail, then trailer prefixes; the prefixes differ, so at most one
		/// matches. A line matching none, such as a type 10, 15, 16 or 30 payment record, aborts
		/// the read with an exception.
		/// </summary>
		private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
		{
			if (ValidaHeaders(recordString, out var type))
				return type;

			if (ValidaDetalhes(recordString, out var type1))
				return type1;

			if (ValidaTrailler(recordString, out var type2))
				return type2;

			// With this layout the message reads: Arquivo incompatível com o Layout [V4.0.0V -
			// EXTRATO DE VENDAS]!
			throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
		}

		private bool ValidaHeaders(string recordString, out Type type)
		{
			if (SeForHeaderDoArquivo(recordString))
			{
				type = typeof(MoozHeaderArquivoV40);
				return true;
			}
			type = null;
			return false;
		}

		private static bool ValidaDetalhes(string recordString, out Type type1)
		{
			if (SeForResumoVenda(recordString))
			{
				type1 = typeof(MoozResumoVendaV40);
				return true;
			}
			
			if (SeForDetalhe11Transacao(recordString))
			{
				type1 = typeof(MoozDetalhe11TransacaoV40);
				return true;
			}

			if (SeForDetalhe20ParceladoFuturo(recordString))
			{
				type1 = typeof(MoozDetalhe20ParceladoFuturoV40);
				return true;
			}
			type1 = null;
			return false;
		}

		private bool ValidaTrailler(string recordString, out Type typef)
		{
			if (SeForTrailler(recordString))
			{
				typef = typeof(MoozTrailerArquivoV40);
				return true;
			}

			typef = null;
			return false;
		}

		/// <summary>
		/// Each test includes the pipe, so a line beginning '020|' or '02 ' is not taken as a
		/// header; only the exact code followed by '|' matches.
		/// </summary>
		private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith("02|");
		private static bool SeForResumoVenda(string recordString) => recordString.StartsWith("06|");
		private static bool SeForDetalhe11Transacao(string recordString) => recordString.StartsWith("11|");
		private static bool SeForDetalhe20ParceladoFuturo(string recordString) => recordString.StartsWith("20|");
		private static bool SeForTrailler(string recordString) => recordString.StartsWith("98|");

		protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			// Clearing first keeps transactions from a previous conversion on this instance out of
			// the new result.
			ConciliacaoDeCartao.TransacaoDeCartao.Clear();

			ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
			ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

			return ConciliacaoDeCartao;
		}

		private void ObtemHeaderDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
			ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
			ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
			ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
			// Only the first 02 record counts; without one, DataEHoraDoArquivo and
			// TipoDeProcessamentoEnum keep whatever values they already had.
			_headerDoArquivo = (MoozHeaderArquivoV40)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(MoozHeaderArquivoV40));
			if (_headerDoArquivo != null)
			{
				// DataProcessamento is parsed as fourteen digits in yyyyMMddHHmmss order.
				ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.DataProcessamento.ConverteStringParaData("yyyyMMddHHmmss");
				ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Situacao;
			}
		}

		private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			PreencherDetalhe11Transacao(listaDeRegistrosDoArquivoDeRetorno);
		}

		private void PreencherDetalhe11Transacao(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			// The type-11 list is rebuilt for every summary. Details pair with summaries by
			// NrResumoVenda alone: a detail whose number matches two summaries is added twice, and
			// a detail matching none is left out.
			var registrosDeResumoDeVendas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(MoozResumoVendaV40)).Cast<MoozResumoVendaV40>();
			foreach (var registroResumoDeVenda in registrosDeResumoDeVendas)
			{
				var registrosDeTransacoes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(MoozDetalhe11TransacaoV40)).Cast<MoozDetalhe11TransacaoV40>().ToList();
				var transacoes = registrosDeTransacoes.Where(x => x.NrResumoVenda == registroResumoDeVenda.NrResumoVenda).ToList();
				foreach (var transacao in transacoes)
				{
					var transacaoDeCartao = ObterDetalhe11Transacao(transacao, registroResumoDeVenda);
					ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
				}
			}
		}

		private TransacaoDeCartao ObterDetalhe11Transacao(MoozDetalhe11TransacaoV40 transacao, MoozResumoVendaV40 registroResumoDeVenda)
		{
			var tipoDeOperacao = ObterTipoDeOperacao(registroResumoDeVenda);
			// Amounts use different scales. ValorVenda is ValorParcela over 100, so '00000012345'
			// gives 123.45, while ValorTaxaDesconto, TaxaDesconto and ValorLiquido are divided by
			// 1,000,000, so the same digits give 0.012345. Bandeira fills both Bandeira and
			// Produto, and the transaction date fills both DataRvRo and DataVencimento.
			var transacaoDeCartao = new TransacaoDeCartao
			{
				TipoDeConciliacao = TipoDeConciliacao.Venda,
				Operadora = ConciliacaoDeCartao.Operadora,
				Bandeira = registroResumoDeVenda.Bandeira,
				NumeroRvRo = transacao.NrResumoVenda,
				DataRvRo = transacao.DataTransacao.ConverteStringParaData(),
				DataVencimento = transacao.DataTransacao.ConverteStringParaData(),
				DataProcessamento = registroResumoDeVenda.DataProcessamento.ConverteStringParaData(),
				ResumoId = transacao.NrResumoVenda.ToString(),
				TransacaoId = transacao.NrTransacao,
				NumeroCv = transacao.Nsu,
				ValorVenda = transacao.ValorParcela.ToDecimal() / 100,
				ValorTaxaDeDesconto = transacao.ValorTaxaDesconto.ToDecimal() / 1000000,
				PercentualTaxaDeDesconto = transacao.TaxaDesconto.ToDecimal() / 1000000,
				ValorLiquido = transacao.ValorLiquido.ToDecimal() / 1000000,
				NumeroAutorizacao = transacao.CodigoAutorizacao,
				NumeroDoCartao = transacao.NrCartao,
				Produto = registroResumoDeVenda.Bandeira,
				TipoDeCaptura = transacao.TipoEquipamento,
				TipoDeTransacao = registroResumoDeVenda.TipoTransacao,
				NumeroDaParacelaRv = transacao.NrParcela,
				HoraDaTransacaoCv = transacao.HoraTransacao,
				NumeroDoTerminalCv = transacao.NrTerminal,
				NumeroDeParcelas = transacao.TotalParcela.To<int>(),
				NumeroFilial = transacao.CodigoEstabelecimento,
				IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroDoResumoVenda,
				TipoDeOperacao = tipoDeOperacao
			};
			return transacaoDeCartao;
		}

		/// <summary>
		/// Reads CodigoTipoLote and CodigoTipoTransacao, not TipoLote and TipoTransacao. Example:
		/// lot '01' with transaction '03' gives VendaParcelada, lot '02' with '01' gives
		/// DebitoReajustePix, and lot '02' with any other code gives DebitoReajuste.
		/// </summary>
		private static TipoDeOperacao ObterTipoDeOperacao(MoozResumoVendaV40 registroResumoDeVenda)
		{
			var codigoTipoTransacao = registroResumoDeVenda.CodigoTipoTransacao;
			TipoDeOperacao tipoDeOperacao;
			switch (registroResumoDeVenda.CodigoTipoLote)
			{
				case TipoTransacaoMoozV40.TIPO_LOTE_VENDA:
					// Within a sale lot, debit '01' maps to VendaPix, installment '03' to
					// VendaParcelada, and '02' or any other code to Venda.
					tipoDeOperacao = codigoTipoTransacao == TipoTransacaoMoozV40.TIPO_TRANSACAO_DEBITO
														? TipoDeOperacao.VendaPix
														: codigoTipoTransacao == TipoTransacaoMoozV40.TIPO_TRANSACAO_PARCELADA
															? TipoDeOperacao.VendaParcelada
															: TipoDeOperacao.Venda;
					break;
				case TipoTransacaoMoozV40.TIPO_LOTE_AJUSTE:
					tipoDeOperacao = codigoTipoTransacao == TipoTransacaoMoozV40.TIPO_TRANSACAO_DEBITO
														? TipoDeOperacao.DebitoReajustePix
														: TipoDeOperacao.DebitoReajuste;
					break;
				case TipoTransacaoMoozV40.TIPO_LOTE_CHARGEBACK:
					tipoDeOperacao = TipoDeOperacao.Chargeback;
					break;
				case TipoTransacaoMoozV40.TIPO_LOTE_CANCELAMENTO:
					tipoDeOperacao = TipoDeOperacao.ResumoVendaCancelado;
					break;
				// Lots 05, 06 and 07, and any unknown or null code, fall back to Venda.
				default:
					tipoDeOperacao = TipoDeOperacao.Venda;
					break;
			}
			return tipoDeOperacao;
		}
	}
}
