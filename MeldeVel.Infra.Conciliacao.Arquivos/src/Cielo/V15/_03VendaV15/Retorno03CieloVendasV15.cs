/*
 * Reads a Cielo sales reconciliation file whose header declares layout version 015 and option 03,
 * and turns it into a card reconciliation holding one transaction per sale detail line. The
 * constructor sets the layout descriptor, which the record selector's error message and the header
 * copy both read. The engine from CrieEngineDeGeracaoDoArquivo picks a record class for each line
 * through CustomRecordSelector. ConvertaListaDeRegistrosEmTransacaoCartao then fills the shared
 * ConciliacaoDeCartao object: it clears the earlier transactions, copies the header data, and adds
 * the transactions. Each sale's values come from its own detail record, and a matching financial
 * reserve record is looked up for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._03VendaV15
{
    public class Retorno03CieloVendasV15 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Compared with positions 71 to 73 of the header line. Only a header carrying "015" there
        /// is accepted.
        /// </summary>
        private const string Versao015 = "015";

        public Retorno03CieloVendasV15()
        {
            LayoutDeConciliacaoDeCartao = new LayoutCielo03VendaV15();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine hands every line to CustomRecordSelector, which must return one of these
            // four record types.
            return new MultiRecordEngine(CustomRecordSelector, typeof(Registro0HeaderDoArquivoV15), typeof(Registro2DetalheUrAnaliticaV15), typeof(RegistroRDetalheReservaFinanceiraV15), typeof(Registro9TrailerDoArquivoV15));
        }

        /// <summary>
        /// The checks run in a fixed order: header, then detail, then trailer. A line that matches
        /// none of them throws, which stops the whole parse with the layout code and description in
        /// the message.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;

            // HEADER
            if (ValidaHeaders(recordString, out type))
                return type;

            // DETALHES
            if (ValidaDetalhes(recordString, out type))
                return type;

            // TRAILLER
            if (ValidaTrailer(recordString, out type))
                return type;


            // A header for another version, such as "014", fails SeFor0HeaderDoArquivo and matches
            // no other check, so it ends up here.
            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof(Registro0HeaderDoArquivoV15);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type)
        {
            if (SeForDetalheDeVenda(recordString))
            {
                type = typeof(Registro2DetalheUrAnaliticaV15);
                return true;
            }

            if (SeForDetalheDeReserva(recordString))
            {
                type = typeof(RegistroRDetalheReservaFinanceiraV15);
                return true;
            }

            type = null;
            return false;
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(Registro9TrailerDoArquivoV15);
                return true;
            }

            typef = null;
            return false;
        }

        private static bool SeFor0HeaderDoArquivo(string recordString)
        {
            // Substring(47, 2) reads positions 48 to 49 and Substring(70, 3) reads positions 71 to
            // 73. A line that starts with "0" but is shorter than 73 characters makes Substring
            // throw instead of returning false.
            return recordString.StartsWith("0") && recordString.Substring(47, 2).Equals("03") && recordString.Substring(70, 3).Equals(Versao015);
        }

        private static bool SeForDetalheDeVenda(string recordString)
        {
            // Sale detail lines are recognised only by a leading "E".
            return recordString.StartsWith("E");
        }

        private static bool SeForDetalheDeReserva(string recordString)
        {
            // Financial reserve lines are recognised only by a leading "R".
            return recordString.StartsWith("R");
        }

        private static bool SeFor9TrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("9");
        }

        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Clearing first keeps a second conversion on the same instance from adding to the
            // transactions of the previous file.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // The header must be read first, because ObterTransacao copies
            // ConciliacaoDeCartao.Operadora, and that value is only set in
            // ObtemHeaderDaConciliacao.
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ObterTransacoesDeVendas(listaDeRegistrosDoArquivoDeRetorno);
        }

        private void ObterTransacoesDeVendas(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            RegistroRDetalheReservaFinanceiraV15 registroReservaFinanceirav15 = null;

            // The filter uses the exact runtime type, so only records built as
            // Registro2DetalheUrAnaliticaV15 become transactions, one each, in file order.
            var registrosDeVendas = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(Registro2DetalheUrAnaliticaV15))
                .Cast<Registro2DetalheUrAnaliticaV15>()
                .ToList();

            foreach (var comprovante in registrosDeVendas)
            {
                // The list of reserve records is filtered again on every pass through the loop.
                var listaDeregistroReservaFinanceirav15 = listaDeRegistrosDoArquivoDeRetorno
                    .Where(x => x.GetType() == typeof(RegistroRDetalheReservaFinanceiraV15))
                    .Cast<RegistroRDetalheReservaFinanceiraV15>()
                    .ToList();

                // A reserve matches when both ChaveUR and EstabelecimentoSubmissor are equal. If
                // several match, FirstOrDefault takes the earliest one in the file.
                var registroReservaFinanceiraAtual = listaDeregistroReservaFinanceirav15.FirstOrDefault(x =>
                    x.ChaveUR == comprovante.ChaveUR
                    && x.EstabelecimentoSubmissor == comprovante.EstabelecimentoSubmissor);

                // When nothing matches, the variable keeps the reserve matched for an earlier
                // sale, or null if no sale has matched yet.
                if (registroReservaFinanceiraAtual != null)
                {
                    registroReservaFinanceirav15 = registroReservaFinanceiraAtual;
                }

                var transacao = ObterTransacao(comprovante, registroReservaFinanceirav15);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        private TransacaoDeCartao ObterTransacao(Registro2DetalheUrAnaliticaV15 comprovante, RegistroRDetalheReservaFinanceiraV15 registroReservaFinanceira)
        {
            // An installment number of 0 is treated as 1. For example, "00" gives 1 and "03" gives
            // 3.
            var parcela = comprovante.Parcela.To<int>() == 0 ? Convert.ToInt32(1) : comprovante.Parcela.To<int>();
            // A sales plan of 0 counts as one installment.
            var parcelasCredito = Convert.ToInt32(comprovante.PlanoVenda) == 0 ? Convert.ToInt32(1) : Convert.ToInt32(comprovante.PlanoVenda);
            // The fee is turned into a percentage of the total and rounded to two places. For
            // example, TaxaVenda 2.50 over ValorTotalVenda 100.00 gives 2.50. Abs makes a negative
            // fee positive, and a total of zero or less gives 0 so there is no division by zero.
            var valorPercentualTaxa = comprovante.ValorTotalVenda > 0M ? Math.Abs(decimal.Round(comprovante.TaxaVenda / comprovante.ValorTotalVenda * 100, 2)) : 0M;

            var tipoDeConciliacao = TipoDeConciliacao.Debito;
            var tipoDeOperacao = ObterTipoDeOperacao(comprovante);
            if (tipoDeOperacao.Equals(TipoDeOperacao.TransacaoNaoFinanceira))
            {
                tipoDeConciliacao = TipoDeConciliacao.Debito;
            }

            // All four of the RV/RO, sale, debit/credit and processing dates come from
            // DataMovimentoOriginalVenda in ddMMyyyy form. The card number is masked as the BIN,
            // then nine asterisks, then the digits from NumeroDoCartao.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = tipoDeConciliacao,
                TipoDeOperacao = tipoDeOperacao,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.EstabelecimentoSubmissor,
                Bandeira = comprovante.BandeiraAutorizacao,
                NumeroRvRo = ObterNumeroRvRo(comprovante).ToString(),
                DataRvRo = comprovante.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                DataTransacaoCv = comprovante.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                NumeroCv = ObterComprovanteNumeroNsu(comprovante),
                DataDebitoCredito = comprovante.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                NumeroDocNsu = ObterComprovanteNumeroNsu(comprovante),
                DataProcessamento = comprovante.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                PercentualTaxaDeDesconto = valorPercentualTaxa,
                DataVencimento = comprovante.DataVencimentoOriginal.ConverteStringParaData("ddMMyyyy"),
                NumeroAutorizacao = ObterNumeroAutorizacao(comprovante),
                NumeroDoCartao = comprovante.CartaoBin + "*********" + comprovante.NumeroDoCartao,
                Produto = comprovante.FormaPagamento,
                TipoDeCaptura = comprovante.MeioCaptura,
                TipoDeTransacao = comprovante.TipoTransacao,
                HoraDaTransacaoCv = comprovante.HoraTransacao,
                NumeroDoTerminalCv = comprovante.NumeroTerminal.Trim().MaxLength(30),
                NumeroDoBilhete1 = string.Empty,
                ResumoId = ObterComprovanteNumeroNsu(comprovante),
                TransacaoId = ObterComprovanteNumeroNsu(comprovante),
                NumeroDaParacelaRv = parcela.ToString("00"),
                NumeroDeParcelas = parcelasCredito,
                ValorLiquidoParcela1 = parcela == 1 ? comprovante.ValorLiquidoVendaOuParcela : Decimal.Zero,
                ValorLiquidoDemaisParcelas = parcela >= 1 ? comprovante.ValorLiquidoVendaOuParcela : Decimal.Zero,
                NumeroPedido = comprovante.CodigoPedidoReferencia?.Trim(),
                Tid = comprovante.Tid?.Trim(),
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroDoCupomVenda,
                ValorVenda = comprovante.ValorBrutoVendaOuParcela,
                ValorLiquido = comprovante.ValorLiquidoVendaOuParcela,
                ValorTaxaDeDesconto = comprovante.ValorComissao
            };

            // This must run after the initializer, because the installment copies the card, due
            // date, authorization and value fields set above.
            FormatarParcelasDaTransacao(transacaoDeCartao);

            return transacaoDeCartao;
        }

        private static string ObterNumeroAutorizacao(Registro2DetalheUrAnaliticaV15 comprovante)
        {
            // The order reference is used when the authorization code is blank or made only of
            // zeros. For example, "000000" trims to empty, so CodigoPedidoReferencia is returned.
            return string.IsNullOrEmpty(comprovante.CodigoAutorizacao?.Trim()) || string.IsNullOrEmpty(comprovante.CodigoAutorizacao?.TrimStart('0')) ? comprovante.CodigoPedidoReferencia?.Trim() : comprovante.CodigoAutorizacao;
        }

        private static int ObterNumeroRvRo(Registro2DetalheUrAnaliticaV15 comprovante)
        {
            // The RV/RO number keeps at most the last nine characters of its source.
            const int lenghtRvro = 9;
            int start;

            // Without an NSU, the order reference is used instead. A reference that is not all
            // digits gives 0, and one of nine characters or fewer gives its digits as a number.
            if (string.IsNullOrEmpty(comprovante.NsuDoc?.Trim()))
            {
                var numeroRv = comprovante.CodigoPedidoReferencia
                    ?.RemovaSimbolos()
                    ?.NoSpaces()
                    ?.Trim() ?? "";

                start = numeroRv.Length - lenghtRvro;

                if (!comprovante.CodigoPedidoReferencia.EhSomenteNumeros())
                    return decimal.Zero.To<int>();

                return !(comprovante.CodigoPedidoReferencia?.Trim().Length > lenghtRvro) ? (comprovante.CodigoPedidoReferencia?.RetornaSomenteNumeros()?.Trim()).To<int>() : comprovante.CodigoPedidoReferencia.Substring(start, lenghtRvro).Trim().To<int>();
            }

            start = comprovante.NsuDoc.Length - lenghtRvro;

            // Example: NsuDoc "123456789012" has length 12, so start is 3 and the result is
            // 456789012. A value of nine characters or fewer is converted whole.
            return comprovante.NsuDoc.Length > lenghtRvro ? comprovante.NsuDoc.Substring(start, lenghtRvro).Trim().To<int>() : comprovante.NsuDoc.Trim().To<int>();
        }

        private static string ObterComprovanteNumeroNsu(Registro2DetalheUrAnaliticaV15 comprovante)
        {
            // The trimmed NSU is cut to its first 20 characters, so a 25-character NSU keeps
            // characters 1 to 20. A blank NSU falls back to the trimmed order reference.
            return string.IsNullOrEmpty(comprovante.NsuDoc.Trim()) ? comprovante.CodigoPedidoReferencia?.Trim() : comprovante.NsuDoc.Trim().Length > 20 ? comprovante.NsuDoc.Trim().Substring(0, 20) : comprovante.NsuDoc.Trim();
        }

        private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var numeroParcela = transacao.NumeroDaParacelaRv.To<int>();
            // Installment 1 takes ValorLiquidoParcela1, and any other number takes
            // ValorLiquidoDemaisParcelas.
            var valorParcelada = numeroParcela == 1 ? transacao.ValorLiquidoParcela1 : transacao.ValorLiquidoDemaisParcelas;
            transacao.Parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    // The installment is written with two digits, and 0 becomes "01". For example,
                    // 3 gives "03".
                    NumeroParcela = numeroParcela == 0 ? ((decimal) 1).ToString("00") : numeroParcela.ToString("00"),
                    NumeroCartao = transacao.NumeroDoCartao,
                    DataVencimento = transacao.DataVencimento,
                    NumeroAutorizacao = transacao.NumeroAutorizacao,
                    StatusCredito = transacao.StatusTransacao,
                    ValorParcela = valorParcelada
                }
            };
        }

        private static TipoDeOperacao ObterTipoDeOperacao(Registro2DetalheUrAnaliticaV15 registroResumoDeVenda)
        {
            // TipoLancamento is matched as a two-character string. Any code not listed falls
            // through to the default credit for a one-time sale or first installment.
            switch (registroResumoDeVenda.TipoLancamento)
            {
                case "01":
                case "02":
                case "03":
                case "42":
                    // A lot number whose first digit is 5, such as 512345, is non-financial.
                    // Otherwise installment 1 is a one-time or first-installment credit, and any
                    // other installment is a later-installment credit.
                    return registroResumoDeVenda.NumeroLote.ToString().Substring(0, 1) == "5" ? TipoDeOperacao.LoteNaoFinanceiro : registroResumoDeVenda.Parcela == 1 ? TipoDeOperacao.CreditoDeVendaAVistaOuPrimeiraParcela : TipoDeOperacao.CreditoDeVendaAPrazoOuDemaisParcelas;
                case "05":
                case "14":
                case "16":
                case "17":
                case "19":
                case "26":
                case "28":
                case "36":
                case "38":
                case "40":
                case "11":
                    return TipoDeOperacao.DescontoPorAntecipacaoDeRecebiveis;
                case "04":
                case "13":
                case "15":
                case "18":
                case "20":
                case "23":
                case "27":
                case "35":
                case "37":
                case "39":
                    return TipoDeOperacao.DebitoDeEstorno;
                case "06":
                    return TipoDeOperacao.TransacaoNaoFinanceira;
                case "07":
                    return TipoDeOperacao.DescontoPorAntecipacaoDeRecebiveis;
                case "08":
                    return TipoDeOperacao.DebitoPorAjuste;
                case "09":
                    return TipoDeOperacao.CreditoPorAjuste;
                case "10":
                    return TipoDeOperacao.DebitoPorChargeback;
                default:
                    return TipoDeOperacao.CreditoDeVendaAVistaOuPrimeiraParcela;
            }
        }

        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            // Only the first header record is read. Without one, DataEHoraDoArquivo keeps whatever
            // value it already had.
            var registro0 = (Registro0HeaderDoArquivoV15)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Registro0HeaderDoArquivoV15));
            if (registro0 != null)
                ConciliacaoDeCartao.DataEHoraDoArquivo = registro0.DataDoProcessamento;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.ProcessamentoIndividual;
        }
    }
}
