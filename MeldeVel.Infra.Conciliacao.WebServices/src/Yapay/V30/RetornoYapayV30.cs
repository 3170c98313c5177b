/*
 * Reads one day of card installment entries from the gateway's V3.0 schedulings API and turns them
 * into the reconciliation's card transactions. ObterDoWebService pages through the API with a
 * token header. On a 401 it gets or refreshes the token and starts the fetch again, then returns
 * all entries merged into one response object. ConverterRespostaEmTransacao clears the transaction
 * list and fills the header. It then adds sale-side rows for entries outside four excluded
 * statuses and payment-side rows for Processado entries. Both steps share the inherited
 * ComunicadorWebService, whose base URI, path, params and headers each request sets afresh, and
 * the inherited ConciliacaoDeCartao, which carries credentials in and results out.
 */
using System;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30
{
    public class RetornoYapayV30 : BaseLeitorDeWebService
    {
        private readonly IConversor _conversor;

        /// <summary>
        /// Hands the same converter instance to the communicator and sets the layout whose
        /// OperadoraCodigo, CodigoDoLayout and TipoDeConciliacao fill the header and every row
        /// below.
        /// </summary>
        public RetornoYapayV30()
        {
            _conversor = new Conversor();
            ComunicadorWebService = new ComunicadorWebServiceYapayV30(_conversor);
            LayoutDeConciliacaoDeCartao = new LayoutYapayV30();
        }

        /// <summary>
        /// Accepts only a RetornoTransacaoParcelasYapayV30; any other object, or null, fails the
        /// pattern match and throws. It fills and returns the inherited ConciliacaoDeCartao rather
        /// than a new instance, so the caller gets back the same object that carried the
        /// credentials.
        /// </summary>
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService)
        {
            if (!(respostaDoWebService is
                RetornoTransacaoParcelasYapayV30 retornoTransacao)) throw new Exception("Não foi possivel converter a resposta do webservice");

            ObterTransacoesDoConciliador(retornoTransacao);

            return ConciliacaoDeCartao;
        }

        private void ObterTransacoesDoConciliador(
            RetornoTransacaoParcelasYapayV30 retornoTransacao)
        {
            // Clearing first keeps a second conversion from appending duplicates; the header is
            // set before any rows, then sale rows are added before payment rows, so list order
            // follows that split.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            ObtemHeaderDaConciliacao(retornoTransacao);

            ObtemParcelasDaVenda(retornoTransacao);

            ObtemParcelasDoPagamento(retornoTransacao);
        }

        /// <summary>
        /// Builds one receivables row per Processado entry; ObterTipoDeOperacaoPagamento maps
        /// Processado to AVista, so every row from this pass is AVista.
        /// </summary>
        private void ObtemParcelasDoPagamento(RetornoTransacaoParcelasYapayV30 retornoTransacao)
        {
            var listTransacoesParcelas = retornoTransacao.data
                .Where(p => p.status.id == StatusParcelaYapayEnum.Processado.To<int>())
                .ToList();

            foreach (var transacao in listTransacoesParcelas)
            {
                // transaction_id feeds both the NSU and CV numbers, and order_number the
                // authorization. The entry timestamp, converted as UTC, fills every date field.
                // NumeroRvRo is that UTC day as an eight-digit year-month-day string, so all
                // entries of one day share a batch number. NumeroFilial is the first acquirer
                // contract, or empty when the list is null or empty.
                var incluir = new TransacaoDeCartao
                {
                    NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                    DataProcessamento = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataTransacaoCv = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataDebitoCredito = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroDocNsu = transacao.transaction_id,
                    NumeroCv = transacao.transaction_id,
                    NumeroAutorizacao = transacao.order_number,
                    DataRvRo = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroRvRo = Convert.ToString(transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc).ToString("yyyyMMdd")),
                    NumeroDeParcelas = transacao.split.total,
                    TipoDeConciliacao = TipoDeConciliacao.Recebiveis,
                    TipoDeOperacao = ObterTipoDeOperacaoPagamento(transacao),
                    ValorVenda = transacao.integral_amount,
                    ValorLiquido = Math.Round(transacao.amount, 2),
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NsuSitef,
                    NumeroDaParacelaRv = transacao.split.current.ToString()
                };
                // Fee value over sale value times 100, e.g. a fee of 3 on a sale of 150 gives 2.
                incluir.PercentualTaxaDeDesconto = incluir.ValorTaxaDeDesconto / incluir.ValorVenda * 100;
                // Runs after the initializer so the installment position decides which of the two
                // net-value fields receives integral_amount.
                ObterValorLiquidoDaParcela(transacao.split.current, incluir, transacao);
                // DataVencimento is left out of the initializer in this pass, so while it is still
                // MinValue it takes DataDebitoCredito, which is the entry date.
                if (incluir.DataVencimento == DateTime.MinValue) incluir.DataVencimento = incluir.DataDebitoCredito;
                ConciliacaoDeCartao.TransacaoDeCartao.Add(incluir);
            }
        }

        /// <summary>
        /// Sale-side rows come from entries whose status is none of Processado, NaoAlterar,
        /// EmAnalise or ACreditar. Processado entries are handled by the payment pass, and the
        /// other three statuses produce no row in either pass.
        /// </summary>
        private void ObtemParcelasDaVenda(RetornoTransacaoParcelasYapayV30 retornoTransacao)
        {
            var statusNaoPermitidos = new System.Collections.Generic.List<int>
            {
                StatusParcelaYapayEnum.Processado.To<int>(),
                StatusParcelaYapayEnum.NaoAlterar.To<int>(),
                StatusParcelaYapayEnum.EmAnalise.To<int>(),
                StatusParcelaYapayEnum.ACreditar.To<int>()
            };

            var listTransacoesParcelas = retornoTransacao.data
                .Where(p => !statusNaoPermitidos.Contains(p.status.id))
                .ToList();

            foreach (var transacao in listTransacoesParcelas)
            {
                var cancelado = transacao.status.id == StatusParcelaYapayEnum.Cancelado.To<int>();

                // Unlike the payment pass, sale rows also carry the entry id as Tid and set
                // DataVencimento directly from the entry date.
                var incluir = new TransacaoDeCartao
                {
                    NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                    DataProcessamento = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataTransacaoCv = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataDebitoCredito = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataVencimento = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroDocNsu = transacao.transaction_id,
                    NumeroCv = transacao.transaction_id,
                    Tid = transacao.id.ToString(),
                    NumeroAutorizacao = transacao.order_number,                    
                    DataRvRo = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroRvRo = Convert.ToString(transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc).ToString("yyyyMMdd")),
                    NumeroDeParcelas = transacao.split.total,
                    TipoDeConciliacao = TipoDeConciliacao.Recebiveis,
                    TipoDeOperacao = ObterTipoDeOperacaoPagamento(transacao),
                    ValorVenda = transacao.integral_amount,
                    ValorLiquido = Math.Round(transacao.amount, 2),
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NsuSitef,
                    NumeroDaParacelaRv = transacao.split.current.ToString()
                };
                incluir.PercentualTaxaDeDesconto = incluir.ValorTaxaDeDesconto / incluir.ValorVenda * 100;
                ObterValorLiquidoDaParcela(transacao.split.current, incluir, transacao);
                if (incluir.DataVencimento == DateTime.MinValue) incluir.DataVencimento = incluir.DataDebitoCredito;

                // Every sale row gets status code 00, whatever the entry's status.
                incluir.StatusTransacao = 0.ToString("00");

                // Only Cancelado maps to Cancelamento, so this runs for cancelled entries. It
                // records integral_amount rounded to two places as the cancelled value, e.g.
                // 99.999 becomes 100.00, and pins the batch and due dates to the entry date.
                if (incluir.TipoDeOperacao == TipoDeOperacao.Cancelamento & cancelado)
                {
                    incluir.ValorCancelamento = Math.Round(transacao.integral_amount,2);
                    incluir.DataRvRo = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc);
                    incluir.DataVencimento = transacao.date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc);
                    incluir.TipoDeConciliacao = TipoDeConciliacao.Recebiveis;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(incluir);
            }
        }

        /// <summary>
        /// Casts the raw status id to the enum and maps Estorno to ReversaoDebito, Cancelado to
        /// Cancelamento and Antecipado to Antecipacao. Processado and any other id, including ids
        /// with no enum member, become AVista.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoPagamento(TransacaoParcela transacao)
        {
            var tipoOperacao = (StatusParcelaYapayEnum)transacao.status.id;

            switch (tipoOperacao)
            {
                case StatusParcelaYapayEnum.Estorno:
                    return TipoDeOperacao.ReversaoDebito;
                case StatusParcelaYapayEnum.Cancelado:
                    return TipoDeOperacao.Cancelamento;
                case StatusParcelaYapayEnum.Processado:
                    return TipoDeOperacao.AVista;
                case StatusParcelaYapayEnum.Antecipado:
                    return TipoDeOperacao.Antecipacao;
                default:
                    return TipoDeOperacao.AVista;
            }
        }

        /// <summary>
        /// Writes integral_amount, rounded to two places, into ValorLiquidoParcela1 for installment
        /// 1 and into ValorLiquidoDemaisParcelas for any other position, including 0, so each row
        /// fills only one of the two. For example, current 3 with 45.678 sets the
        /// other-installments value to 45.68.
        /// </summary>
        private static void ObterValorLiquidoDaParcela(
            int nrParcela,
            TransacaoDeCartao venda,
            TransacaoParcela parcela)
        {
            if (nrParcela == 1)
            {
                venda.ValorLiquidoParcela1 = Math.Round(parcela.integral_amount, 2);
            }
            else
            {
                venda.ValorLiquidoDemaisParcelas = Math.Round(parcela.integral_amount, 2);
            }
        }

        /// <summary>
        /// Paging info comes from the first entry's pagination when there are entries, else from
        /// the top-level pagination. The merged response built by ObterTransacoesApi sets only
        /// data, so with no entries the per_page part of the file name comes out empty.
        /// </summary>
        private void ObtemHeaderDaConciliacao(RetornoTransacaoParcelasYapayV30 retornoTransacao)
        {
            var pageInfo = retornoTransacao.data.Any() ? 
                retornoTransacao.data?.FirstOrDefault()?.pagination : 
                retornoTransacao.pagination;
            
            var dataDeOperacao = ConciliacaoDeCartao.DataDeOperacao;
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = $"YapayV3.00-{pageInfo?.per_page}-{dataDeOperacao:ddMMyyymm}.Json";
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            ConciliacaoDeCartao.DataEHoraDoArquivo = dataDeOperacao;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Vendas;
        }

        protected override object ObterDoWebService()
        {
            return ObterTransacoesApi();
        }

        /// <summary>
        /// Requests every page of entries for the operation day and merges them into one response.
        /// The communicator is shared with the token calls, so params and headers are cleared, and
        /// the base URI, path, query and header are rebuilt on every call, including the call made
        /// after a token refresh.
        /// </summary>
        private RetornoTransacaoParcelasYapayV30 ObterTransacoesApi()
        {
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            // For a URL ending in v3/sales this leaves the v3/ root, to which the schedulings path
            // is appended; the token calls strip v3/sales instead to reach the v1 paths.
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl.Replace("sales", "");
            const string wsApi = "schedulings";
            // Start is midnight and end is 23:59:59.999 UTC of the operation day, both sent as
            // seconds since the epoch.
            var startDate = new DateTime(
                ConciliacaoDeCartao.DataDeOperacao.Year,
                ConciliacaoDeCartao.DataDeOperacao.Month,
                ConciliacaoDeCartao.DataDeOperacao.Day,
                0, 0, 0, 0, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);

            var endDate = new DateTime(
                ConciliacaoDeCartao.DataDeOperacao.Year,
                ConciliacaoDeCartao.DataDeOperacao.Month,
                ConciliacaoDeCartao.DataDeOperacao.Day,
                23, 59, 59, 999, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);

            ComunicadorWebService.WsApi = wsApi;
            // Up to 1000 entries per page; both dates are sent as the string form of the second
            // counts computed above.
            ComunicadorWebService.WsParams.Add("per_page", 1000);
            ComunicadorWebService.WsParams.Add("end_date", endDate.ToString());
            ComunicadorWebService.WsParams.Add("start_date", startDate.ToString());
            // Uses the current access token, which a 401 below replaces before the fetch restarts.
            ComunicadorWebService.WsHeaders.Add("Authorization", "Token token=" + ConciliacaoDeCartao.WsChaveAutorizacaoRawData + ", type=access_token");

            // Pages are numbered from 0, and the loop stops once the next page number reaches
            // page_amount from the latest reply. For example, page_amount 3 fetches pages 0, 1 and
            // 2, while page_amount 0 still fetches page 0 once.
            var numeroPagina = 0;
            var totalPaginas = 0;

            RetornoPaginaYapayV30 retornoPaginacao = null;
            
            var listTransacoes = new System.Collections.Generic.List<TransacaoParcela>();
            
            do
            {
                // Assigned on every pass so the one page key carries the current page number.
                ComunicadorWebService.WsParams["page"] = numeroPagina;

                var retorno = (IRestResponse)ComunicadorWebService.ObtenhaResposta();
                // Every raw body is stored before its status is checked, so error replies are kept
                // as well.
                PreencherJsonRetornoApi(retorno);

                switch (retorno.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK:
                        var transacao = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoTransacaoParcelasYapayV30>(retorno);

                        retornoPaginacao = transacao.pagination;

                        // The page number advances only after a successful page, and totalPaginas
                        // is re-read from each reply, so the loop bound follows the latest page.
                        numeroPagina++;
                        totalPaginas = transacao.pagination.page_amount;
                        
                        listTransacoes.AddRange(transacao.data);
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        // A stored refresh token, kept in the encrypted-data field, selects the
                        // refresh path; without one a fresh access token is requested.
                        var atualizarToken = ObterOuAtualizarToken(!string.IsNullOrEmpty(ConciliacaoDeCartao.WsChaveAutorizacaoEncryptedData));
                        if (atualizarToken is
                            AutorizacaoCredenciamentoApi autorizacao)
                        {
                            // The new tokens are saved on the reconciliation and the whole fetch
                            // restarts. This rebuilds the request the token call reconfigured and
                            // begins again at page 0 with a new list, and the restarted result is
                            // returned directly.
                            ConciliacaoDeCartao.WsChaveAutorizacaoRawData = autorizacao.Token;
                            ConciliacaoDeCartao.WsChaveAutorizacaoEncryptedData = autorizacao.TokenAtualizacao;

                            return ObterTransacoesApi();
                        }
                        // With no authorization object, the error text, either the joined messages
                        // or the communicator's own result, becomes the exception message.
                        throw new Exception(atualizarToken.ToString());
                }

                // Reached for OK and for any status not handled above; any status but OK, or an
                // empty body, stops the run with the HTTP code and description.
                if (retorno.StatusCode != System.Net.HttpStatusCode.OK || string.IsNullOrEmpty(retorno.Content))
                {
                    var erro = $"{Convert.ToInt32(retorno.StatusCode)} - {retorno.StatusDescription}";
                    throw new Exception($"Erro [{erro}] na comunicação com o webservice", retorno.ErrorException);
                }

            } while (numeroPagina < totalPaginas);

            // Only data is set, so pagination and options are null on the merged result.
            return new RetornoTransacaoParcelasYapayV30 {data = listTransacoes};
        }

        /// <summary>
        /// The overridden token hook always asks for a new access token, never a refresh.
        /// </summary>
        protected override object ObterToken()
        {
            return ObterOuAtualizarToken();
        }
        
        /// <summary>
        /// Gets a new access token from consumer key, secret and code or, when ehParaAtualizarToken
        /// is true, refreshes with the current access and refresh tokens. Returns the
        /// AutorizacaoCredenciamentoApi on success, its messages joined by commas when ErroToken is
        /// set, or the communicator's result unchanged when it is of another type.
        /// </summary>
        private object ObterOuAtualizarToken(bool ehParaAtualizarToken = false)
        {
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            // Removing v3/sales leaves the root to which the v1 authorization paths are appended.
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl.Replace("v3/sales", "");

            if (ehParaAtualizarToken)
            {
                ComunicadorWebService.WsApi = "v1/authorizations/refresh";
                ComunicadorWebService.WsParams.Add("access_token", ConciliacaoDeCartao.WsChaveAutorizacaoRawData);
                ComunicadorWebService.WsParams.Add("refresh_token", ConciliacaoDeCartao.WsChaveAutorizacaoEncryptedData);
            }
            else
            {
                ComunicadorWebService.WsApi = "v1/authorizations/access_token";
                ComunicadorWebService.WsParams.Add("consumer_key", ConciliacaoDeCartao.WsUsuario);
                ComunicadorWebService.WsParams.Add("consumer_secret", ConciliacaoDeCartao.WsSenha);
                ComunicadorWebService.WsParams.Add("code", ConciliacaoDeCartao.WsChaveDeAutorizacao);
            }

            var autorizacaoCredenciamento = ComunicadorWebService.ObterToken();

            if (!(autorizacaoCredenciamento is AutorizacaoCredenciamentoApi autorizacao))
                return autorizacaoCredenciamento;

            return !autorizacao.ErroToken ? autorizacao : (object) string.Join(",", autorizacao.Mensagens);
        }

        private void PreencherJsonRetornoApi(object retorno)
        {
            // A null response or null content is stored as an empty string, so JsonRetornoApi
            // gains exactly one entry per request.
            ConciliacaoDeCartao.JsonRetornoApi.Add(((IRestResponse)retorno)?.Content ?? string.Empty);
        }
    }
}
