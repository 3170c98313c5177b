/*
 * Reads one day's card movements from the acquirer's REST API and turns them into reconciliation
 * transactions. ObterDoWebService queries movement type 1 and then type 2 for each distinct
 * acquirer contract, page by page. It stores every raw response body in JsonRetornoApi and tags
 * each returned record with its movement type in tipoLancamento. ConverterRespostaEmTransacao then
 * clears earlier transactions, fills the header and maps each accepted record to a
 * TransacaoDeCartao. The movement type decides the reconciliation kind, the operation kind and
 * which date serves as the RV/RO date. The state is shared through the inherited
 * ConciliacaoDeCartao and ComunicadorWebService, which each call reconfigures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20
{
    public class RetornoPagSeguroV20 : BaseLeitorDeWebService
    {
        #region Constantes
        private const string NumeroUm = "1";
        #endregion

        #region Construtor
        public RetornoPagSeguroV20()
        {
            // The communicator gets the converter, and the layout supplies the operator code,
            // layout code and adjustment tables used during mapping.
            IConversor conversor = new Conversor();

            ComunicadorWebService = new ComunicadorWebServicePagSeguroV20(conversor);
            LayoutDeConciliacaoDeCartao = new LayoutPagSeguroV20();
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Only a List&lt;DetalhesTransacaoPagSeguroV20&gt;, the type ObterDoWebService returns,
        /// gets mapped; any other object leaves ConciliacaoDeCartao untouched and returns it as is.
        /// </summary>
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object listaDeRegistros)
        {
            switch (listaDeRegistros)
            {
                case List<DetalhesTransacaoPagSeguroV20> lista:
                    PreencherTransacoesDoConciliador(lista);
                    break;
            }

            return ConciliacaoDeCartao;
        }

        private void PreencherTransacoesDoConciliador(List<DetalhesTransacaoPagSeguroV20> listaTransacao)
        {
            // Clearing first keeps repeated conversions on one instance from piling up
            // transactions; the header is filled even for an empty list, because the early return
            // sits in PreencherTransacoesFinanceiras.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            PreencherHeaderDaConciliacao();

            PreencherTransacoesFinanceiras(listaTransacao);
        }

        private void PreencherTransacoesFinanceiras(List<DetalhesTransacaoPagSeguroV20> listaTransacao)
        {
            // An empty list adds nothing and doesn't load the layout tables.
            if (!listaTransacao.Any()) return;


            // Only event types 1, 2, 3, 5 and 6 pass; ObterTipoDeOperacao maps exactly these, so
            // its throwing default branch can't be reached from this loop.
            var tiposDeEventosPermitidos = new List<string> { "6", "5", "3", "2", "1" };
            var listaTipoAjuste = LayoutDeConciliacaoDeCartao.ObterTipoDeAjuste();
            var listaMotivoAjuste = LayoutDeConciliacaoDeCartao.ObterMotivosDeAjustes();
            // Events 2 and 3 are the adjustment events: they are dropped when they come from
            // movement type 1, and otherwise get an adjustment reason, type and value further
            // down.
            var listaTiposDeEventosCreditoIndevidoOuAjustesCredito = new List<string> { "2", "3" };
            // Percorre todas as transações Existentes para entre no IF que converter os dados em uma lista de Transações
            foreach (var movimento in listaTransacao)
            {
                #region ValidacaoDoRegistro

                //Valida se o registro esta várido para o processamento da conciliação 
                if (!tiposDeEventosPermitidos.Contains(movimento.tipo_evento)
                    || string.IsNullOrEmpty(movimento.instituicao_financeira))
                {
                    // Records with any other event type, or with no financial institution (which
                    // later becomes both brand and product), are skipped.
                    continue;
                }

                if (listaTiposDeEventosCreditoIndevidoOuAjustesCredito.Contains(movimento.tipo_evento) && movimento.tipoLancamento == 1)
                {
                    continue;
                }

                #endregion

                #region Extração dos Dados para ler a transação do registro
                var tipoDeOperacao = ObterTipoDeOperacao(movimento);
                // A missing sale date falls back to the operation date; the other missing dates
                // become DateTime.MinValue, and a MinValue RV/RO date later leaves NumeroRvRo
                // unset.
                var dataProcessamento = ObterDataFormatada(movimento.data_venda_ajuste, ConciliacaoDeCartao.DataDeOperacao);
                var dataTransacao = ObterDataFormatada(movimento.data_inicial_transacao, DateTime.MinValue);
                var dataVencimento = ObterDataFormatada(movimento.data_prevista_pagamento, DateTime.MinValue);
                var datadebitoCredito = ObterDataFormatada(movimento.data_movimentacao, DateTime.MinValue);
                // A null installment number counts as 1, and it is later written with two digits,
                // e.g. 3 becomes "03".
                var parcelaCapturada = (movimento.parcela?.Trim() ?? "1").To<int>();
                var quantidadeParcela = movimento.quantidade_parcela;
                // A count of zero or below becomes 1; otherwise the converted count is used. A
                // null count makes the lifted comparison false, so it also takes the second
                // branch.
                var numeroDeParcelas = ((quantidadeParcela!=null) ? quantidadeParcela.To<int>() : (int?)null) <= 0
                    ? "1".To<int>()
                    : movimento.quantidade_parcela.To<int>();
                // Amounts arrive with a dot as separator and are switched to a comma before
                // Convert.ToDecimal, which parses with the current culture.
                var valorLiquido = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valor_liquido_transacao));
                var valorVenda = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valor_total_transacao));
                // Divisor for the per-installment values; a zero count is replaced by 1, so a zero
                // count never reaches the divisions below.
                var numeroDeParcelasCalculada = movimento.quantidade_parcela.To<int>() == 0
                    ? decimal.One.To<int>()
                    : movimento.quantidade_parcela.To<int>();
                // Payment term "U" keeps the full amounts; any other term splits them, e.g. a sale
                // of 300.00 with count 3 gives 100.00 per installment.
                var isPagamentoAVista = movimento.pagamento_prazo.Equals("U");
                var valorLiquidoParcela = isPagamentoAVista
                    ? valorLiquido
                    : valorLiquido / numeroDeParcelasCalculada;
                var valorVendaParcela = isPagamentoAVista
                    ? valorVenda
                    : valorVenda / numeroDeParcelasCalculada;
                // Discount per installment, e.g. 100.00 - 97.00 = 3.00, giving 3 percent. A zero
                // sale value per installment gives a zero percentage.
                var taxaDeDesconto = valorVendaParcela - valorLiquidoParcela;
                var percentualTaxaDeDesconto = valorVendaParcela == decimal.Zero
                    ? decimal.Zero
                    : taxaDeDesconto / valorVendaParcela * 100;
                var valorDaTaxaDeAntecipacao = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.taxa_antecipacao));

                // The stored net becomes the per-installment net when that is positive; a positive
                // anticipation fee then overrides it with the anticipated net amount, so that
                // value wins.
                if (valorLiquidoParcela > decimal.Zero)
                {
                    valorLiquido = valorLiquidoParcela;
                }

                if (valorDaTaxaDeAntecipacao > decimal.Zero)
                    valorLiquido = Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valor_liquido_antecipacao));

                // For any meio_pagamento other than "11" the NSU serves as CV number; for "11" the
                // sale code stripped of symbols is used instead.
                var numeroCv = movimento.meio_pagamento?.Trim() != "11"
                    ? movimento.nsu.Trim()
                    : movimento.codigo_venda.RemovaSimbolos();

                var rastreadorDeTransacao = TipoAgrupadorNaBaixaEnum.Nsu;
                // With no CV number the settlement can't be matched by NSU, so the tracker falls
                // to Nenhum.
                if (string.IsNullOrEmpty((numeroCv)?.Trim()))
                {
                    rastreadorDeTransacao = TipoAgrupadorNaBaixaEnum.Nenhum;
                }

                // The project number is the third underscore-separated part of the sale code, e.g.
                // "x_y_123" gives "123". A null sale code leaves the project number empty.
                var arrayCodigoVenda = movimento.codigo_venda?.Split('_');
                var numeroProjeto = string.Empty;
                if (arrayCodigoVenda?.Length > 2)
                {
                    numeroProjeto = arrayCodigoVenda[2];
                }

                // Fallback when there is no third part: the text from the first "A" onward, passed
                // through SomenteNumeros, becomes the project; an "A" at position 0 is ignored and
                // a null result leaves it empty.
                if (string.IsNullOrEmpty(numeroProjeto) && movimento.codigo_venda?.Contains("A") == true)
                {
                    var index = movimento.codigo_venda.IndexOf("A");
                    if (index>decimal.Zero)
                        numeroProjeto = movimento.codigo_venda.Substring(index).SomenteNumeros()??string.Empty;
                }

                // With no authorization code the raw sale code is used; NumeroDocNsu below falls
                // back to this value when the CV number is empty.
                var numeroAutorizacao = string.IsNullOrEmpty(movimento.codigo_autorizacao)
                    ? movimento.codigo_venda
                    : movimento.codigo_autorizacao.RemovaSimbolos();
                #endregion

                // The RV/RO date is the transaction date for movement type 1 and the debit/credit
                // date otherwise. Installment 1 puts its net in ValorLiquidoParcela1, while a
                // later installment such as 2 puts it in ValorLiquidoDemaisParcelas and zero in
                // the other. Tid is filled only when meio_pagamento is "11".
                var transacao = new TransacaoDeCartao
                {
                    TipoDeConciliacao = ObterTipoDeConsolidacao(movimento),
                    TipoDeOperacao = tipoDeOperacao,
                    DataProcessamento = dataProcessamento,
                    DataDebitoCredito = datadebitoCredito,
                    DataTransacaoCv = dataTransacao,
                    DataRvRo = movimento.tipoLancamento==1 ? dataTransacao : datadebitoCredito,
                    DataVencimento = dataVencimento,
                    TransacaoId = movimento.codigo_transacao.Trim(),
                    StatusTransacao = movimento.tipo_evento, // Tipo de movimento
                    Operadora = "022",
                    IdentificadoNaBaixaPor = rastreadorDeTransacao,
                    NumeroDeParcelas = numeroDeParcelas, // Número de Parcelas
                    NumeroDaParacelaRv = parcelaCapturada.ToString("00"), //Numero que a pagseguro retorna da lá
                    NumeroAutorizacao = numeroAutorizacao,
                    NumeroDocNsu = !string.IsNullOrEmpty(numeroCv) ? numeroCv : numeroAutorizacao,
                    NumeroCv = numeroCv,
                    NumeroFilial = (movimento.estabelecimento)?.Trim(),
                    ValorTaxaDeAntecipacao = valorDaTaxaDeAntecipacao,
                    ValorLiquido = valorLiquido,
                    ValorVenda = valorVenda,
                    ValorLiquidoDemaisParcelas = (decimal)parcelaCapturada > decimal.One ? valorLiquidoParcela : 0,
                    ValorLiquidoParcela1 =(decimal)parcelaCapturada > decimal.One ? 0 : valorLiquidoParcela,
                    ValorTaxaDeDesconto = taxaDeDesconto,
                    PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                    Bandeira = (movimento.instituicao_financeira)?.Trim().ToUpper(),
                    TipoDeCaptura = movimento.meio_captura,
                    Produto = (movimento.instituicao_financeira)?.Trim().ToUpper(),
                    MotivoAjuste = string.Empty,
                    TipoDeAjuste = string.Empty,
                    ResumoId = movimento.movimento_api_codigo.Trim(),
                    TipoDeTransacao = movimento.tipo_transacao,
                    NumeroPedido = movimento.codigo_venda,
                    NumeroDoTerminalCv = movimento.numero_serie_leitor,
                    Tid = (movimento.meio_pagamento)?.Trim() == "11" ? movimento.tx_id?.Trim() : string.Empty,
                    Projeto = numeroProjeto
                };

                // NumeroRvRo is the RV/RO date written as yyyyMMdd, and it stays unset when that
                // date is missing.
                if (transacao.DataRvRo != DateTime.MinValue)
                    transacao.NumeroRvRo = transacao.DataRvRo.ToString("yyyyMMdd");

                // The event code is matched against the codes in both layout tables, and no match
                // gives a null description. The adjustment value is the stored net when positive,
                // otherwise the per-installment net.
                if (listaTiposDeEventosCreditoIndevidoOuAjustesCredito.Contains(movimento.tipo_evento))
                {
                    transacao.MotivoAjuste = listaMotivoAjuste.FirstOrDefault(x => x.Codigo == movimento.tipo_evento)?.Descricao;
                    transacao.TipoDeAjuste =listaTipoAjuste.FirstOrDefault(x => x.Codigo == movimento.tipo_evento)?.Descricao;
                    transacao.ValorAjuste = valorLiquido > decimal.Zero ? valorLiquido : valorLiquidoParcela;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        /// <summary>
        /// Reduces the text through the extension calls, pads it to 8 characters with leading zeros
        /// and parses it as yyyyMMdd. A null input, or a null from the chain, yields dataPadrao.
        /// </summary>
        private DateTime ObterDataFormatada(string dataParaFormatar, DateTime dataPadrao)
        {
            return dataParaFormatar?.Trim().RetornaSomenteNumeros().RemovaSimbolos()?.PadLeft(8, '0').ConverteStringParaData("yyyyMMdd") ?? dataPadrao;
        }

        /// <summary>
        /// For event 1 a quantity of exactly "0" means an anticipated item:
        /// TituloDeDebitoAntecipado for movement type 1, otherwise CarneDeParcelaAntecipada. Other
        /// event 1 records from type 1 are VendaRotativa above one installment and VendaAtacado
        /// otherwise. From type 2 they are AntecipacaoAutomatica with a positive anticipation fee,
        /// else AntecipacaoManual.
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacao(DetalhesTransacaoPagSeguroV20 movimento)
        {
            switch (movimento.tipo_evento)
            {
                case "6":
                    return TipoDeOperacao.TituloDeAjuste;
                case "5":
                    return TipoDeOperacao.CreditoIndevido;
                case "3":
                    return TipoDeOperacao.CancelamentoCreditoIndevido;
                case "2":
                    return TipoDeOperacao.CancelamentoAjuste;
                case "1":
                    switch (movimento.quantidade_parcela)
                    {
                        case "0":
                            //Cv
                            return movimento.tipoLancamento == 1
                                ? TipoDeOperacao.TituloDeDebitoAntecipado
                                : TipoDeOperacao.CarneDeParcelaAntecipada;
                    }

                    return movimento.tipoLancamento == 1
                        ? (decimal)movimento.quantidade_parcela.To<int>() > decimal.One ? TipoDeOperacao.VendaRotativa : TipoDeOperacao.VendaAtacado
                        : movimento.tipoLancamento == 2 &&
                          Convert.ToDecimal(EstencoesParaStrings.TrocarPontoPorVirgula(movimento.taxa_antecipacao)) >
                          decimal.Zero
                            ? TipoDeOperacao.AntecipacaoAutomatica
                            : TipoDeOperacao.AntecipacaoManual;
                default:
                    // An unknown event type aborts the whole conversion rather than skipping the
                    // record.
                    throw new Exception(
                        @"Erro na tentativa de converter o tipo de Evento[" + movimento.tipo_evento + @"]");
            }
        }

        /// <summary>
        /// Movement type 1 maps to TresTrilhas; type 2 and any other value map to AgendaRecebiveis.
        /// </summary>
        private static TipoDeConciliacao ObterTipoDeConsolidacao(DetalhesTransacaoPagSeguroV20 movimento)
        {
            switch (movimento.tipoLancamento)
            {
                case 1:
                    return TipoDeConciliacao.TresTrilhas;
                default:
                    return TipoDeConciliacao.AgendaRecebiveis;
            }
        }

        private void PreencherHeaderDaConciliacao()
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            // Only the first contract goes into the name, or empty when there is none, followed by
            // the operation date as ddMMyyyy.
            ConciliacaoDeCartao.NomeDoArquivo = $@"PagSeguroV2.01-{
                    ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty
                }-{ConciliacaoDeCartao.DataDeOperacao:ddMMyyyy}.json";
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            // The file timestamp is the operation date, not the current time.
            ConciliacaoDeCartao.DataEHoraDoArquivo = ConciliacaoDeCartao.DataDeOperacao;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Api;
        }
        #endregion
        #region LeituraDeRetornoDoAdquirente
        /// <summary>
        /// Runs movement type 1 for all contracts before type 2, and grouping by value queries
        /// duplicate contracts once. The page counter and total both start at 1 so the first page
        /// is always requested, and the real total comes from that first successful page.
        /// </summary>
        protected override object ObterDoWebService()
        {
            var listaDeRegistros = new List<DetalhesTransacaoPagSeguroV20>();
            var tipoMovimentoList = new List<int> { 1, 2 };

            foreach (var tipoMovimento in tipoMovimentoList)
            {
                foreach (var contratosAdquirente in ConciliacaoDeCartao.ContratosAdquirente.GroupBy(c => c))
                {
                    var atualizarTotalPagina = true;
                    var paginaAtual = 1;
                    var totalPagina = 1;

                    while (paginaAtual <= totalPagina)
                    {
                        var retornoApi = (IRestResponse)ChamadaWebService(paginaAtual, tipoMovimento, contratosAdquirente.Key);

                        // Each response body is recorded before the status check, so error bodies
                        // also end up in JsonRetornoApi.
                        PreencherJsonRetornoApi(retornoApi);

                        if (retornoApi.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            var retornoErro = new JsonDeserializer()
                                .Deserialize<RetornoErroPagSeguroV20>(retornoApi);

                            // A group holding a single contract throws on a non-OK response;
                            // otherwise the remaining pages of that contract are skipped.
                            if (contratosAdquirente.ToList().Count == 1)
                            {
                                throw new Exception(retornoErro.code + " - " + retornoErro.message);
                            }

                            // This break leaves only the current contract's page loop; the next
                            // contract and the next movement type still run.
                            break;
                        }
                        else
                        {
                            var retornoSucesso = new JsonDeserializer()
                                .Deserialize<RetornoSucessoPagSeguroV20>(retornoApi);

                            ProcessarRetornoWebService(
                                retornoSucesso,
                                listaDeRegistros,
                                ref totalPagina,
                                atualizarTotalPagina,
                                tipoMovimento
                            );

                            // Advances after each successful page; clearing the flag keeps the
                            // page total fixed after the first page.
                            paginaAtual++;
                            atualizarTotalPagina = false;
                        }
                    }
                }
            }

            return listaDeRegistros;
        }

        private void ProcessarRetornoWebService(RetornoSucessoPagSeguroV20 retornoSucesso,
            List<DetalhesTransacaoPagSeguroV20> listaDeRegistros, ref int totalPagina, bool atualizarTotalPagina, int tipoLancamento)
        {
            // totalPagina is passed by ref, so setting it here moves the caller's loop bound, and
            // this happens only when the flag is set.
            if (atualizarTotalPagina) totalPagina = retornoSucesso.pagination.totalPages.To<int>();

            if (!retornoSucesso.detalhes.Any()) return;

            // The movement type is stamped on every record because the mapping later chooses the
            // operation, reconciliation kind and dates from it.
            retornoSucesso.detalhes.ForEach(d => { d.tipoLancamento = tipoLancamento; });
            listaDeRegistros.AddRange(retornoSucesso.detalhes);
        }

        /// <summary>
        /// Builds HTTP Basic credentials as the UTF-8 Base64 of contract, colon, authorization key;
        /// e.g. contract "C1" with key "K" encodes "C1:K".
        /// </summary>
        private object ChamadaWebService(int paginaAtual, int tipoMovimento, string contratoAdquirente)
        {
            var encoding = System.Text.Encoding.UTF8;
            var toEncode = contratoAdquirente + ":" + ConciliacaoDeCartao.WsChaveDeAutorizacao;
            var basicUserAndPass = Convert.ToBase64String(encoding.GetBytes(toEncode));

            // The communicator is shared across calls, so params and headers are cleared first;
            // otherwise each call would add a second Authorization header.
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            // The query carries the operation date as yyyy-MM-dd, the page number, a page size of
            // 1000 and the movement type.
            ComunicadorWebService.WsApi = $@"movimentos?dataMovimento={ConciliacaoDeCartao.DataDeOperacao:yyyy-MM-dd}" +
                                          $@"&pageNumber={paginaAtual}&pageSize={"1000"}&tipoMovimento={tipoMovimento}";

            ComunicadorWebService.WsHeaders.Add("accept", "application/json");
            ComunicadorWebService.WsHeaders.Add("Authorization", "Basic "+basicUserAndPass);

            return ComunicadorWebService.ObtenhaResposta();
        }

        private void PreencherJsonRetornoApi(object retorno)
        {
            // A response that isn't an IRestResponse, or that has null content, is stored as an
            // empty string, so there is still one entry per call.
            var resposta = retorno as IRestResponse;

            ConciliacaoDeCartao.JsonRetornoApi.Add(resposta?.Content ?? string.Empty);
        }
        #endregion
    }
}
