/*
 * Fetches PagSeguro conciliation data through the V20 communicator and turns it into card
 * transactions on ConciliacaoDeCartao. ObterDoWebService walks movement types 1 (transactional)
 * and 2 (financial), then each distinct contract, then each page. Every raw body is stored in
 * JsonRetornoApi, and every returned row is collected with its tipoLancamento stamped.
 * ConverterRespostaEmTransacao accepts that list, clears the existing transactions, fills the
 * header and maps each accepted row to a TransacaoDeCartao. The communicator's header and
 * parameter dictionaries are shared state, which is why each call resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20.Retorno;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao30.Retorno;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao30
{
    public class RetornoPagSeguroV30 : BaseLeitorDeWebService
    {
        /// <summary>
        /// Compared with quantidade_parcelas: zero instalments marks a debit sale in
        /// ObterTipoDeOperacao.
        /// </summary>
        private const string NumeroZero = "0";
        private const string NumeroUm = "1";
        /// <summary>
        /// Transaction type written for rows whose quantidade_parcelas is exactly "0".
        /// </summary>
        private const string TransacaoDebito = "2";

        /// <summary>
        /// Wires a new Conversor into the V20 communicator and uses LayoutPagSeguroV30 for the
        /// layout code, the operator code and the adjustment tables.
        /// </summary>
        public RetornoPagSeguroV30()
        {
            IConversor conv = new Conversor();
            this.ComunicadorWebService = new ComunicadorWebServicePagSeguroV20(conv);
            this.LayoutDeConciliacaoDeCartao = new LayoutPagSeguroV30();
        }

        /// <summary>
        /// Processa o retorno da conciliação recebido pela API PagBank
        /// </summary>
        /// <param name="listaDeRegistros">Lista desserializada com os dados retornados pela API</param>
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object listaDeRegistros)
        {
            // Any other object, null included, leaves the transactions as they are and returns the
            // current ConciliacaoDeCartao unchanged.
            if (listaDeRegistros is List<DetalhesTransacaoPagSeguroV30> dadosPagSeguro)
                this.PreencherTransacoesDoConciliador(dadosPagSeguro);

            return this.ConciliacaoDeCartao;
        }

        #region Métodos de conversão da resposta oficial de conciliação

        /// <summary>
        /// Efetua a conversão dos dados recebidos na API
        /// </summary>
        /// <param name="listaTransacao">Lista desserializada com os dados retornados pela API</param>
        private void PreencherTransacoesDoConciliador(List<DetalhesTransacaoPagSeguroV30> listaTransacao)
        {
            // Clearing first makes each conversion replace the earlier results instead of
            // appending to them; the header is filled even when the list turns out empty.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            this.PreencherHeaderDaConciliacao();
            PreencherTransacoesFinanceiras(listaTransacao);
        }

        /// <summary>
        /// Processa o retorno da API e preenche a lista de transações financeiras oficiais
        /// </summary>
        /// <param name="listaTransacao">Retorno da API com as transações processadas na adquirente [API = 1 | FINANCEIRO = 2]</param>
        private void PreencherTransacoesFinanceiras(List<DetalhesTransacaoPagSeguroV30> listaTransacao)
        {
            if (!listaTransacao.Any()) return;

            // Accepted event codes; rows with any other tipo_evento are skipped below, so the
            // default branch of ObterTipoDeOperacao is never reached from this loop.
            List<string> tiposTransacoesValidas = new List<string>()
            {
                "6",
                "5",
                "3",
                "2",
                "1",
            };
            List<TipoAjusteCartao> tipoAjustes = LayoutDeConciliacaoDeCartao.ObterTipoDeAjuste();
            List<MotivoAjusteCartao> motivoAjustes = LayoutDeConciliacaoDeCartao.ObterMotivosDeAjustes();
            // Codes "2" (Estorno) and "3" (Cancelamento) are adjustments: they receive
            // descriptions from the layout tables and a ValorAjuste.
            List<string> tiposDeAjustes = new List<string>
            {
                "2",
                "3"
            };

            foreach (DetalhesTransacaoPagSeguroV30 movimento in listaTransacao)
            {
                // Rows without instituicao_financeira are skipped as well, because it supplies
                // Bandeira and Produto.
                if (!tiposTransacoesValidas.Contains(movimento.tipo_evento)
                    || string.IsNullOrEmpty(movimento.instituicao_financeira))
                    continue;

                // Adjustments that arrived through the transactional query are dropped, so an
                // adjustment is taken only from financial rows.
                if (tiposDeAjustes.Contains(movimento.tipo_evento)
                    && movimento.tipoLancamento == 1)
                    continue;

                TipoDeOperacao tipoDeOperacao = ObterTipoDeOperacao(movimento);
                // The processing date falls back to DataDeOperacao when the text is null; the
                // other three dates fall back to DateTime.MinValue.
                DateTime dataProcessamento = ObterDataFormatada(movimento.data_venda_ajuste,
                    ConciliacaoDeCartao.DataDeOperacao);
                DateTime dataTransacaoCv = ObterDataFormatada(movimento.data_inicial_transacao, DateTime.MinValue);
                DateTime dataVencimento = ObterDataFormatada(movimento.data_prevista_pagamento, DateTime.MinValue);
                DateTime dataDeMovimentacao = ObterDataFormatada(movimento.data_movimentacao, DateTime.MinValue);
                // A null parcela counts as 1; the value is later formatted as two digits, so "3"
                // becomes "03".
                int numeroParcelaRv = (movimento.parcela?.Trim() ?? "1").To<int>();
                string quantidadeParcelas = movimento.quantidade_parcelas;
                // A count of zero or less gives 1: for example, "0" gives 1 and "4" gives 4.
                int numeroDeParcelas = quantidadeParcelas?.To<int>() <= 0M
                    ? NumeroUm.To<int>()
                    : movimento.quantidade_parcelas.To<int>();

                // Amount text goes through TrocarPontoPorVirgula and is then parsed by
                // Convert.ToDecimal, which uses the current culture's separators.
                decimal valorLiquido = Convert.ToDecimal(
                    EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valor_liquido_transacao));
                decimal valorVenda = Convert.ToDecimal(
                    EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valor_total_transacao));
                // Zero becomes 1, and any other value is kept, so the per-instalment divisions
                // below never divide by zero.
                int quantidadeParcelasDaVenda =
                    (decimal)movimento.quantidade_parcelas.To<int>() == 0M
                        ? 1M.To<int>()
                        : movimento.quantidade_parcelas.To<int>();
                // "U" keeps the amounts whole; any other value splits them per instalment.
                // Example: sale 100, net 94, two instalments gives 50 and 47, a discount of 3 and
                // a rate of 6%.
                bool pagToInfoAVista = movimento.pagamento_prazo.Equals("U");
                decimal valorLiquidoDemaisParcelas = pagToInfoAVista ? valorLiquido : valorLiquido / quantidadeParcelasDaVenda;
                decimal valorRemanescenteDaVencia = pagToInfoAVista ? valorVenda : valorVenda / quantidadeParcelasDaVenda;
                decimal valorTaxaDeDesconto = valorRemanescenteDaVencia - valorLiquidoDemaisParcelas;
                // A zero sale value gives a zero rate.
                decimal percentualTaxaDeDesconto = valorRemanescenteDaVencia == 0M
                    ? 0M
                    : (valorTaxaDeDesconto / valorRemanescenteDaVencia) * 100;
                decimal valorTaxaDeAntecipacao = Convert.ToDecimal(
                    EstencoesParaStrings.TrocarPontoPorVirgula(movimento.taxa_antecipacao));

                // When the per-instalment net value is positive, it replaces the full net amount.
                if (valorLiquidoDemaisParcelas > 0)
                    valorLiquido = valorLiquidoDemaisParcelas;

                // A positive anticipation fee overrides the net amount with the anticipated net
                // value.
                if (valorTaxaDeAntecipacao > 0)
                    valorLiquido = Convert.ToDecimal(
                        EstencoesParaStrings.TrocarPontoPorVirgula(movimento.valor_liquido_antecipacao));

                // For payment method "11", the document number is codigo_venda with symbols
                // removed; otherwise it is the trimmed nsu.
                string numeroDocNsu = movimento.meio_pagamento?.Trim() != "11"
                    ? movimento.nsu.Trim()
                    : ExtensoesDeString.RemovaSimbolos(movimento.codigo_venda);

                TipoAgrupadorNaBaixaEnum identificacaoNaBaixa = TipoAgrupadorNaBaixaEnum.NossoNumero;
                // Without a document number, the settlement step matches the row between
                // spreadsheets instead of by NossoNumero.
                if (string.IsNullOrEmpty(numeroDocNsu?.Trim()))
                {
                    identificacaoNaBaixa = TipoAgrupadorNaBaixaEnum.EntrePlanilhas;
                }

                // The project number is the third '_' part of codigo_venda: for example, "a_b_123"
                // gives "123".
                string[] codigoVendaSpliter = movimento.codigo_venda?.Split(new[] { '_' });
                string numeroDoProjeto = string.Empty;
                if (codigoVendaSpliter?.Length > 2)
                {
                    numeroDoProjeto = codigoVendaSpliter[2];
                }

                // Failing that, the text from the first 'A' onwards goes through SomenteNumeros;
                // an 'A' in the first position is ignored.
                if (string.IsNullOrEmpty(numeroDoProjeto) && movimento.codigo_venda?.Contains("A") == true)
                {
                    int indiceCaracterA = movimento.codigo_venda.IndexOf("A");
                    if (indiceCaracterA > 0)
                    {
                        numeroDoProjeto = movimento.codigo_venda?.Substring(indiceCaracterA)?.SomenteNumeros() ?? string.Empty;
                    }
                }

                // An empty authorization code falls back to codigo_venda.
                string numeroAutorizacao = string.IsNullOrEmpty(movimento.codigo_autorizacao)
                    ? movimento.codigo_venda
                    : ExtensoesDeString.RemovaSimbolos(movimento.codigo_autorizacao);

                // Exactly "0" instalments forces the debit transaction type "2"; otherwise the
                // API's tipo_transacao is kept.
                string tipoTransacao = movimento.quantidade_parcelas == "0"
                    ? TransacaoDebito
                    : movimento.tipo_transacao;

                // Transactional rows date the RV/RO by the sale date and financial rows by the
                // movement date. Instalment 1 fills ValorLiquidoParcela1, and later instalments
                // fill ValorLiquidoDemaisParcelas. NumeroDocNsu falls back to the authorization
                // number.
                TransacaoDeCartao transacaoFinanceira = new TransacaoDeCartao()
                {
                    TipoDeConciliacao = ObterTipoDeConsolidacao(movimento),
                    TipoDeOperacao = tipoDeOperacao,
                    DataProcessamento = dataProcessamento,
                    DataDebitoCredito = dataDeMovimentacao,
                    DataTransacaoCv = dataTransacaoCv,
                    DataRvRo = movimento.tipoLancamento == 1 ? dataTransacaoCv : dataDeMovimentacao,
                    DataVencimento = dataVencimento,
                    TransacaoId = movimento.codigo_transacao.Trim(),
                    StatusTransacao = movimento.tipo_evento,
                    Operadora = "022",
                    IdentificadoNaBaixaPor = identificacaoNaBaixa,
                    NumeroDeParcelas = numeroDeParcelas,
                    NumeroDaParacelaRv = numeroParcelaRv.ToString("00"),
                    NumeroAutorizacao = numeroAutorizacao,
                    NumeroDocNsu = !string.IsNullOrEmpty(numeroDocNsu) ? numeroDocNsu : numeroAutorizacao,
                    NumeroCv = numeroDocNsu,
                    NumeroFilial = movimento.estabelecimento?.Trim(),
                    ValorTaxaDeAntecipacao = valorTaxaDeAntecipacao,
                    ValorLiquido = valorLiquido,
                    ValorVenda = valorVenda,
                    ValorLiquidoDemaisParcelas = numeroParcelaRv > 1 ? valorLiquidoDemaisParcelas : 0M,
                    ValorLiquidoParcela1 = numeroParcelaRv > 1 ? 0m : valorLiquidoDemaisParcelas,
                    ValorTaxaDeDesconto = valorTaxaDeDesconto,
                    PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                    Bandeira = movimento.instituicao_financeira?.Trim()?.ToUpper(),
                    TipoDeCaptura = movimento.meio_captura,
                    Produto = movimento.instituicao_financeira?.Trim()?.ToUpper(),
                    MotivoAjuste = string.Empty,
                    TipoDeAjuste = string.Empty,
                    ResumoId = movimento.movimento_api_codigo.Trim(),
                    TipoDeTransacao = tipoTransacao,
                    NumeroPedido = movimento.codigo_venda,
                    NumeroDoTerminalCv = movimento.numero_serie_leitor,
                    Tid = movimento.meio_pagamento?.Trim() == "11"
                        ? movimento.tx_id?.Trim()
                        : movimento.tid?.Trim(),
                    Projeto = numeroDoProjeto
                };

                // NumeroRvRo is the RV/RO date as eight digits (yyyyMMdd); it stays unset when the
                // date is DateTime.MinValue.
                if (transacaoFinanceira.DataRvRo != DateTime.MinValue)
                    transacaoFinanceira.NumeroRvRo = transacaoFinanceira.DataRvRo.ToString("yyyyMMdd");

                // Adjustment descriptions are looked up by event code; a code missing from a
                // layout table leaves that description null.
                if (tiposDeAjustes.Contains(movimento.tipo_evento))
                {
                    transacaoFinanceira.MotivoAjuste = motivoAjustes
                        .FirstOrDefault(x => x.Codigo == movimento.tipo_evento)?.Descricao;

                    transacaoFinanceira.TipoDeAjuste = tipoAjustes
                        .FirstOrDefault(x => x.Codigo == movimento.tipo_evento)?.Descricao;

                    // The adjustment value is the final net amount when it is positive, otherwise
                    // the per-instalment net value.
                    transacaoFinanceira.ValorAjuste = valorLiquido > 0 ? valorLiquido : valorLiquidoDemaisParcelas;
                }

                this.ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoFinanceira);
            }
        }

        /// <summary>
        /// Obtém datas formatadas recuperando nullable de datas
        /// </summary>
        /// <param name="dataParaFormatar">Data que será convertida para Datetime</param>
        /// <param name="dataPadrao">A Data padrão que será aplicada(default da classe BaseLayout: BaseLayout.ConciliacaoDeCartao.DataDeOperacao)</param>
        private DateTime ObterDataFormatada(string dataParaFormatar, DateTime dataPadrao)
        {
            // Keeps the digits, left-pads them with zeros to eight characters and parses them as
            // yyyyMMdd; a null input returns dataPadrao.
            DateTime dataFormatada = dataParaFormatar?.Trim().RetornaSomenteNumeros().RemovaSimbolos()?.PadLeft(8, '0').ConverteStringParaData("yyyyMMdd") ?? dataPadrao;
            return dataFormatada;
        }

        /// <summary>
        /// Verificar o tipo de transacáo do Retorno
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacao(DetalhesTransacaoPagSeguroV30 movimento)
        {
            // Code "1" branches further: with zero instalments it is a debit (Rv for transactional
            // rows, Ro otherwise). Transactional rows with more than one instalment are
            // ParceladoCpRv, otherwise AvistaCpRv. Financial rows with a positive anticipation fee
            // are AntecipacaoCvRv, and all remaining rows are AntecipacaoCvRo.
            switch (movimento.tipo_evento)
            {
                case "6":
                    return TipoDeOperacao.AntecipacaoCancelada;
                case "5":
                    return TipoDeOperacao.Ajustedecredito;
                case "3":
                    return TipoDeOperacao.Cancelamento;
                case "2":
                    return TipoDeOperacao.Estorno;
                case "1":
                    if (movimento.quantidade_parcelas == NumeroZero)
                        return movimento.tipoLancamento == 1
                            ? TipoDeOperacao.DebitoCpRv
                            : TipoDeOperacao.DebitoCpRo;
                    return movimento.tipoLancamento == 1 ?
                        movimento.quantidade_parcelas.To<int>() > 1 ? TipoDeOperacao.ParceladoCpRv : TipoDeOperacao.AvistaCpRv
                        : movimento.tipoLancamento == 2
                        && Convert.ToDecimal(
                        EstencoesParaStrings.TrocarPontoPorVirgula(movimento.taxa_antecipacao)) > 0
                            ? TipoDeOperacao.AntecipacaoCvRv
                            : TipoDeOperacao.AntecipacaoCvRo;
                default:
                    throw new Exception($"Erro na tentativa de converter o tipo de Evento[{movimento.tipo_evento}]");
            }
        }

        /// <summary>
        /// Obtém o enum o tipo da transação
        /// </summary>
        /// <param name="movimento"></param>
        private static TipoDeConciliacao ObterTipoDeConsolidacao(DetalhesTransacaoPagSeguroV30 movimento)
        {
            // tipoLancamento 1 maps to API; every other value maps to Financeiro.
            return movimento.tipoLancamento switch
            {
                1 => TipoDeConciliacao.API,
                _ => TipoDeConciliacao.Financeiro
            };
        }
        #endregion

        /// <summary>
        /// Preenche o cabeçalho geral da conciliação
        /// </summary>
        private void PreencherHeaderDaConciliacao()
        {
            this.ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = this.LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            this.ConciliacaoDeCartao.Operadora = this.LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            // The file name uses the first contract and the operation date as ddMMyyyy; with no
            // contracts, the contract part is empty, giving "PagSeguroV3.00--<date>.json".
            this.ConciliacaoDeCartao.NomeDoArquivo = $"{string.Format("PagSeguroV3.00-{0}-{1:ddMMyyyy}.json", ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty, this.ConciliacaoDeCartao.DataDeOperacao)}";
            this.ConciliacaoDeCartao.TipoDeConciliacao = this.LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            this.ConciliacaoDeCartao.DataEHoraDoArquivo = ConciliacaoDeCartao.DataDeOperacao;
            this.ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.WebServices;
        }
        #region Conexão com a API
        /// <summary>
        /// Efetua a chamada na API para a busca dos dados
        /// </summary>
        protected override object ObterDoWebService()
        {
            // Collects rows from both movement types and every contract into one list, which
            // ConverterRespostaEmTransacao later consumes.
            List<DetalhesTransacaoPagSeguroV30> listaDeRegistros = new List<DetalhesTransacaoPagSeguroV30>();
            List<int> tipoLancamento = new List<int>() { 1, 2 };
            foreach (var tipoMovimento in tipoLancamento)
            {
                // Grouping by the contract itself visits each distinct contract once; the group
                // size is how many times that contract appears in the list.
                foreach (var contratoPorId in this.ConciliacaoDeCartao.ContratosAdquirente.GroupBy(c => c))
                {
                    bool atualizarTotalPagina = true;
                    // totalPagina starts at 1 so that the first page is always requested; it is
                    // replaced only from the first page's paging data.
                    int paginaAtual = 1, totalPagina = 1;
                    while (paginaAtual <= totalPagina)
                    {
                        var retorno = (IRestResponse)this.ChamadaWebService(paginaAtual, tipoMovimento, contratoPorId.Key);

                        // The raw body is stored before the status check, so error bodies are kept
                        // as well.
                        PreencherJsonRetornoApi(retorno);

                        if (retorno.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            var erro = new JsonDeserializer().Deserialize<RetornoErroPagSeguroV30>(retorno);
                            // A contract listed once raises an exception with the API's code and
                            // message; a contract listed more than once just stops paging and the
                            // loop moves on.
                            if (contratoPorId.ToList().Count == 1)
                            {
                                throw new Exception($"{erro.code} - {erro.message}");
                            }
                            break;
                        }
                        else
                        {
                            var retornoSucesso = new JsonDeserializer().Deserialize<RetornoSucessoPagSeguroV30>(retorno);
                            ProcessarRetornoWebService(retornoSucesso, listaDeRegistros, ref totalPagina, atualizarTotalPagina, tipoMovimento);
                            paginaAtual++;
                            atualizarTotalPagina = false;
                        }
                    }
                }
            }

            return listaDeRegistros;
        }

        private void ProcessarRetornoWebService(RetornoSucessoPagSeguroV30 retornoSucesso, List<DetalhesTransacaoPagSeguroV30> listaDeRegistros, ref int totalPagina, bool atualizarTotalPagina, int tipoLancamento)
        {
            // Only the first page sets the page count, for example totalPages "3" gives three
            // requests for that contract and type.
            if (atualizarTotalPagina)
                totalPagina = retornoSucesso.pagination.totalPages.To<int>();

            if (!retornoSucesso.detalhes.Any()) return;

            // Stamps each row with the query type so that later mapping can tell transactional
            // rows from financial ones.
            retornoSucesso.detalhes.ForEach(d => d.tipoLancamento = tipoLancamento);
            listaDeRegistros.AddRange(retornoSucesso.detalhes);
        }

        /// <summary>
        /// Consolida os parâmetros e efetua a comunicação com o webservice
        /// </summary>
        /// <param name="paginaAtual">Número da página atual que será convertida a lista</param>
        /// <param name="tipoMovimento">Tipo do movimento[1 - Transacional ou 2 - Financeiro]</param>
        private object ChamadaWebService(int paginaAtual, int tipoMovimento, string contratoAdquirente)
        {
            Encoding encoding = Encoding.UTF8;
            string credenciais = $"{contratoAdquirente}:{this.ConciliacaoDeCartao.WsChaveDeAutorizacao}";
            // Basic authentication: the contract and the authorization key, joined by ':', are
            // UTF-8 encoded and then Base64 encoded.
            string credentialUserToken = Convert.ToBase64String(encoding.GetBytes(credenciais));
            string aliasTipoMovimento = this.ObterTipoDeMovimento(tipoMovimento);

            // The communicator keeps its dictionaries between calls, so they are emptied before
            // each page's request.
            this.ComunicadorWebService.WsParams.Clear();
            this.ComunicadorWebService.WsHeaders.Clear();
            this.ComunicadorWebService.WsBaseUri = this.ConciliacaoDeCartao.WsUrl;
            // Builds a path such as "transactional/yyyy-MM-dd?pageNumber=1&pageSize=1000", with up
            // to 1000 rows per page.
            this.ComunicadorWebService.WsApi = $"{string.Format("{0}/{1:yyyy-MM-dd}", aliasTipoMovimento, this.ConciliacaoDeCartao.DataDeOperacao)}" + string.Format("?pageNumber={0}&pageSize={1}", /* filtro de paginação*/ paginaAtual, /* filtro de paginação*/ "1000");
            this.ComunicadorWebService.WsHeaders.Add("accept", "application/json");
            this.ComunicadorWebService.WsHeaders.Add("Authorization", "Basic " + credentialUserToken);
            return this.ComunicadorWebService.ObtenhaResposta();
        }

        /// <summary>
        /// Opções:API transational e financial
        /// </summary>
        private string ObterTipoDeMovimento(int tipoMovimento)
        {
            // Any value other than 1 selects the financial endpoint.
            return tipoMovimento == 1 ? "transactional" : "financial";
        }

        /// <summary>
        /// Guarda o conteúdo retornado pela API
        /// </summary>
        /// <param name="retorno">Resposta da chamada ao webservice</param>
        private void PreencherJsonRetornoApi(object retorno)
        {
            // A null response or null content is stored as an empty string, so every call adds
            // exactly one entry.
            this.ConciliacaoDeCartao.JsonRetornoApi.Add(((IRestResponse)retorno)?.Content ?? string.Empty);
        }
        #endregion
    }
}
