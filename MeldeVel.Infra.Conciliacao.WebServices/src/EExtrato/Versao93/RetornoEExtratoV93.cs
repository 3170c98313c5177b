/*
 * Downloads one operation day of card statement data from a paginated web API. It calls four
 * endpoints in a fixed order and turns each response into TransacaoDeCartao records on the shared
 * ConciliacaoDeCartao. ObterDoWebService requests every page, stores each raw body in
 * ConciliacaoDeCartao.JsonRetornoApi and deserializes each successful page into
 * RetornoSucessoEExtratoV93. It returns them all as one list. ConverterRespostaEmTransacao accepts
 * that same list type, rewrites the header and replaces the transaction list. Amount strings have
 * their point turned into a comma before Convert.ToDecimal, which parses with the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93
{
    public class RetornoEExtratoV93 : BaseLeitorDeWebService
    {
        private const string NumeroUm = "1";

        /// <summary>
        /// Wires the shared communicator (the PagSeguro V2.0 implementation fed with a Conversor)
        /// and the layout whose codes PreencherHeaderDaConciliacao copies into the header.
        /// </summary>
        public RetornoEExtratoV93()
        {
            IConversor conversor = new Conversor();

            ComunicadorWebService = new ComunicadorWebServicePagSeguroV20(conversor);
            LayoutDeConciliacaoDeCartao = new LayoutEExtratoV93();
        }         

        /// <summary>
        /// Anything other than a List&lt;RetornoSucessoEExtratoV93&gt;, null included, fails the
        /// pattern match. In that case ConciliacaoDeCartao is returned untouched.
        /// </summary>
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object listaDeRegistros)
        {
            if (listaDeRegistros is List<RetornoSucessoEExtratoV93> sucesso)
                PreencherTransacoesDoConciliador(sucesso);

            return ConciliacaoDeCartao;
        }

        /// <summary>
        /// The header is rewritten and the transaction list emptied before filling, so converting
        /// twice does not duplicate rows. Within each page, the sections are added in a fixed
        /// order: adjustments, payments, receivables, then sales.
        /// </summary>
        private void PreencherTransacoesDoConciliador(List<RetornoSucessoEExtratoV93> listaTransacoes)
        {
            PreencherHeaderDaConciliacao();
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            foreach (var retorno in listaTransacoes)
            {
                if (retorno.ajustes != null)
                    PreencherDadosDaRespostaAjusteETarifa(retorno.ajustes.ajustesV9);

                if (retorno.pagamentos != null)
                    PreencherDadosDaRespostaPagamento(retorno.pagamentos.pagamentosV9);

                if (retorno.recebiveis != null)
                    PreencherDadosDaRespostaRecebiveis(retorno.recebiveis.recebiveisV9);

                if (retorno.vendas != null)
                    PreencherDadosDaRespostaVendasDetalhada(retorno.vendas.vendasV9);
            }
        }

        /// <summary>
        /// Maps detailed sale rows to reconciliation-type transactions.
        /// </summary>
        private void PreencherDadosDaRespostaVendasDetalhada(List<DetalhesDeVendasParcelaEExtratoV93> sucessoVendasParcelaV93)
        {
            foreach (var movimento in sucessoVendasParcelaV93)
            {
                // A missing or unparseable date becomes DateTime.MinValue rather than failing the
                // row.
                var dataTransacao = ObterDataFormatada(movimento.dataVenda, DateTime.MinValue);
                var dataCredito = ObterDataFormatada(movimento.dataCredito, DateTime.MinValue);

                // The installment number as sent. "03" gives 3, written later as "03", and a null
                // parcela gives 1, written as "01". "0" stays 0 here, even though the next line
                // turns it into 1.
                var numeroDaParcelaRv = movimento.parcela?.Trim().To<int>() ?? 1;
                // Zero or negative values are replaced by "1": "0" or "-2" give 1, and "4" gives
                // 4. A null parcela makes the lifted comparison false, so null itself is passed to
                // To<int>().
                var numeroDaParcela = (movimento.parcela?.To<int>() <= 0 ? NumeroUm : movimento.parcela).To<int>();
                // Only produto "C" after trimming is credit. It is classed as parcelled when the
                // installment number is above 1, so installment "02" gives
                // VendaDeCreditoParcelada. Any other value, null included, is debit.
                var tipoDeOperacao = (movimento.produto?.Trim() == "C"
                    ? (numeroDaParcela.To<decimal>() > 1 ? TipoDeOperacao.VendaDeCreditoParcelada : TipoDeOperacao.VendaDeCredito)
                    : TipoDeOperacao.VendaDeDebito);

                // valorTaxaAdministracao goes into this variable, which later fills both discount
                // fields. taxaAntecipacao, parsed below, fills ValorTaxaDeAntecipacao.
                var valorTaxaDeAntecipacao = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorTaxaAdministracao));
                var valorLiquido = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorLiquidoParcela));
                var valorVenda = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorVenda));
                var percentualTaxaAntecipacao = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.taxaAntecipacao));

                // Every date except DataDebitoCredito uses the sale date. An empty autorizacao
                // falls back to codigoProduto. The net value lands in ValorLiquidoDemaisParcelas
                // when the installment number is above 1, and in ValorLiquidoParcela1 otherwise.
                // For example, parcela "02" with net 50 gives 50 and 0.
                var conciliacao = new TransacaoDeCartao
                {
                    DataProcessamento = dataTransacao,
                    DataDebitoCredito = dataCredito,
                    DataTransacaoCv = dataTransacao,
                    DataRvRo = dataTransacao,
                    DataVencimento = dataTransacao,
                    TransacaoId = movimento.nsu,
                    NumeroAutorizacao = string.IsNullOrEmpty(movimento.autorizacao) ? movimento.codigoProduto : movimento.autorizacao.RemovaSimbolos(),
                    StatusTransacao = movimento.status,
                    Operadora = movimento.rede,
                    NumeroDeParcelas = numeroDaParcela,
                    NumeroDaParacelaRv = numeroDaParcelaRv.ToString("00"),
                    NumeroDocNsu = movimento.nsu,
                    NumeroCv = movimento.nsu,
                    ValorTaxaDeAntecipacao = percentualTaxaAntecipacao,
                    ValorLiquido = valorLiquido,
                    ValorVenda = valorVenda,
                    ValorLiquidoDemaisParcelas = numeroDaParcelaRv.To<decimal>() > 1 ? valorLiquido : 0,
                    ValorLiquidoParcela1 =  numeroDaParcelaRv.To<decimal>() > 1 ? 0 : valorLiquido,
                    TipoDeCaptura = movimento.modoCaptura,
                    Bandeira = movimento.bandeira,
                    Produto = movimento.codigoProduto,
                    TipoDeTransacao = movimento.produto,
                    MotivoAjuste = string.Empty,
                    TipoDeAjuste = string.Empty,
                    NumeroPedido = string.Empty,
                    Tid = movimento.tid,
                    PercentualTaxaDeDesconto = valorTaxaDeAntecipacao,
                    ValorTaxaDeDesconto = valorTaxaDeAntecipacao,
                    NumeroDoTerminalCv = string.Empty,
                    NumeroFilial = movimento.codigoEstabelecimento,
                    TipoDeOperacao = tipoDeOperacao,
                    NumeroDoCartao = movimento.numeroCartao,
                    AgenciaCredito = movimento.agencia.MaxLength(10),
                    ContaCredito = movimento.conta,
                    BancoCredito = movimento.banco,
                    TipoDeConciliacao = TipoDeConciliacao.Conciliacao
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(conciliacao);
            }
        }

        /// <summary>
        /// Maps receivable rows, which carry a single credit or debit date and amount instead of
        /// sale details.
        /// </summary>
        private void PreencherDadosDaRespostaRecebiveis(List<DetalhesDeUnidadesRecebiveisV93> sucessoRecebiveisV93)
        {
            foreach (var movimento in sucessoRecebiveisV93)
            {
                // The credit or debit date fills all five date fields of the transaction.
                var dataTransacao = ObterDataFormatada(movimento.dataCreditoDebito, DateTime.MinValue);
                // This check trims produto like the operation type below, so " C" reads the credit
                // amount and is typed as a credit sale.
                var valorLiquidoTransacao = (movimento.produto?.Trim() == "C")
                    ? Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.credito))
                    : Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.debito));

                // Receivables have no parcelled variant: "C" is a credit sale and anything else is
                // a debit sale.
                var tipoDeOperacao = (movimento.produto?.Trim() == "C"
                    ? TipoDeOperacao.VendaDeCredito
                    : TipoDeOperacao.VendaDeDebito);

                // The lot number stands in as TransacaoId, and the same chosen amount fills both
                // ValorLiquido and ValorVenda. historico and tipoProduto carry the adjustment
                // reason and type.
                var conciliacao = new TransacaoDeCartao
                {
                    DataProcessamento = dataTransacao,
                    DataDebitoCredito = dataTransacao,
                    DataTransacaoCv = dataTransacao,
                    DataRvRo = dataTransacao,
                    DataVencimento = dataTransacao,
                    TransacaoId = movimento.numeroLote,
                    NumeroAutorizacao = movimento.codigoProduto,
                    Operadora = movimento.rede,
                    ValorLiquido = valorLiquidoTransacao,
                    ValorVenda = valorLiquidoTransacao,
                    Bandeira = movimento.bandeira,
                    Produto = movimento.codigoProduto,
                    TipoDeTransacao =movimento.produto,
                    MotivoAjuste = movimento.historico,
                    TipoDeAjuste = movimento.tipoProduto,
                    NumeroPedido = string.Empty,
                    NumeroDoTerminalCv = string.Empty,
                    NumeroFilial = movimento.codigoEstabelecimento,
                    TipoDeOperacao = tipoDeOperacao,
                    AgenciaCredito = movimento.agencia.MaxLength(10),
                    ContaCredito = movimento.conta,
                    BancoCredito = movimento.banco,
                    TipoDeConciliacao = TipoDeConciliacao.Conciliacao
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(conciliacao);
            }
        }

        /// <summary>
        /// Maps payment rows to financial-settlement transactions, tying the sale date to the
        /// payment date.
        /// </summary>
        private void PreencherDadosDaRespostaPagamento(List<DetalhesDePagamentoV93> sucessoPagamentoV93)
        {
            foreach (var movimento in sucessoPagamentoV93)
            {
                // The payment date drives the processing, credit and due dates, while the sale
                // date fills the CV and RV dates.
                var dataTransacao = ObterDataFormatada(movimento.dataVenda, DateTime.MinValue);
                var dataPagamento = ObterDataFormatada(movimento.dataPagamento, DateTime.MinValue);

                var numeroDaParcelaRv = movimento.parcela?.Trim().To<int>() ?? 1;
                var numeroDaParcela = (movimento.parcela?.To<int>() <= 0 ? NumeroUm : movimento.parcela).To<int>();
                // A trimmed "C" is a credit receipt, and every other value is a debit receipt.
                var tipoDeOperacao = (movimento.produto?.Trim() == "C" ? TipoDeOperacao.RecebimentoDeCredito : TipoDeOperacao.RecebimentoDeDebito);

                // The paid amount, falling back to the net amount; see ObterValorLiquido.
                var valorVenda = ObterValorLiquido(movimento);
                // The gross amount becomes ValorVenda, while the paid or net amount becomes
                // ValorLiquido.
                var valorTransacao = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorBruto));
                var valorTaxaComissao = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorAdministracao));
                var valorTaxaAntecipacao = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorAntecipacao));

                // Installment splitting follows the sales mapping. The discount percentage comes
                // from taxaAdministracao and the discount value from valorAdministracao.
                var conciliacao = new TransacaoDeCartao
                {
                    DataProcessamento = dataPagamento,
                    DataDebitoCredito = dataPagamento,
                    DataTransacaoCv = dataTransacao,
                    DataRvRo = dataTransacao,
                    DataVencimento = dataPagamento,
                    TransacaoId = movimento.nsu,
                    NumeroAutorizacao = string.IsNullOrEmpty(movimento.autorizacao) ? movimento.codigoProduto : movimento.autorizacao.RemovaSimbolos(),
                    StatusTransacao = movimento.status,
                    Operadora = movimento.rede,
                    NumeroDeParcelas = numeroDaParcela,
                    NumeroDaParacelaRv = numeroDaParcelaRv.ToString("00"),
                    NumeroDocNsu = movimento.nsu,
                    NumeroCv = movimento.nsu,
                    ValorTaxaDeAntecipacao = valorTaxaAntecipacao,
                    ValorLiquido = valorVenda,
                    ValorVenda = valorTransacao,
                    ValorLiquidoDemaisParcelas = numeroDaParcelaRv.To<decimal>() > 1 ? valorVenda : 0,
                    ValorLiquidoParcela1 = numeroDaParcelaRv.To<decimal>() > 1 ? 0 : valorVenda,
                    TipoDeCaptura = movimento.modoCaptura,
                    Bandeira = movimento.bandeira,
                    Produto = movimento.codigoProduto,
                    TipoDeTransacao = movimento.produto,
                    MotivoAjuste = string.Empty,
                    TipoDeAjuste = string.Empty,
                    NumeroPedido = string.Empty,
                    Tid = movimento.tid,
                    PercentualTaxaDeDesconto = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.taxaAdministracao)),
                    ValorTaxaDeDesconto = valorTaxaComissao,
                    NumeroDoTerminalCv = string.Empty,
                    NumeroFilial = movimento.codigoEstabelecimento,
                    TipoDeOperacao = tipoDeOperacao,
                    AgenciaCredito = movimento.agencia.MaxLength(10),
                    ContaCredito = movimento.conta,
                    BancoCredito = movimento.banco,
                    TipoDeConciliacao = TipoDeConciliacao.LiquidacaoFinanceira
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(conciliacao);
            }
        }

        /// <summary>
        /// Uses valorPago only when it is strictly positive: "120.50" is returned as is, while
        /// "0.00" or a negative value falls back to valorLiquido.
        /// </summary>
        private decimal ObterValorLiquido(DetalhesDePagamentoV93 movimento)
        {
            var valorPago = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorPago));
            return valorPago > decimal.Zero ? valorPago : Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valorLiquido));
        }

        /// <summary>
        /// Maps adjustment and fee rows to financial-settlement transactions, with the operation
        /// type chosen by ObterTipoDeOperacaoAjuste.
        /// </summary>
        private void PreencherDadosDaRespostaAjusteETarifa(List<DetalhesDeAjusteETarifaV93> sucessoAjusteETarifaV93)
        {
            foreach (var movimento in sucessoAjusteETarifaV93)
            {
                // Credit or debit date for the processing, credit and due fields. The sale date
                // below fills the CV and RV dates.
                var dataTransacao = ObterDataFormatada(movimento.dataCreditoDebito, DateTime.MinValue);
                var dataVenda = ObterDataFormatada(movimento.dataVenda, DateTime.MinValue);
                // Unlike the other mappings, produto is matched exactly here without trimming, so
                // only "C" reads credito and every other value reads debito.
                var valorLiquidoTransacao = (movimento.produto == "C") ? Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.credito)) : Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.debito));
                // Same rule as in the sales mapping: zero or negative becomes 1.
                // NumeroDaParacelaRv below gets the raw parcela text without padding.
                var numeroDaParcela = (movimento.parcela?.To<int>() <= 0 ? NumeroUm : movimento.parcela).To<int>();

                var conciliacao = new TransacaoDeCartao
                {
                    DataProcessamento = dataTransacao,
                    DataDebitoCredito = dataTransacao,
                    DataTransacaoCv = dataVenda,
                    DataRvRo = dataVenda,
                    DataVencimento = dataTransacao,
                    NumeroDocNsu = movimento.nsu,
                    NumeroCv = movimento.nsu,
                    TransacaoId = movimento.nsu,
                    NumeroAutorizacao = movimento.codigoProduto,
                    Operadora = movimento.rede,
                    ValorLiquido = valorLiquidoTransacao,
                    ValorVenda = valorLiquidoTransacao,
                    Bandeira = movimento.bandeira,
                    Produto = movimento.codigoProduto,
                    TipoDeTransacao = movimento.tipoProduto,
                    MotivoAjuste = movimento.historico,
                    TipoDeAjuste = movimento.tipoProduto,
                    NumeroPedido = string.Empty,
                    Tid = movimento.tid,
                    NumeroDeParcelas = numeroDaParcela,
                    NumeroDaParacelaRv = movimento.parcela,
                    NumeroDoTerminalCv = string.Empty,
                    NumeroFilial = movimento.codigoEstabelecimento,
                    TipoDeOperacao = ObterTipoDeOperacaoAjuste(movimento.produto),
                    AgenciaCredito = movimento.agencia.MaxLength(10),
                    ContaCredito = movimento.conta,
                    BancoCredito = movimento.banco,
                    TipoDeConciliacao = TipoDeConciliacao.LiquidacaoFinanceira
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(conciliacao);
            }
        }

        /// <summary>
        /// A switch on a null string goes to default, so every value except "C" (null, "D" or
        /// anything else) maps to Recebimento.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoAjuste(string produto)
        {
            switch (produto)
            {
                case "C":
                    return TipoDeOperacao.Ajuste;
                case "D":
                    return TipoDeOperacao.Recebimento;
                default:
                    return TipoDeOperacao.Recebimento;
            }
        }

        /// <summary>
        /// Trims the text, keeps it through RetornaSomenteNumeros and RemovaSimbolos, left-pads it
        /// to eight characters with zeros and parses it as yyyyMMdd. A seven-digit "1234567"
        /// becomes "01234567". Null input, or a null from any step, returns dataPadrao.
        /// </summary>
        private DateTime ObterDataFormatada(string dataParaFormatar, DateTime dataPadrao)
        {
            return (dataParaFormatar?.Trim().RetornaSomenteNumeros().RemovaSimbolos()?.PadLeft(8, '0').ConverteStringParaData("yyyyMMdd") ?? default(DateTime?)) ?? dataPadrao;
        }

        /// <summary>
        /// The file name joins the first acquirer contract (or an empty string) and the operation
        /// date as ddMMyyyy, giving "EExtratoV9.03-&lt;contract&gt;-&lt;ddMMyyyy&gt;.json". The
        /// file timestamp is the operation date itself.
        /// </summary>
        private void PreencherHeaderDaConciliacao()
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = $"EExtratoV9.03-{ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty}-{ConciliacaoDeCartao.DataDeOperacao:ddMMyyyy}.json";
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            ConciliacaoDeCartao.DataEHoraDoArquivo = ConciliacaoDeCartao.DataDeOperacao;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Api;
        }

        /// <summary>
        /// Walks the four endpoints in list order and requests every page of each. All successful
        /// pages go into one list, and nothing is returned until every page has been fetched.
        /// </summary>
        protected override object ObterDoWebService()
        {
            const string dataInicioVenda = "dataVendaInicio";
            const string dataFimVenda = "dataVendaFim";
            const string dataInicioPag = "dataPagamentoInicio";
            const string dataFimPag = "dataPagamentoFim";

            var retornoWs = new List<RetornoSucessoEExtratoV93>();
            var tiposRetorno = new List<string>
                {
                    "vendaDetalhada",
                    "pagamento",
                    "ajuste",
                    "recebivel"
                };
            tiposRetorno.ForEach(tipoRetorno =>
            {
                var primeiraRequisicaoPorTipoRetorno = true;
                var paginaAtual = 1;
                var totalPagina = 1;

                // Only vendaDetalhada filters by sale date; the other three endpoints use the
                // payment-date parameters.
                var datainicio = tipoRetorno == "vendaDetalhada" ? dataInicioVenda : dataInicioPag;
                var datafim = tipoRetorno == "vendaDetalhada" ? dataFimVenda : dataFimPag; 

                // totalPagina starts at 1, so at least one request is made per endpoint. The first
                // page then sets the real count: totalPaginas 3 fetches pages 1, 2 and 3, while 0
                // stops after page 1.
                while (paginaAtual <= totalPagina)
                {
                    var retornoPaginado = (IRestResponse)ChamadaWebService(tipoRetorno, paginaAtual, datainicio, datafim);
                    // The raw body is stored before the status check, so an error response is kept
                    // in JsonRetornoApi as well.
                    PreencherJsonRetornoApi(retornoPaginado);

                    // Any status other than 200 aborts the whole download with the body's status
                    // and error. The remaining endpoints are skipped, and pages already collected
                    // are never returned.
                    if (retornoPaginado.StatusCode != HttpStatusCode.OK)
                    {   
                        var retornoErro = new JsonDeserializer().Deserialize<RetornoErroEExtratoV93>(retornoPaginado);
                        throw new Exception(retornoErro.status + " - " + retornoErro.error);
                    }                  

                    var retornoSucesso = new JsonDeserializer().Deserialize<RetornoSucessoEExtratoV93>(retornoPaginado);

                    // Passing the first-request flag lets only page 1 set the page count.
                    ProcessarRetornoWebService(retornoSucesso, retornoWs, ref totalPagina, primeiraRequisicaoPorTipoRetorno);

                    paginaAtual++;
                    primeiraRequisicaoPorTipoRetorno = false;
                }
            });

            return retornoWs;
        }
              

        /// <summary>
        /// Later pages' totalPaginas are ignored. Every page, whatever its contents, is appended to
        /// the shared list.
        /// </summary>
        private void ProcessarRetornoWebService(RetornoSucessoEExtratoV93 retornoSucesso, List<RetornoSucessoEExtratoV93> listaDeRegistros, ref int totalPagina, bool atualizarTotalPagina)
        {
            if (atualizarTotalPagina)
                totalPagina = retornoSucesso.totalPaginas.To<int>();

            listaDeRegistros.Add(retornoSucesso);            
        }

        /// <summary>
        /// Rebuilds the communicator's parameters and headers for one request to the given endpoint
        /// and page, then sends it.
        /// </summary>
        private object ChamadaWebService(string tipoDeRetorno, int paginaAtual, string parametroDataInicio, string parametroDataFim)
        {
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            ComunicadorWebService.WsApi = tipoDeRetorno;
            // The access key falls back to an empty string when WsChaveDeAutorizacao is null. The
            // secret key comes from WsChaveAutorizacaoRawData.
            ComunicadorWebService.WsHeaders["chaveAcesso"] = ComunicadorWebService.WsHeaders.ContainsKey("chaveAcesso") ? ComunicadorWebService.WsHeaders["chaveAcesso"] : (ConciliacaoDeCartao.WsChaveDeAutorizacao ?? "");
            ComunicadorWebService.WsHeaders["chaveSecreta"] = ComunicadorWebService.WsHeaders.ContainsKey("chaveSecreta") ? ComunicadorWebService.WsHeaders["chaveSecreta"] : ConciliacaoDeCartao.WsChaveAutorizacaoRawData;
            ComunicadorWebService.WsHeaders["Content-Type"] = ComunicadorWebService.WsHeaders.ContainsKey("Content-Type") ? ComunicadorWebService.WsHeaders["Content-Type"] : "application/xml";

            // Start and end are both the operation date as yyyy-MM-dd, so each request covers a
            // single day.
            ComunicadorWebService.WsParams[parametroDataInicio] = ComunicadorWebService.WsParams.ContainsKey(parametroDataInicio) ? ComunicadorWebService.WsParams[parametroDataInicio] : ConciliacaoDeCartao.DataDeOperacao.ToString("yyyy-MM-dd");
            ComunicadorWebService.WsParams[parametroDataFim] = ComunicadorWebService.WsParams.ContainsKey(parametroDataFim) ? ComunicadorWebService.WsParams[parametroDataFim] : ConciliacaoDeCartao.DataDeOperacao.ToString("yyyy-MM-dd");
            ComunicadorWebService.WsParams["pagina"] = ComunicadorWebService.WsParams.ContainsKey("pagina") ? ComunicadorWebService.WsParams["pagina"] : (object)paginaAtual;
            return ComunicadorWebService.ObtenhaResposta();
        }

        /// <summary>
        /// Appends one entry per page in request order. A null response or a null Content is stored
        /// as an empty string, so the entries stay aligned with the requests.
        /// </summary>
        private void PreencherJsonRetornoApi(object retorno)
        {
            ConciliacaoDeCartao.JsonRetornoApi.Add(((IRestResponse) retorno)?.Content ?? string.Empty);
        }
    }
}
