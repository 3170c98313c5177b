/*
 * Downloads one day's payments from the payment search API and turns them into card reconciliation
 * transactions. ObterDoWebService pages through the search, keeping each raw body in
 * ConciliacaoDeCartao.JsonRetornoApi and each deserialized page in _listaDeRegistros. That list is
 * the input ConverterRespostaEmTransacao expects. ConverterRespostaEmTransacao then clears the
 * transactions on ConciliacaoDeCartao, fills its header and adds one TransacaoDeCartao for each
 * result that is not refunded, rejected or pending. The communicator's header and parameter
 * dictionaries are shared across pages and are rebuilt for every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments
{
    public class RetornoMercadoPago : BaseLeitorDeWebService
    {
        /// <summary>
        /// Holds every deserialized page of the current download. The same instance is returned by
        /// ObterDoWebService and read back here.
        /// </summary>
        private readonly List<object> _listaDeRegistros = new();

        public RetornoMercadoPago()
        {
            IConversor conversor = new Conversor();
            ComunicadorWebService = new ComunicadorWebServiceMercadoPago(conversor);
            LayoutDeConciliacaoDeCartao = new LayoutMercadoPago();
        }

        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService)
        {
            // The cast expects the list built by ObterDoWebService; any other type throws
            // InvalidCastException.
            var listaDeRegistros = (List<object>)respostaDoWebService;

            // Only an empty list throws. Pages whose results are all filtered out still produce a
            // header with zero transactions.
            if (!listaDeRegistros.Any()) throw new Exception("Nenhum informação retornou das requisições do webservice");

            PreencherTransacoesDoConciliador(listaDeRegistros);
            return ConciliacaoDeCartao;
        }

        private void PreencherTransacoesDoConciliador(List<object> listaDeRegistros)
        {
            // Clearing first keeps transactions from an earlier conversion on the same
            // ConciliacaoDeCartao from piling up.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            PreencherHeaderDaConciliacao();
            PreencherTransacoesDePagamento(listaDeRegistros);
        }


        private void PreencherTransacoesDePagamento(List<object> listaDeRegistros)
        {
            // The check is an exact type comparison, so subclasses of PagamentoMercadoPago are
            // dropped.
            var listaPagamentos = listaDeRegistros
                .Where(c => c.GetType() == typeof(PagamentoMercadoPago))
                .Cast<PagamentoMercadoPago>()
                .ToList();
            
            var listaBandeiras = LayoutDeConciliacaoDeCartao.ObterBandeiras();

            var saldosNaoPagos = new List<string> { "refunded", "rejected", "pending" };

            var resultPagamentos = listaPagamentos.SelectMany(x=>x.results).ToList();
            
            // A result is skipped when its status is refunded, rejected or pending, or when
            // payment_type_id is "pending". A null status is compared as "" and kept.
            foreach (var item in resultPagamentos.ToList().Where(x => !saldosNaoPagos.Contains(x.status ?? "") && x.payment_type_id != "pending"))
            {
                var retorno = item;
                var dataTransacaoCv = retorno.date_created.Replace("T", " ").Replace("Z", "").To<DateTime>().Date;
                // A missing installments value counts as one installment.
                var parcelas   = (retorno.installments?.Trim() ?? "1").To<int>();
                // Invariant culture expects "." as the decimal separator. The absolute value turns
                // "-150.50" into 150.50.
                var valorVenda = Math.Abs(decimal.Parse(retorno.transaction_amount,CultureInfo.InvariantCulture));
                var unidadeDeNegocio = retorno?.accounts_info;
                // The release date becomes DataDebitoCredito, and it is also the fallback due
                // date.
                var dataDaProcessamento = item.money_release_date.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                
                // The due date is the approval date when one is present, otherwise the release
                // date.
                var dataVencimento = dataDaProcessamento;
                if (!string.IsNullOrEmpty(retorno.date_approved))
                {
                    dataVencimento = retorno.date_approved.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                }

                var dataDaVenda = item.date_created.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                
                var valorLiquidoSemTaxa = retorno.transaction_details.net_received_amount;
                
                // Fee amounts are summed, so fees of 2.50 and 1.00 give valorTaxa 3.50.
                decimal valorTaxa = 0;
                foreach (var fee in retorno?.fee_details)
                {
                    valorTaxa += fee.amount;
                }
                
                var noParcelas = (retorno.installments?.Trim() ?? "1").To<int>();
                // The net received minus fees, for example 96.50 - 3.50 = 93.00, goes to
                // ValorLiquidoParcela1 for one installment and to ValorLiquidoDemaisParcelas
                // otherwise.
                var valorLiquidoDemaisParcelas = valorLiquidoSemTaxa - valorTaxa;

                // Fees as a percentage of net received, rounded to two places: 3.50 / 96.50 * 100
                // = 3.6269 rounds to 3.63. A zero net amount gives 0 instead of dividing by zero.
                var percentualDesconto = valorLiquidoSemTaxa != 0
                        ? Math.Round(valorTaxa / valorLiquidoSemTaxa * 100, 2)
                        : 0.0m;
                
                
                // The brand code is payment_method.type, then operation_type, then a single space.
                var codigoExternoBandeira = retorno.payment_method.type ?? retorno.operation_type ?? " ";
                var bandeira = listaBandeiras.FirstOrDefault(x => x.CodigoExterno.Trim() == codigoExternoBandeira);
                
                var codigoExternoProduto = retorno.payment_method.type ?? retorno.operation_type ?? " ";
                // This always passes PagamentosDeVendas, so only the second switch in
                // ObterTipoDeOperacao applies: credit_card gives Venda, and debit_card, pix,
                // boleto and ted give Retencao.
                var tipoDeOperacao = ObterTipoDeOperacao(TipoDeConciliacao.PagamentosDeVendas, codigoExternoProduto, noParcelas);

                // Debito or Retencao gives "2", anything else "1". With the call above, debit_card
                // yields "2" and credit_card yields "1".
                var tipoDeTransacao = tipoDeOperacao is TipoDeOperacao.Debito or TipoDeOperacao.Retencao ? "2" : "1";
                
                // NumeroDeParcelas is always 1, and the installment count goes to
                // NumeroDaParacelaRv as two digits (3 becomes "03"). The payment id fills NSU, CV
                // and TransacaoId. NumeroFilial falls back from collector_id to the first
                // contract, then to empty. The creation date serves as both DataRvRo and
                // DataProcessamento.
                var item2 = new TransacaoDeCartao
                {
                    TipoDeConciliacao = TipoDeConciliacao.PagamentosDeVendas,
                    TipoDeOperacao = tipoDeOperacao,
                    Operadora = "323",
                    DataTransacaoCv = dataTransacaoCv,
                    ValorLiquido = item.transaction_details.net_received_amount,
                    ValorVenda = valorVenda,
                    NumeroDeParcelas = "1".To<int>(),
                    NumeroDaParacelaRv = noParcelas.ToString("00"),
                    NumeroDocNsu = item.id,
                    NumeroCv = item.id,
                    NumeroFilial = item.collector_id ?? ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    ValorLiquidoDemaisParcelas = noParcelas != 1 ? valorLiquidoDemaisParcelas:0,
                    ValorLiquidoParcela1 = noParcelas ==1 ? valorLiquidoDemaisParcelas:0,
                    DataRvRo = dataDaVenda,
                    Bandeira = bandeira?.Codigo ?? codigoExternoBandeira,
                    DataProcessamento = dataDaVenda,
                    DataVencimento = dataVencimento,
                    DataDebitoCredito = dataDaProcessamento,
                    TipoDeCaptura = LayoutDeConciliacaoDeCartao.ObterTipoDeCaptura()?.FirstOrDefault()?.Codigo,
                    Produto = bandeira?.Codigo ?? codigoExternoBandeira,
                    MotivoAjuste = string.Empty,
                    TipoDeAjuste = string.Empty,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.TransacaoId,
                    StatusTransacao = "2",
                    ValorTaxaDeDesconto = valorTaxa,
                    PercentualTaxaDeDesconto = percentualDesconto,
                    TransacaoId = item.id,
                    TipoDeTransacao = tipoDeTransacao
                };
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(item2);
            }
            
        }

        /// <summary>
        /// In the Vendas branch, credit_card with more than one installment is ParceladoCredito and
        /// with one installment is Credito. Debit, pix, boleto and ted are Debito, and unknown
        /// types are Credito. Every other reconciliation type uses the second switch.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(TipoDeConciliacao tipoDeConciliacao,string tipoPagamento, int parcelas)
        {
            if (tipoDeConciliacao == TipoDeConciliacao.Vendas)
            {
                return tipoPagamento switch
                {
                    "credit_card" => parcelas > 1 ? TipoDeOperacao.ParceladoCredito : TipoDeOperacao.Credito,
                    "debit_card" => TipoDeOperacao.Debito,
                    "pix" => TipoDeOperacao.Debito,
                    "boleto" or "ted" => TipoDeOperacao.Debito,
                    _ => TipoDeOperacao.Credito
                };
            }

            return tipoPagamento switch
            {
                "credit_card" => TipoDeOperacao.Venda,
                "debit_card" => TipoDeOperacao.Retencao,
                "pix" or "boleto" or "ted" => TipoDeOperacao.Retencao,
                _ => TipoDeOperacao.Venda
            };
        }



        /// <summary>
        /// The file name is built from the layout code and the operation date, giving
        /// "API_V1.0_Pagamento_dd-MM-yyyy.json". The file timestamp is the operation date itself.
        /// </summary>
        private void PreencherHeaderDaConciliacao()
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.TipoDeConciliacao = TipoDeConciliacao.PagamentosDeVendas;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = $"{LayoutDeConciliacaoDeCartao.CodigoDoLayout}_Pagamento_{ConciliacaoDeCartao.DataDeOperacao:dd-MM-yyyy}.json";
            ConciliacaoDeCartao.DataEHoraDoArquivo = ConciliacaoDeCartao.DataDeOperacao;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Manual;
        }
 
        /// <summary>
        /// Records are cleared so a new call returns only this request's results; the raw JSON of
        /// each page is kept before it is deserialized. Pages are requested until the results
        /// read reach paging.total or a page comes back empty.
        /// </summary>
        protected override object ObterDoWebService()
        {
            _listaDeRegistros.Clear();
            var offset = 0;
            PagamentoMercadoPago pagina;
            do
            {
                var retorno = RealizarRequisicaoPagamentos(offset);
                PreencherJsonRetornoApi(retorno);
                DescerializarRetornoResposta(_listaDeRegistros, retorno);
                // The last deserialized element is taken as the current page, and the offset
                // advances by its result count. With paging.total 2500 and limit 1000, offsets go
                // 0, 1000, 2000, then stop at 2500. A null total ends the loop after the first
                // page.
                pagina = _listaDeRegistros.LastOrDefault() as PagamentoMercadoPago;
                offset += pagina?.results?.Count ?? 0;
            } while (pagina?.results?.Any() == true && offset < pagina.paging?.total);
            return _listaDeRegistros;
        }
        
        /// <summary>
        /// Each request covers the whole UTC day, from 00:00:00.000 to 23:59:59.999, filtered by
        /// release date, and asks for up to maxCount results from the given offset.
        /// </summary>
        private IRestResponse RealizarRequisicaoPagamentos(int offset, int maxCount = 1000)
        {
            // Only the year, month and day of DataDeOperacao are used, and both boundaries are
            // marked UTC. The "O" format writes seven fractional digits, which the Replace calls
            // trim to three.
            var dataAux = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 0, 0, 0, 0, DateTimeKind.Utc);
            var beginDate = dataAux.ToString("O").Replace(".0000000Z", ".000Z");

            dataAux = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 23, 59, 59, 999, DateTimeKind.Utc);
            var endDate = dataAux.ToString("O").Replace(".9990000Z", ".999Z");

            // range names the date field that begin_date and end_date filter on, so the search
            // selects payments by release date.
            var range = "money_release_date";

            // The communicator keeps its dictionaries between pages. Without clearing them,
            // Dictionary.Add would throw on the duplicate keys of the second page.
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            ComunicadorWebService.WsApi = "v1/payments/search";
            // The configured authorization key is sent as a bearer token.
            ComunicadorWebService.WsHeaders.Add("Authorization", $"Bearer {ConciliacaoDeCartao.WsChaveDeAutorizacao}");

            if (!string.IsNullOrEmpty(range)) ComunicadorWebService.WsParams.Add("range", range);
            ComunicadorWebService.WsParams.Add("begin_date", beginDate);
            ComunicadorWebService.WsParams.Add("end_date", endDate);
            ComunicadorWebService.WsParams.Add("limit", maxCount);
            ComunicadorWebService.WsParams.Add("offset", offset);

            //busca na api externa:
            var retorno = ComunicadorWebService.ObtenhaResposta();
            return (IRestResponse)retorno;
        }

        private void DescerializarRetornoResposta(List<object> listaDeRegistros, IRestResponse retorno)
        {
            List<PagamentoMercadoPago> jsonConvertido;

            // Only 200 OK is deserialized. Any other status, including other 2xx codes, throws
            // with the text built by ObterErros.
            switch (retorno.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                    jsonConvertido = new JsonDeserializer().Deserialize<List<PagamentoMercadoPago>>(retorno);
                    break;
                default:
                    var erros = ObterErros(retorno);
                    throw new Exception($"Erro: [{erros}] ao buscar as transações de vendas para a data [{ConciliacaoDeCartao.DataDeOperacao:dd-MM-yyyy}]");
            }

            // Results are appended to the shared list, so earlier pages stay in front and the
            // newest page is last.
            jsonConvertido.ForEach(listaDeRegistros.Add);
        }

        private string ObterErros(IRestResponse retorno)
        {
            var objeto = new RetornoErroMercadoPago();

            // With a body, the error JSON is parsed. Without one, a single cause is built from the
            // numeric status and the RestSharp error message, such as "401 - " followed by that
            // message.
            if (!string.IsNullOrEmpty(retorno.Content))
            {
                objeto = new JsonDeserializer().Deserialize<RetornoErroMercadoPago>(retorno);
            }
            else
            {
                objeto.cause = new List<RetornoErroMercadoPago.Cause>
                {
                    new()
                    {
                        description = $"{((int)retorno.StatusCode).To<int>()} - {retorno.ErrorMessage}"
                    }
                };
            }

            // Only the first cause feeds the returned text.
            var erro = objeto.cause.FirstOrDefault();
            return string.IsNullOrEmpty(erro?.description) ? erro?.description : $"{erro.description}, [Parametro:{erro.description}, Tipo:{erro.code}]";
        }

        protected override object? ObterToken()
        {
            return new();
        }

        private void PreencherJsonRetornoApi(object retorno)
        {
            // Storing the body before deserializing keeps it even when the status check then
            // throws. A null content is stored as an empty string, and one entry is added per
            // page.
            ConciliacaoDeCartao.JsonRetornoApi.Add(((IRestResponse)retorno)?.Content ?? string.Empty);
        }

    }
}
