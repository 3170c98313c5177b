/*
 * Reads a Zoop return file with FileHelpers and turns its records into card transactions on the
 * inherited ConciliacaoDeCartao. Each line's record type is chosen by its first character: header,
 * establishment, transaction, receivable, adjustment or trailer. After parsing, the header fills
 * file-level data. Each detail record then gets a running sequence number in file order, and that
 * number is how receivables and adjustments are tied to the transaction and establishment above
 * them. One TransacaoDeCartao is added per transaction/receivable pair and one per adjustment.
 */
using System;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;


namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop
{
    public class RetornoZoopV1 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        private const int Zero = 0;
        private const string SinalAcrescimoConta = "+";

        /// <summary>
        /// The layout set here is used by the header step and by the error message raised for an
        /// unrecognised line.
        /// </summary>
        public RetornoZoopV1()
        {
            LayoutDeConciliacaoDeCartao = new LayoutZoopV1();
        }

        /// <summary>
        /// Every record type that CustomRecordSelector can return must be listed here, or the
        /// engine cannot build that type.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
	        return new MultiRecordEngine(
                CustomRecordSelector,
                typeof(ZoopAjustesFinanceirosV1),
		        typeof(ZoopDetalheEstabelecimentoV1),
		        typeof(ZoopDetalheRecebivelV1),
		        typeof(ZoopDetalhesTransacaoV1),
		        typeof(ZoopHeaderArquivoV1),
		        typeof(ZoopRodapeV1));
        }

        /// <summary>
        /// Tests in this order: header, details, trailer, blank line. Each test looks at a
        /// different first character, so at most one of the prefix tests matches. A blank or
        /// whitespace-only line is parsed as a trailer record instead of failing. Any other line,
        /// such as one starting with "5", stops the whole read with an exception naming the layout
        /// code and description.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;

            if (ValidaHeaders(recordString, out type)) return type;

            Type tipo;

            if (ValidaDetalhes(recordString, out tipo)) return tipo;

            Type typeb;

            if (ValidaTrailer(recordString, out typeb)) return typeb;

            Type type3;

            if (ValidaQuebraDeLinha(recordString, out type3)) return type3;

            throw new Exception($"Arquivo incompatível com o Layout [{this.LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {this.LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
        }

		private bool ValidaQuebraDeLinha(string recordString, out Type type3)
		{
			if (SeForQuebraDeLinhas(recordString))
			{
				type3 = typeof(ZoopRodapeV1);

				return true;
			}

			type3 = null;

			return false;
		}

		private bool SeForQuebraDeLinhas(string recordString)
		{
			// A whitespace-only line trims to empty, so it counts here as well as a truly empty
			// one.
			return recordString.Trim() == string.Empty;
		}

		private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
	            type = typeof(ZoopHeaderArquivoV1);

                return true;
            }

			type = null;

			return false;
        }

        /// <summary>
        /// The first character maps to a type as follows: "1" establishment, "3" receivable, "2"
        /// transaction, "4" adjustment.
        /// </summary>
        private bool ValidaDetalhes(string recordString, out Type type1)
        {
	        if (SeForDetalheEstabelecimento(recordString))
	        {
				type1 = typeof(ZoopDetalheEstabelecimentoV1);

		        return true;
	        }

	        if (SeForDetalheRecebivel(recordString))
	        {
				type1 = typeof(ZoopDetalheRecebivelV1);

				return true;
			}

			if (SeForDetalhesTransacao(recordString))
	        {
				type1 = typeof(ZoopDetalhesTransacaoV1);

				return true;
			}

			if (SeForAjuste(recordString))
			{
				type1 = typeof(ZoopAjustesFinanceirosV1);

				return true;
			}

			type1 = null;

	        return false;
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeForRodape(recordString))
            {
	            typef = typeof(ZoopRodapeV1);

                return true;
            }

			typef = null;

            return false;
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            var seForHeaderArquivo = recordString.StartsWith("0");

            return seForHeaderArquivo;
        }

        private bool SeForDetalheEstabelecimento(string recordString)
        {
			var seForDetalheEstabelecimento = recordString.StartsWith("1");

			return seForDetalheEstabelecimento;
		}

		private bool SeForDetalhesTransacao(string recordString)
		{
			var seForDetalheEstabelecimento = recordString.StartsWith("2");

			return seForDetalheEstabelecimento;
		}

		private bool SeForDetalheRecebivel(string recordString)
		{
			var seForDetalheRecebiveis = recordString.StartsWith("3");

			return seForDetalheRecebiveis;
		}

		private static bool SeForAjuste(string recordString)
		{
			var seForDetalheEstabelecimento = recordString.StartsWith("4");

			return seForDetalheEstabelecimento;
		}

		private static bool SeForRodape(string recordString)
        {
	        var seForDetalheEstabelecimento = recordString.StartsWith("9");

	        return seForDetalheEstabelecimento;
        }

        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
	        // Clearing first keeps transactions from an earlier call on the same instance out of
	        // this file's result.
	        this.ConciliacaoDeCartao.TransacaoDeCartao.Clear();

			// The header step must come first, because every transaction copies
			// ConciliacaoDeCartao.Operadora, which is set there.
			ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

			ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return this.ConciliacaoDeCartao;
        }

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
	        PreencherSequenciaSeNecessario(listaDeRegistrosDoArquivoDeRetorno);

	        PreencherTransacoesDeRecebivel(listaDeRegistrosDoArquivoDeRetorno);
        }

		/// <summary>
		/// Numbers the four detail record types 1, 2, 3… in file order and writes the number into
		/// each record object. Header and trailer records are skipped. Because numbering starts at
		/// 1, the value 0 is free to mean "no next record" in the grouping below.
		/// </summary>
		private void PreencherSequenciaSeNecessario(object[] listaDeRegistrosDoArquivoDeRetorno)
		{
			var sequencia = 1;
			foreach (var registro in listaDeRegistrosDoArquivoDeRetorno)
			{
				switch (registro)
				{
					case ZoopDetalheEstabelecimentoV1 detalheDoEstabelecimento:
						detalheDoEstabelecimento.Sequencia = sequencia;
						sequencia++;
						break;
					case ZoopDetalhesTransacaoV1 detalheTransacao:
						detalheTransacao.Sequencia = sequencia;
						sequencia++;
						break;
					case ZoopDetalheRecebivelV1 detalheRecebivel:
						detalheRecebivel.Sequencia = sequencia;
						sequencia++;
						break;
					case ZoopAjustesFinanceirosV1 detalheAjuste:
						detalheAjuste.Sequencia = sequencia;
						sequencia++;
						break;
				}
			}
		}

		/// <summary>
		/// Groups records by position: a record belongs to the nearest establishment or transaction
		/// above it. Example sequences: establishment 1, transaction 2, receivables 3 and 4,
		/// transaction 5, receivable 6, adjustment 7, establishment 8, transaction 9, receivable
		/// 10. Establishment 1 bounds at 8 and gets transactions 2 and 5 plus adjustment 7.
		/// Transaction 2 bounds at 5 and gets receivables 3 and 4. Transaction 5 falls back to
		/// bound 8 and gets receivable 6. Establishment 8 has no successor (0), so it takes
		/// everything after it.
		/// </summary>
		private void PreencherTransacoesDeRecebivel(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
			// The header supplies the file date used as DataRvRo and DataProcessamento for every
			// receivable transaction.
			var headerArquivo = (ZoopHeaderArquivoV1)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(ZoopHeaderArquivoV1));

            var detalhesEstabelecimento = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(ZoopDetalheEstabelecimentoV1)).Cast<ZoopDetalheEstabelecimentoV1>().ToList();

			var comprovantesDePagamento = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(ZoopDetalhesTransacaoV1)).Cast<ZoopDetalhesTransacaoV1>().ToList();

			var recebiveis = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(ZoopDetalheRecebivelV1)).Cast<ZoopDetalheRecebivelV1>().ToList();

	        var ajustes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(ZoopAjustesFinanceirosV1)).Cast<ZoopAjustesFinanceirosV1>().ToList();

	        foreach (var estabelecimento in detalhesEstabelecimento)
            {
		        // FirstOrDefault returns the next establishment only because the lists keep file
		        // order, so sequence numbers ascend.
		        var sequenciaProximoEstabelecimento = detalhesEstabelecimento.FirstOrDefault(l => l.Sequencia > estabelecimento.Sequencia)?.Sequencia ?? 0;

	            var comprovantes = comprovantesDePagamento.Where(x => x.Sequencia > estabelecimento.Sequencia && (x.Sequencia < sequenciaProximoEstabelecimento || sequenciaProximoEstabelecimento == 0)).ToList();

				foreach (var comprovante in comprovantes)
	            {	
		            // The last transaction of an establishment is bounded by the next
		            // establishment, so it cannot take receivables that belong to the following
		            // establishment.
		            var sequenciaProximoComprovante = comprovantes.FirstOrDefault(l => l.Sequencia > comprovante.Sequencia)?.Sequencia ?? sequenciaProximoEstabelecimento;

				    var recebiveisDoComprovante = recebiveis.Where(x => x.Sequencia > comprovante.Sequencia && (x.Sequencia < sequenciaProximoComprovante || sequenciaProximoComprovante == 0)).ToList();

				    // Each receivable yields its own transaction, so a transaction with no
				    // receivables below it adds nothing.
				    foreach (var recebivel in recebiveisDoComprovante)
				    {
					    PreencherTransacao(comprovante, recebivel, headerArquivo);
				    }
				}

				var ajustesDoEstabelecimento = ajustes.Where(x => x.Sequencia > estabelecimento.Sequencia && (x.Sequencia < sequenciaProximoEstabelecimento || sequenciaProximoEstabelecimento == 0));

				foreach (var ajuste in ajustesDoEstabelecimento)
				{
					PreencherTransacoesAjuste(ajuste, estabelecimento);
				}
			}
        }

        /// <summary>
        /// An adjustment becomes one Financeira transaction with a fixed single installment. It
        /// takes its dates from DataLancamento and its branch from the enclosing establishment.
        /// </summary>
        private void PreencherTransacoesAjuste(ZoopAjustesFinanceirosV1 ajuste, ZoopDetalheEstabelecimentoV1 estabelecimento)
        {
	        // Motive 3 is always a debit. Motive 1 is a debit only when the transfer direction is
	        // "+". For example, motive 1 with "-" gives CreditoDeValorPrincipal, and so does every
	        // other motive.
	        var listaTipoAjustesDebitoEfetuados = new List<int>() {3};

	        if (ajuste.MotivoAjuste == 1 && ajuste.SentidoTransferencia == SinalAcrescimoConta)
		        listaTipoAjustesDebitoEfetuados.Add(1);

	        var tipoDeOperacao = listaTipoAjustesDebitoEfetuados.Contains(ajuste.MotivoAjuste) ? TipoDeOperacao.DebitoDeValorPrincipal : TipoDeOperacao.CreditoDeValorPrincipal;

	        var transacoes = new TransacaoDeCartao()
            {
	            TipoDeConciliacao = TipoDeConciliacao.Financeira,

		        TipoDeOperacao = tipoDeOperacao,

				Operadora = ConciliacaoDeCartao.Operadora,

				NumeroFilial = estabelecimento.IdentificacaoEstabelecimento,

		        NumeroRvRo = ajuste.Nsu,

		        DataRvRo = ajuste.DataLancamento.ConverteStringParaData("yyyyMMdd"),

				DataTransacaoCv = ajuste.DataLancamento.ConverteStringParaData("yyyyMMdd"),

		        NumeroCv = ajuste.Nsu,

		        NumeroDocNsu = ajuste.Nsu,

		        DataProcessamento = ajuste.DataLancamento.ConverteStringParaData("yyyyMMdd"),

				DataDebitoCredito = ajuste.DataLancamento.ConverteStringParaData("yyyyMMdd"),

				ValorTaxaDeDesconto = ajuste.ValorTaxas.RemovaSimbolos().ToDecimal(4),

				ValorLiquido = ajuste.ValorLiquidoParcela.RemovaSimbolos().ToDecimal(4),

				DataVencimento = ajuste.DataLancamento.ConverteStringParaData("yyyyMMdd"),

		        TipoDeTransacao = ajuste.MotivoAjuste.ToString(),

		        NumeroDaParacelaRv = decimal.One.ToString(CultureInfo.InvariantCulture),

				NumeroDeParcelas = decimal.One.To<int>(),

				ResumoId = ajuste.Nsu,

				MotivoAjuste = ajuste.MotivoAjuste.ToString(),

				ValorAjuste = ajuste.ValorLiquidoParcela.RemovaSimbolos().ToDecimal(4),

				NumeroDoPvAjustado = estabelecimento.IdentificacaoEstabelecimento,

		        IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.PaginacaoJaAjustadaPorNumeroDePedido,

		        BancoCredito = ajuste.CodigoBanco,

		        AgenciaCredito = ajuste.Agencia,

		        ContaCredito = ajuste.Conta,

		        DescricaoMotivoAjuste = ajuste.DescricaoLancamento
			};

			ConciliacaoDeCartao.TransacaoDeCartao.Add(transacoes);
		}

		/// <summary>
		/// Builds one transaction from a transaction record plus one of its receivables. The
		/// amounts come from the receivable, and the identifiers and card data come from the
		/// transaction record.
		/// </summary>
		private void PreencherTransacao(ZoopDetalhesTransacaoV1 comprovante, ZoopDetalheRecebivelV1 recebivel, ZoopHeaderArquivoV1 headerArquivo)
        {
            var valorLiquido = recebivel.ValorLiquido.RemovaSimbolos().ToDecimal(4);

            var valorBruto = recebivel.ValorBruto.RemovaSimbolos().ToDecimal(4);

            var valorTaxa = recebivel.ValorTaxa.RemovaSimbolos().ToDecimal(4);

			// For a split receivable on a single-installment sale, the fee absorbs whatever the
			// sale total leaves after this receivable's net and fee. Example: sale gross 100.00,
			// net 45.00, fee 2.00 gives a difference of 53.00, so the fee becomes 55.00.
			if (recebivel.IdentificadorSplit == "1" && comprovante.QuantidadeParcela <= decimal.One)
            {
	            var valorTransacaoTotal = comprovante.ValorBruto.RemovaSimbolos().ToDecimal(4);

                var diferenca = valorTransacaoTotal - (valorLiquido + valorTaxa);

                valorTaxa += diferenca;
            }

            // The rate is computed against the receivable's gross, not the sale's. For example,
            // fee 2.50 on gross 100.00 gives 2.50. A gross of zero or less gives 0, which avoids
            // dividing by zero.
            var percentualTaxaDeDesconto = valorBruto > 0 ? Math.Abs(decimal.Round(valorTaxa / valorBruto * 100, 2)) : decimal.Zero;

            var transacoes = new TransacaoDeCartao
            {
	           TipoDeOperacao = this.ObterTipoDeOperacao(comprovante, recebivel),

				Operadora = ConciliacaoDeCartao.Operadora,

				NumeroFilial = recebivel.IdentificacaoDestinatario,

				Bandeira = comprovante.Bandeira?.Trim(),

				NumeroRvRo = comprovante.NsuAutorizacao.Trim(),

				DataRvRo = headerArquivo.DataArquivo.ConverteStringParaData("yyyyMMdd"),

				DataTransacaoCv = comprovante.DataTransacao.ConverteStringParaData("yyyyMMdd"),

				NumeroCv = comprovante.NsuAutorizacao.Trim(),

				NumeroDocNsu = comprovante.NsuAutorizacao.Trim(),

				DataProcessamento = headerArquivo.DataArquivo.ConverteStringParaData("yyyyMMdd"),

				DataDebitoCredito = recebivel.DataLancamento.ConverteStringParaData("yyyyMMdd"),

				ValorVenda = valorBruto,

				ValorTaxaDeDesconto = valorTaxa,

				ValorLiquido = valorLiquido,

				PercentualTaxaDeDesconto = percentualTaxaDeDesconto,

				DataVencimento = recebivel.DataLancamento.ConverteStringParaData("yyyyMMdd"),

				StatusTransacao = recebivel.TipoLancamento,

				NumeroAutorizacao = comprovante.NumeroAutorizacao.Trim(),

				NumeroDoCartao = string.Empty,

				Produto = comprovante.Bandeira?.Trim(),

				TipoDeCaptura = comprovante.MeioCaptura,

				TipoDeTransacao = comprovante.TipoTransacao,

				NumeroDaParacelaRv = recebivel.Parcela,

				HoraDaTransacaoCv = comprovante.HoraTransacao,

				NumeroDoTerminalCv = comprovante.NumeroTerminal,

				NumeroDoBilhete1 = string.Empty,

				NumeroDeParcelas = comprovante.QuantidadeParcela,

				ResumoId = comprovante.NsuAutorizacao,

				TransacaoId = comprovante.IdentificadorTransacao,

				ValorLiquidoParcela1 = comprovante.QuantidadeParcela == decimal.One ? valorLiquido : decimal.Zero,

				ValorLiquidoDemaisParcelas = comprovante.QuantidadeParcela > decimal.One ? valorLiquido : decimal.Zero,

				NumeroPedido = string.Empty,

				Tid = comprovante.IdentificadorTransacao,

				IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.IdentificadorUnicoTransacao
			};

            // This is set after the object is built because it is derived from the TipoDeOperacao
            // assigned above.
            transacoes.TipoDeConciliacao = this.ObterTipoDeConciliacao(transacoes);

            ConciliacaoDeCartao.TransacaoDeCartao.Add(transacoes);
        }

        /// <summary>
        /// Picks the operation from the receivable's two-digit TipoLancamento. For most groups it
        /// then uses whether the transaction's TipoTransacao is "1". For example, "02" with
        /// TipoTransacao "1" and 3 installments gives VendaParceladaLojistaComJuros, and with 1
        /// installment gives VendaAVista.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(ZoopDetalhesTransacaoV1 comprovante, ZoopDetalheRecebivelV1 recebivel)
        {
            switch (recebivel.TipoLancamento)
            {
                case "08":
                case "09":
                case "10":
                     return TipoDeOperacao.VendaADebito;

                case "06":
                    return TipoDeOperacao.VendaComCarteiraDigital;

                case "11":
                    return TipoDeOperacao.PagamentoInstantaneoPix;

                case "01":
                case "03":
                case "02":
                    switch (comprovante.TipoTransacao)
                    {
                        case "1":
                            return comprovante.QuantidadeParcela > decimal.One ? TipoDeOperacao.VendaParceladaLojistaComJuros : TipoDeOperacao.VendaAVista;

                        default:
                            return TipoDeOperacao.VendaOperadoraComJuros;
                    }

				case "04":
				case "12":
				case "05":
					switch (comprovante.TipoTransacao)
					{
						case "1":
							return TipoDeOperacao.VendaAVistaComCv;

						default:
							return TipoDeOperacao.VendaParceladaAdministradora;
					}

				case "14":
				case "15":
					switch (comprovante.TipoTransacao)
					{
						case "1":
							return TipoDeOperacao.VendaAVistaCv;

						default:
							return TipoDeOperacao.VendaParceladaCv;
					}

				case "13":
				case "07":
					switch (comprovante.TipoTransacao)
					{
						case "1":
							return TipoDeOperacao.DebitoDeValorPrincipal;

						default:
							return TipoDeOperacao.CreditoDeValorPrincipal;
					}
			}

            // A TipoLancamento not listed above, including one with padding or a missing leading
            // zero, falls back to VendaADebito.
            return TipoDeOperacao.VendaADebito;
        }

        /// <summary>
        /// The listed operations give Financeira and all others give Recebiveis. For example, codes
        /// "08"–"10", "06" and "11" all lead to Recebiveis.
        /// </summary>
        private TipoDeConciliacao ObterTipoDeConciliacao(TransacaoDeCartao transacao)
        {
	        switch (transacao.TipoDeOperacao)
	        {
		        case TipoDeOperacao.CreditoDeValorPrincipal:
		        case TipoDeOperacao.DebitoDeValorPrincipal:
		        case TipoDeOperacao.DebitoRealizadoEmContaCapitalGiro:
		        case TipoDeOperacao.VendaAVistaComCv:
		        case TipoDeOperacao.VendaParceladaAdministradora:
		        case TipoDeOperacao.VendaParceladaCv:
		        case TipoDeOperacao.VendaAVistaCv:
					return TipoDeConciliacao.Financeira;

				default:
			        return TipoDeConciliacao.Recebiveis;
	        }
        }

        /// <summary>
        /// Copies layout code, operator, file name and reconciliation type from the layout. The
        /// processing type is always set to BoletoPix.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
	        this.ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;

	        this.ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;

	        this.ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;

	        this.ConciliacaoDeCartao.TipoDeConciliacao = this.LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

	        var headerArquivo = (ZoopHeaderArquivoV1)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(ZoopHeaderArquivoV1));

	        // Without a header record, DataEHoraDoArquivo keeps whatever value it already had.
	        if (headerArquivo != null) this.ConciliacaoDeCartao.DataEHoraDoArquivo = headerArquivo.DataArquivo.ConverteStringParaData("yyyyMMdd");

	        this.ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.BoletoPix;
        }
    }
}
