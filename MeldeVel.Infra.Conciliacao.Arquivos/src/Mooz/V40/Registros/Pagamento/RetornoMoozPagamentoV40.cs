/*
 * Turns a payment return file into a card reconciliation. A FileHelpers MultiRecordEngine calls
 * CustomRecordSelector for each line, and the selector picks the record class from the line's
 * two-digit prefix followed by '|'. Any other line makes it throw. The conversion then clears the
 * shared ConciliacaoDeCartao transaction list and fills its header fields from the layout and the
 * first header record. It then builds one TransacaoDeCartao for each type-10 detail whose
 * NrResumoVenda matches a type-05 summary.
 */
using System;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento
{
	public class RetornoMoozPagamentoV40 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
		/// <summary>
		/// Set from the first header record in ObtemHeaderDaConciliacao; null when the file has no
		/// header line.
		/// </summary>
		private MoozHeaderArquivoV40 _headerDoArquivo;
		private const string VersaoV400 = "400";

		public RetornoMoozPagamentoV40()
        {
			// The layout supplies the code, description, operator and reconciliation type that are
			// copied into the result, and the names used in the selector's error message.
			LayoutDeConciliacaoDeCartao = new LayoutMoozPagamentoV40();
		}

        /// <summary>
        /// Every class the selector can return has to be listed here, because the engine parses
        /// each line with the type the selector picks.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
			return new MultiRecordEngine(
				new RecordTypeSelector(CustomRecordSelector),
				typeof (MoozHeaderArquivoV40),
				typeof (MoozTrailerArquivoV40),
				typeof (MoozPagamentoV40),
				typeof (MoozResumoPagamentoV40),
				typeof (MoozDetalhe10TransacaoV40),
				typeof (MoozDetalhe30EfeitoContratoV40)
			);
		}

        /// <summary>
        /// Checks the header first, then the detail types, then the trailer. The prefixes "02|",
        /// "04|", "05|", "10|", "30|" and "98|" are all distinct, so at most one check matches. A
        /// line such as "99|..." matches none of them, and the exception, which names the layout
        /// code and description, stops the read.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
		{
			if (ValidaHeaders(recordString, out var typeHeaders)) return typeHeaders;
			if (ValidaDetalhes(recordString, out var typeDetalhes)) return typeDetalhes;
			if (ValidaTrailler(recordString, out var typeTrailler)) return typeTrailler;

            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
		}

		private bool ValidaHeaders(string recordString, out Type type)
		{
			if (SeForHeaderDoArquivo(recordString))
			{
				type = typeof (MoozHeaderArquivoV40);
				return true;
			}

			type = null;
			return false;
		}

		private static bool ValidaDetalhes(string recordString, out Type type1)
		{
			if (SeForResumoPagamento(recordString))
			{
				type1 = typeof (MoozResumoPagamentoV40);
				return true;
			}

			if (SeForPagamento(recordString))
			{
				type1 = typeof (MoozPagamentoV40);
				return true;
			}

			if (SeForDetalhe10Transacao(recordString))
			{
				type1 = typeof (MoozDetalhe10TransacaoV40);
				return true;
			}

			if (SeForDetalhe30EfeitoContrato(recordString))
			{
				type1 = typeof (MoozDetalhe30EfeitoContratoV40);
				return true;
			}

			type1 = null;
			return false;
		}

		private bool ValidaTrailler(string recordString, out Type typef)
		{
			if (SeForTrailler(recordString))
			{
				typef = typeof (MoozTrailerArquivoV40);
				return true;
			}

			typef = null;
			return false;
		}

		/// <summary>
		/// Each prefix includes the '|' separator, so a line starting "020|" is not taken as a
		/// header.
		/// </summary>
		private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith("02|");
		private static bool SeForPagamento(string recordString) => recordString.StartsWith("04|");
		private static bool SeForResumoPagamento(string recordString) => recordString.StartsWith("05|");
		private static bool SeForDetalhe10Transacao(string recordString) => recordString.StartsWith("10|");
		private static bool SeForDetalhe30EfeitoContrato(string recordString) => recordString.StartsWith("30|");
		private static bool SeForTrailler(string recordString) => recordString.StartsWith("98|");

        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
			// ConciliacaoDeCartao is not recreated here. Without this clear, a second file read by
			// the same instance would add its transactions to those of the earlier file.
			ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // The header step has to run first, because it sets ConciliacaoDeCartao.Operadora,
            // which every transaction copies.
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

			// Only the first header record is used. With no header, DataEHoraDoArquivo and
			// TipoDeProcessamentoEnum keep whatever values ConciliacaoDeCartao already held.
			_headerDoArquivo = (MoozHeaderArquivoV40) listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof (MoozHeaderArquivoV40));
			if (_headerDoArquivo != null)
			{
				// The header's DataProcessamento holds date and time together, and is parsed with
				// the fourteen-character pattern yyyyMMddHHmmss.
				ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.DataProcessamento.ConverteStringParaData("yyyyMMddHHmmss");
				// Set to production whenever a header exists; no header field decides it.
				ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Producao;
			}
		}

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
		    PreencherDetalhe11Transacao(listaDeRegistrosDoArquivoDeRetorno);
        }

        private void PreencherDetalhe11Transacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
			// Details are matched to each summary by exact NrResumoVenda string equality. A detail
			// with no matching summary produces no transaction, and a detail whose number appears
			// on two summaries is added once for each of them. Output follows the file order of
			// the summaries, then the file order of the details.
			var list = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof (MoozResumoPagamentoV40)).Cast<MoozResumoPagamentoV40>();

			foreach (var registroResumoDePagamento in list)
			{
				var detalhes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof (MoozDetalhe10TransacaoV40)).Cast<MoozDetalhe10TransacaoV40>().ToList();
				var detalhesDoResumo = detalhes.Where(x => x.NrResumoVenda == registroResumoDePagamento.NrResumoVenda).ToList();

                foreach (var transacao in detalhesDoResumo)
                {
                    var detalhe11Transacao = ObterDetalhe11Transacao(transacao, registroResumoDePagamento);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalhe11Transacao);
                }
            }
		}

		/// <summary>
		/// Combines the detail's fields (amounts, card, NSU, terminal, installments and sale date)
		/// with its summary's fields (brand, transaction type, processing date and payment date).
		/// Each matched pair produces one transaction of type Pagamento, which is identified on
		/// settlement by its summary.
		/// </summary>
		private TransacaoDeCartao ObterDetalhe11Transacao(MoozDetalhe10TransacaoV40 transacao, MoozResumoPagamentoV40 registroResumoDePagamento)
		{
			var tipoDeOperacao = ObterTipoDeOperacao(registroResumoDePagamento);

			// A NumeroRvRo longer than ten characters keeps the ten characters that follow the
			// first one: "012345678901" becomes "1234567890". Shorter values are kept as they are.
			// DataVencimento and DataRvRo both take the sale date, and Produto takes the summary's
			// Bandeira. ValorVenda is the ToDecimal(2) result as it is, while the discount value,
			// discount rate and net value are each divided by 10000 after ToDecimal(2).
			var detalhe11Transacao = new TransacaoDeCartao()
			{
				TipoDeConciliacao = TipoDeConciliacao.Pagamento,

				Operadora = ConciliacaoDeCartao.Operadora,

				Bandeira = registroResumoDePagamento.Bandeira,

				NumeroRvRo = transacao.NrResumoVenda.Length > 10 ? transacao.NrResumoVenda.Substring(1, 10) : transacao.NrResumoVenda,
				
				DataTransacaoCv = transacao.DataTransacao.ConverteStringParaData(),
				
				DataVencimento = transacao.DataTransacao.ConverteStringParaData(),
				
				DataProcessamento = registroResumoDePagamento.DataProcessamento.ConverteStringParaData(),
				
				DataDebitoCredito = registroResumoDePagamento.DataPagamento.ConverteStringParaData(),
				
				DataRvRo = transacao.DataTransacao.ConverteStringParaData(),
				
				ResumoId = transacao.NrResumoVenda,
				
				TransacaoId = transacao.NrTransacao,
				
				NumeroCv = transacao.Nsu,
				
				ValorVenda = transacao.ValorParcela.ToDecimal(2),
				
				ValorTaxaDeDesconto = transacao.ValorTaxaDesconto.ToDecimal(2) / 10000,
				
				PercentualTaxaDeDesconto = transacao.TaxaDesconto.ToDecimal(2) / 10000,
				
				ValorLiquido =  transacao.ValorLiquido.ToDecimal(2) / 10000,
				
				NumeroAutorizacao = transacao.CodigoAutorizacao,
				
				NumeroDoCartao = transacao.NrCartao,
				
				Produto = registroResumoDePagamento.Bandeira,
				
				TipoDeTransacao = registroResumoDePagamento.TipoTransacao,
				
				NumeroDaParacelaRv = transacao.NrParcela,
				
				HoraDaTransacaoCv = transacao.HoraTransacao,
				
				NumeroDoTerminalCv = transacao.NrTerminal,
				
				NumeroDeParcelas = transacao.TotalParcela.To<int>(),
				
				NumeroFilial = transacao.CodigoEstabelecimento,

				IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Resumo,

				TipoDeOperacao = tipoDeOperacao
			};

			return detalhe11Transacao;
		}

		/// <summary>
		/// Chooses the operation from the summary's lot type, with the transaction code deciding
		/// within lot types "01" and "02". Lot "01" with code "01" gives Estorno, and with any
		/// other code gives Venda. Lot "02" with code "01" gives VendaConcelada, and otherwise
		/// gives Cancelamento. Lot "03" gives Paiementos and lot "04" gives Ajuste. Any other lot
		/// type, null included, gives Nenhum.
		/// </summary>
		private static TipoDeOperacao ObterTipoDeOperacao(MoozResumoPagamentoV40 registroResumoDePagamento)
		{
			var codigoTipoTransacao = registroResumoDePagamento.CodigoTipoTransacao;

			var tipoDeOperacao = registroResumoDePagamento.CodigoTipoLote switch
			{
				"01" => codigoTipoTransacao == "01" ? TipoDeOperacao.Estorno : TipoDeOperacao.Venda,
				"02" => codigoTipoTransacao == "01" ? TipoDeOperacao.VendaConcelada : TipoDeOperacao.Cancelamento,
				"04" => TipoDeOperacao.Ajuste,
				"03" => TipoDeOperacao.Paiementos,
				_ => TipoDeOperacao.Nenhum
			};

			return tipoDeOperacao;
        }
    }
}
