/*
 * Imports Mercado Pago release reports for one operation date into ConciliacaoDeCartao as card
 * transactions. ObterToken posts a daily scheduled report configuration whose columns come from
 * the CSV record's properties. ObterDoWebService lists the account's reports, downloads each
 * eligible one not yet imported and collects its rows in _listaDeRegistros.
 * ConverterRespostaEmTransacao takes that list, fills the conciliation header and turns each row
 * into a TransacaoDeCartao. Every request goes through the shared ComunicadorWebService, every
 * response body is appended to JsonRetornoApi, and a non-OK status raises an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao
{
    public class RetornoLiberacaoMercadoPago : BaseLeitorDeWebService
    {
        /// <summary>
        /// Shared by ObterDoWebService, which clears it, and PreencherArquivosCsv, which appends
        /// every downloaded row. The same instance is returned, so a later call empties the list an
        /// earlier caller received.
        /// </summary>
        private readonly List<object> _listaDeRegistros = new List<object>();
        /// <summary>
        /// Holds the name of the report being downloaded; after the loop it is the last report's
        /// name, which PreencherHeaderDaConciliacao writes to NomeDoArquivo.
        /// </summary>
        private string _nomeArquivo = string.Empty;

        public RetornoLiberacaoMercadoPago()
        {
            IConversor conversor = new Conversor();
            ComunicadorWebService = new ComunicadorWebServiceLiberacaoMercadoPago(conversor);
            LayoutDeConciliacaoDeCartao = new LayoutLiberacaoMercadoPago();
        }

        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService)
        {
            List<object> listaDeRegistros = (List<object>)respostaDoWebService;

            // Throws only when nothing was downloaded and no file had been imported before. An
            // empty download with earlier imports returns the conciliation unchanged, without
            // touching the header or the transactions.
            if (!listaDeRegistros.Any() && !ConciliacaoDeCartao.ArquivosImportados.Any())
                throw new Exception("Nenhum informação retornou das requisições do webservice");

            if (listaDeRegistros.Any())
                PreencherTransacoesDoConciliador(listaDeRegistros);

            return ConciliacaoDeCartao;
        }

        private void PreencherTransacoesDoConciliador(List<object> listaDeRegistros)
        {
            // Existing transactions are discarded so the list holds only the rows of this
            // download.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            PreencherHeaderDaConciliacao();
            PreencherTransacoesDePagamento(listaDeRegistros);
        }

        private void PreencherTransacoesDePagamento(List<object> listaDeRegistros)
        {
            // Matches the exact runtime type and keeps only RECORD_TYPE "release" rows; no other
            // record type yields a transaction.
            List<ReleaseReportCsvMercadoPago> movimentosDePagamento = listaDeRegistros
                .Where(c => c.GetType() == typeof(ReleaseReportCsvMercadoPago))
                .Cast<ReleaseReportCsvMercadoPago>()
                .Where(x => x.RECORD_TYPE == "release") // Apenas lançamento de Transações
                .ToList();

            // Keys are trimmed external brand codes; two brands with the same trimmed code make
            // ToDictionary throw.
            Dictionary<string, BandeiraCartao> bandeiras = LayoutDeConciliacaoDeCartao.ObterBandeiras()
                .ToDictionary(x => x.CodigoExterno.Trim(), x => x);

            // Rows are mapped in parallel without AsOrdered, so the added transactions need not
            // follow CSV order; CriarTransacao only reads shared state.
            List<TransacaoDeCartao> transacoesDePagamentos = movimentosDePagamento.AsParallel()
                .Select(movimentoPagamento => CriarTransacao(movimentoPagamento, bandeiras)).ToList();

            ConciliacaoDeCartao.TransacaoDeCartao.AddRange(transacoesDePagamentos);
        }

        private TransacaoDeCartao CriarTransacao(ReleaseReportCsvMercadoPago movimentoPagamento,
            Dictionary<string, BandeiraCartao> bandeiras)
        {
            // INSTALLMENTS "2/6" gives parcela 2 and 6 installments, "3" gives 3 and 1, and null
            // gives 1 and 1. An empty or non-numeric part makes int.Parse throw.
            string[] parcelamento = movimentoPagamento.INSTALLMENTS?.Split('/');

            int parcela = int.Parse(parcelamento?[0] ?? decimal.One.ToString());
            int quantidadeDeParcelas = int.Parse(parcelamento?.ElementAtOrDefault(1) ?? decimal.One.ToString());

            // Dates are parsed with the current culture, while the amounts below use the invariant
            // culture with '.' as the decimal separator.
            DateTime dataDaTransacao = DateTime.Parse(movimentoPagamento.DATE);
            DateTime dataDaCompra = DateTime.Parse(movimentoPagamento.TRANSACTION_APPROVAL_DATE);
            // Math.Abs makes signed amounts positive. For example, gross -100.00 and fee -4.99
            // give valorVenda 100.00, valorTaxa 4.99, a net of 95.01 and a rate of 4.99 percent.
            decimal valorVenda = Math.Abs(decimal.Parse(movimentoPagamento.GROSS_AMOUNT, CultureInfo.InvariantCulture));
            decimal valorTaxa = Math.Abs(
                decimal.Parse(movimentoPagamento.MP_FEE_AMOUNT, CultureInfo.InvariantCulture));
            decimal valorLiquido = valorVenda - valorTaxa;
            // A zero gross amount yields a zero rate instead of dividing by zero.
            decimal percentualTaxa = valorVenda != decimal.Zero ? Math.Round(valorTaxa / valorVenda * 100, 2) : 0.0m;

            // An unknown or missing franchise leaves bandeira null, so Bandeira falls back to the
            // raw FRANCHISE text.
            bandeiras.TryGetValue(movimentoPagamento.FRANCHISE ?? string.Empty, out BandeiraCartao bandeira);

            // PAYMENT_METHOD_TYPE takes precedence over PAYMENT_METHOD. The single-space fallback
            // matches no case, so a "payment" row then counts as credit.
            string tipoCarta = movimentoPagamento.PAYMENT_METHOD_TYPE ?? movimentoPagamento.PAYMENT_METHOD ?? " ";

            TipoDeOperacao tipoDeOperacao = ObterTipoDeOperacao(movimentoPagamento.DESCRIPTION, tipoCarta);
            // Pré_Pago and Débito are marked "2"; credit and both cancellation kinds are marked
            // "1".
            string indentificadorDaOperacao = tipoDeOperacao == TipoDeOperacao.Pré_Pago ||
                                              tipoDeOperacao == TipoDeOperacao.Débito
                ? "2"
                : "1";

            // The computed net goes to ValorLiquidoParcela1 when parcela is 1 and to
            // ValorLiquidoDemaisParcelas otherwise, while ValorLiquido itself comes from
            // NET_CREDIT_AMOUNT. Installment 2 is stored as "02", and SOURCE_ID serves as NSU, CV
            // number and transaction id. The approval date fills the sale dates, and the report
            // DATE fills the due and credit dates.
            TransacaoDeCartao transacao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Pagamento,
                TipoDeOperacao = tipoDeOperacao,
                Operadora = "323",
                NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? String.Empty,
                ValorLiquidoDemaisParcelas = parcela != decimal.One ? valorLiquido : decimal.Zero,
                ValorLiquidoParcela1 = parcela == decimal.One ? valorLiquido : decimal.Zero,
                DataTransacaoCv = dataDaCompra,
                DataRvRo = dataDaCompra,
                Bandeira = bandeira?.Codigo ?? movimentoPagamento.FRANCHISE,
                DataProcessamento = dataDaCompra,
                DataVencimento = dataDaTransacao,
                DataDebitoCredito = dataDaTransacao,
                TipoDeCaptura = LayoutDeConciliacaoDeCartao.ObterTipoDeCaptura()?.FirstOrDefault()?.Codigo,
                Produto = movimentoPagamento.PAYMENT_METHOD,
                ValorLiquido = movimentoPagamento.NET_CREDIT_AMOUNT.ToDecimal(2),
                ValorVenda = valorVenda,
                MotivoAjuste = movimentoPagamento.DESCRIPTION,
                TipoDeAjuste = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ValorCentavos,
                StatusTransacao = "2",
                NumeroDeParcelas = quantidadeDeParcelas,
                NumeroDaParacelaRv = parcela.ToString("00"),
                ValorTaxaDeDesconto = valorTaxa,
                PercentualTaxaDeDesconto = percentualTaxa,
                NumeroDocNsu = movimentoPagamento.SOURCE_ID,
                NumeroCv = movimentoPagamento.SOURCE_ID,
                TransacaoId = movimentoPagamento.SOURCE_ID,
                TipoDeTransacao = indentificadorDaOperacao,
                ValorCancelamento = ObterValorCancelamento(movimentoPagamento, tipoDeOperacao)
            };

            return transacao;
        }

        /// <summary>
        /// Only Cancelamento and Cancelamento_Total_Parcelado_Crédito take NET_DEBIT_AMOUNT as
        /// their cancellation value; every other operation gets zero.
        /// </summary>
        private decimal ObterValorCancelamento(ReleaseReportCsvMercadoPago movimentoPagamento,
            TipoDeOperacao tipoOperacao)
        {
            List<TipoDeOperacao> tiposDeOperacoesPercelamento =
                new List<TipoDeOperacao> { TipoDeOperacao.Cancelamento, TipoDeOperacao.Cancelamento_Total_Parcelado_Crédito };

            if (!tiposDeOperacoesPercelamento.Contains(tipoOperacao))
                return decimal.Zero;

            return movimentoPagamento.NET_DEBIT_AMOUNT.ToDecimal(2);
        }

        /// <summary>
        /// Maps DESCRIPTION as follows: "chargeback" is a total installment credit cancellation,
        /// "payment" depends on the payment type, and any other description, null included, is
        /// Cancelamento.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(string descicao, string tipoPagamento)
        {
            switch (descicao)
            {
                case "chargeback":
                    return TipoDeOperacao.Cancelamento_Total_Parcelado_Crédito;
                case "payment":
                {
                    // Credit cards and any unlisted type count as Crédito; debit cards and the
                    // listed non-card methods count as Débito.
                    switch (tipoPagamento)
                    {
                        case "credit_card":
                            return TipoDeOperacao.Crédito;
                        case "debit_card":
                        case "pix":
                        case "boleto":
                        case "ted":
                        case "prepaid_card":
                        case "bank_transfer":
                            return TipoDeOperacao.Débito;
                        default:
                            return TipoDeOperacao.Crédito;
                    }
                }
                default:
                    return TipoDeOperacao.Cancelamento;
            }
        }

        /// <summary>
        /// The header is typed Recebimento although each transaction is typed Pagamento. Its file
        /// date is the operation date, not a date read from the report.
        /// </summary>
        private void PreencherHeaderDaConciliacao()
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.TipoDeConciliacao = TipoDeConciliacao.Recebimento;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = _nomeArquivo;
            ConciliacaoDeCartao.DataEHoraDoArquivo = ConciliacaoDeCartao.DataDeOperacao;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Processado;
        }

        /// <summary>
        /// Resets the shared communicator before each call; the result is cast to a RestSharp
        /// response.
        /// </summary>
        private IRestResponse RealizarRequisicaoPagamentos(string apiTransacao)
        {
            PreencherDadosParaComunicacao(apiTransacao);
            return (IRestResponse)ComunicadorWebService.ObtenhaResposta();
        }

        private void PreencherDadosParaComunicacao(string apiTransacao)
        {
            // Params and headers are cleared so each request carries only the headers added below,
            // not those of the previous call.
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();
            ComunicadorWebService.WsApi = apiTransacao;
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            ComunicadorWebService.WsHeaders.Add("accept", "application/json");
            ComunicadorWebService.WsHeaders.Add("content-type", "application/json");
            ComunicadorWebService.WsHeaders.Add("Authorization",
                "Bearer " + ConciliacaoDeCartao.WsChaveDeAutorizacao);
        }

        /// <summary>
        /// Clears the buffer, lists the reports, then downloads the eligible ones; the returned
        /// object is the shared buffer itself.
        /// </summary>
        protected override object ObterDoWebService()
        {
            _listaDeRegistros.Clear();

            IRestResponse respostaRelatoriosLiberacao = RealizarRequisicaoPagamentos("account/release_report/list");
            List<ReleaseReportMercadoPago> relatoriosLiberacoes =
                DescerializarRetornoResposta(respostaRelatoriosLiberacao);

            PreencherArquivosCsv(relatoriosLiberacoes);
            return _listaDeRegistros;
        }

        private List<ReleaseReportMercadoPago> DescerializarRetornoResposta(IRestResponse retorno)
        {
            // The raw body is recorded before the status check, so failed responses are kept too.
            PreencherJsonRetornoApi(retorno);

            switch (retorno.StatusCode)
            {
                case HttpStatusCode.OK:
                    IDeserializer descerializadorJson = new JsonDeserializer();
                    // An OK body is read as a JSON array of report entries.
                    return descerializadorJson.Deserialize<List<ReleaseReportMercadoPago>>(retorno);
                default:
                    string erros = ObterErros(retorno);
                    throw new Exception(
                        $"Erro: [{erros}] ao buscar as transações de vendas para a data [{ConciliacaoDeCartao.DataDeOperacao:dd-MM-yyyy}]");
            }
        }

        /// <summary>
        /// A failed download throws at once, and rows already appended from earlier reports remain
        /// in _listaDeRegistros.
        /// </summary>
        private void PreencherArquivosCsv(List<ReleaseReportMercadoPago> relatoriosLiberacoes)
        {
            List<ReleaseReportMercadoPago> relatoriosElegiveisParaImportacao =
                ObterRelatoriosElegiveisParaImportacao(relatoriosLiberacoes);

            foreach (ReleaseReportMercadoPago relatorio in relatoriosElegiveisParaImportacao)
            {
                _nomeArquivo = relatorio.file_name;
                string apiDeDownloadDoArquivo = $"account/release_report/{_nomeArquivo}";
                IRestResponse respostaRelatorioLiberacao =
                    RealizarRequisicaoPagamentos(apiDeDownloadDoArquivo);
                PreencherJsonRetornoApi(respostaRelatorioLiberacao);
                if (respostaRelatorioLiberacao.StatusCode != HttpStatusCode.OK)
                    throw new Exception(
                        $"Erro: [{ObterErros(respostaRelatorioLiberacao)}] ao baixar o relatório liberação [{_nomeArquivo}]");
                _listaDeRegistros.AddRange(DeserializarRelatorioCsv(respostaRelatorioLiberacao));
            }
        }

        private List<ReleaseReportMercadoPago> ObterRelatoriosElegiveisParaImportacao(
            List<ReleaseReportMercadoPago> relatoriosLiberacoes)
        {
            // A report is eligible when its status is allowed, its begin_date falls on the same
            // calendar day as DataDeOperacao, and its file name is absent from ArquivosImportados.
            // begin_date is parsed with the current culture, and a null value throws.
            List<string> statusPermitido = new List<string> { "ready", "finished", "enabled" };

            return relatoriosLiberacoes
                .Where(p => statusPermitido.Contains(p.status) &&
                            DateTime.Parse(p.begin_date).Date == ConciliacaoDeCartao.DataDeOperacao.Date &&
                            !ConciliacaoDeCartao.ArquivosImportados.Contains(p.file_name)).ToList();
        }

        /// <summary>
        /// Each line of the body becomes one record, split on ';' after the first line is skipped.
        /// </summary>
        private List<ReleaseReportCsvMercadoPago> DeserializarRelatorioCsv(IRestResponse resposta)
        {
            FileHelperEngine<ReleaseReportCsvMercadoPago> conversorCsv =
                new FileHelperEngine<ReleaseReportCsvMercadoPago>();
            return conversorCsv
                .ReadString(resposta.Content).ToList();
        }

        /// <summary>
        /// With an empty body, the message is the numeric status code and ErrorMessage joined by "
        /// - ". Otherwise the body is read as the API's error JSON.
        /// </summary>
        private string ObterErros(IRestResponse retorno)
        {
            if (string.IsNullOrEmpty(retorno.Content))
            {
                return $"{((int)retorno.StatusCode).To<int>()} - {retorno.ErrorMessage}";
            }

            ReleaseReportErroMercadoPago erro =
                new JsonDeserializer().Deserialize<ReleaseReportErroMercadoPago>(retorno);
            return $"{erro.code}, [Parametro: {erro.message}, Tipo: {erro.status}]";
        }

        /// <summary>
        /// Registers the release report configuration through the config endpoint and returns a
        /// success message; no token value is produced.
        /// </summary>
        protected override object ObterToken()
        {
            PreencherDadosParaComunicacao("account/release_report/config");
            return RealizarConfiguracaoDeRelatorio();
        }

        private string RealizarConfiguracaoDeRelatorio()
        {
            object configuracao = ObterJsonDeConfiguracaoRelatorio();

            // Only HTTP 200 counts as success; any other status throws with the parsed error text.
            IRestResponse resposta = (IRestResponse)ComunicadorWebService.ObterToken(configuracao);

            if (resposta.StatusCode == HttpStatusCode.OK)
                return "Configuração de relatório liberação realizada com sucesso";

            string erros = ObterErros(resposta);
            throw new Exception($"Erro: [{erros}] na tentativa de registrar configurações de relatório liberação");
        }

        /// <summary>
        /// Requests a daily report at hour 1, with columns taken from the CSV record and a ';'
        /// separator that matches its delimiter.
        /// </summary>
        private object ObterJsonDeConfiguracaoRelatorio()
        {
            return new ConfiguracaoRelatorioLiberacao
            {
                file_name_prefix = "TortaRia_release_report",
                include_withdrawal_at_end = false,
                scheduled = true,
                execute_after_withdrawal = false,
                columns = ObterColunasDoArquivo(),
                separator = ";",
                frequency = new ConfiguracaoDeFrequencia { hour = 1, type = "daily" }
            };
        }

        /// <summary>
        /// Builds one column per public property of ReleaseReportCsvMercadoPago, using the property
        /// name as the column name.
        /// </summary>
        public List<ConfiguracaoDeColunas> ObterColunasDoArquivo()
        {
            return typeof(ReleaseReportCsvMercadoPago).GetProperties()
                .Select(prop => new ConfiguracaoDeColunas(prop.Name)).ToList();
        }

        /// <summary>
        /// A null response or body is stored as an empty string, so each call adds exactly one
        /// entry.
        /// </summary>
        private void PreencherJsonRetornoApi(object retorno)
        {
            ConciliacaoDeCartao.JsonRetornoApi.Add(((IRestResponse)retorno)?.Content ?? string.Empty);
        }
    }
}
