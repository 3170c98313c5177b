/*
 * Polls a relay for unread Sicoob billing notifications and turns paid-boleto messages into
 * DocumentoWebHook entries. ProcessarNoWebService accepts only the ConsultarWebHook process,
 * copies the registration URI into the communicator, then runs ConsultarWebHook. That method GETs
 * the unread list, parses each message body and builds a paid occurrence for settlement movements.
 * Validation messages are marked read at once; paid messages are queued, then marked read one by
 * one, and each document is added only after its mark. Every relay call needs the "ID DO WEBHOOK"
 * parameter, and messages of any other kind are left unread.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicoob.Cobranca
{
    public class ProcessamentoWebHookCobrancaSicoobV3 : BaseIntegracaoWebHook
    {
        #region Construtor
        /// <summary>
        /// Compared with each parameter name upper-cased, so the stored name may use any casing,
        /// but this constant must stay upper-case.
        /// </summary>
        private const string ParametroIdWebHook = "ID DO WEBHOOK";

        /// <summary>
        /// ConsultarWebHook and MarcarComoLida send through the communicator set here, and error
        /// text reads CodigoApi and DescricaoApi from the API object.
        /// </summary>
        public ProcessamentoWebHookCobrancaSicoobV3()
        {
            ComunicadorWebService = new IntegracaoWebHookCobrancaSicoobComunicadorV3();
            IntegracaoWebHookApi = new IntegracaoWebHookCobrancaSicoobApiV3();
        }
        #endregion

        #region Metodos privados
        /// <summary>
        /// Always throws, so no communication test exists for this bank.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }

        /// <returns>Retorna o tipo de retorno esperado, caso não exista retorno esperado, utilize object</returns>
        protected internal override object ProcessarNoWebService()
        {
            // Any process other than ConsultarWebHook throws before the communicator is touched.
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");

            // Documents are keyed by nosso número, matching the Id that ConsultarWebHook sets from
            // the normalized nossoNumero.
            IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.NossoNumero;
            // Must run before ConsultarWebHook, because the communicator has no base URI until
            // this copies it.
            PreencherDadosParaComunicacao();
            ConsultarWebHook();

            // Returns the same DocumentosWebHook list that ConsultarWebHook appended to.
            return DocumentosWebHook;
        }

        private void ConsultarWebHook()
        {
            // A missing parameter and a null Valor both fall to "", so either case throws below.
            var id = this.IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(id))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {this.IntegracaoWebHookApi.CodigoApi} - {this.IntegracaoWebHookApi.DescricaoApi}");

            // Asks for unread messages only; a message stays in this list until MarcarComoLida
            // PUTs its id.
            var complementoUrl = $"receive/{id}/messages/nao_lidas";
            // The communicator returns the raw IRestResponse, so the cast holds and all status
            // handling happens here.
            IRestResponse response = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl);
            // When no response arrives, RestSharp reports status 0, which falls to the default
            // branch.
            switch ((int)response.StatusCode)
            {
                case 200: // sucesso
                    // Each entry carries a message id and a raw JSON body that is parsed
                    // separately below.
                    List<RetornoWebHook> responseStr = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(response);
                    var pendentes = new List<KeyValuePair<string, DocumentoWebHook>>();

                    foreach (var retornoBtg in responseStr)
                    {
                        RetornoSicoobWebHookCobranca sucesso = null;
                        try
                        {
                            // A body that fails to parse is skipped and never marked read, so it
                            // comes back on the next query.
                            sucesso = JsonConvert.DeserializeObject<RetornoSicoobWebHookCobranca>(retornoBtg.body, new JsonSerializerSettings
                            {
                                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                            });
                        }
                        catch
                        {
                            continue;
                        }

                        if (sucesso == null)
                        {
                            continue;
                        }

                        // Validation messages are marked read immediately, so a failure marking
                        // one throws before any pending document is added.
                        if (sucesso.validacaoWebhook)
                        {
                            // Uses the second '/'-separated segment of the message id; an id
                            // without '/' makes the [1] index throw.
                            MarcarComoLida(retornoBtg.id.Split('/')[1]);
                        }

                        else
                        {
                            var documentoWebHook = new DocumentoWebHook();
                            documentoWebHook.JsonRetorno = retornoBtg.body;

                            DadosSicoobWebHook sicooWebhook = sucesso.dados;

                            // With no dados there is nothing to record, and the message is left
                            // unread.
                            if (sicooWebhook == null)
                            {
                                continue;
                            }

                            var statusBoleto = ObterStatusRetornoBoleto(sucesso);

                            // Only settlement movements produce a document; any other status
                            // leaves the message unread and unreported.
                            if (statusBoleto == StatusDeBoletoEnum.Baixado)
                            {
                                // Strips leading zeros, then pads to at least eight digits.
                                // "0000012345" becomes "00012345", while "123456789" stays nine
                                // digits because PadLeft never truncates. A null nossoNumero stays
                                // null.
                                var nossoNumerWebHook = sicooWebhook.nossoNumero?.TrimStart('0').PadLeft(8, '0');
                                var dataPgtoStr = "";
                                // Parsed with the current culture, and ToLocalTime treats an
                                // unspecified-kind result as UTC, so the formatted day can differ
                                // from the date in the text. Missing or unparseable text leaves
                                // the date empty.
                                if (DateTime.TryParse(sicooWebhook.dataHoraSituacaoBaixa, out DateTime dataPgto))
                                {
                                    dataPgtoStr = dataPgto.ToLocalTime().ToString("dd/MM/yyyy");
                                }
                                var dataVencStr = "";
                                // The due date is formatted with no time-zone shift, unlike the
                                // payment date.
                                if (DateTime.TryParse(sicooWebhook.dataVencimento, out DateTime dataVenc))
                                {
                                    dataVencStr = dataVenc.ToString("dd/MM/yyyy");
                                }

                                // Missing amounts count as zero, so a body without valorPagamento
                                // credits 0.
                                var valorPago = sicooWebhook.valorPagamento ?? 0;
                                var valorNominalTitulo = sicooWebhook.valorBoleto ?? 0;
                                // The gap between nominal and paid value is booked as discount or
                                // as interest, never both. Nominal 100 with paid 95 gives discount
                                // 5; paid 102.50 gives interest 2.50; equal values give zero for
                                // both.
                                var desconto = (valorNominalTitulo > valorPago) ? valorNominalTitulo - valorPago : 0;
                                var multaJuros = (valorNominalTitulo < valorPago) ? valorPago - valorNominalTitulo : 0;

                                // Credit and occurrence dates both take the payment date, and the
                                // bank code comes from the configured integration.
                                var ocorrencia = new OcorrenciaCobranca
                                {
                                    OcorrenciaCodigo = "00",
                                    HistoricoDiario = $"CR Boleto API [{nossoNumerWebHook}] Pago",
                                    ValorCredito = valorPago,
                                    DataCredito = dataPgtoStr,
                                    DataOcorrencia = dataPgtoStr,
                                    Banco = this.IntegracaoWebHook.BancoCodigo,
                                    Pagamento = true,
                                    ValorDesconto = desconto,
                                    ValorJurosPago = multaJuros,
                                    DataVencimentoTitulo = dataVencStr
                                };

                                // The normalized number becomes the document Id, matching the
                                // NossoNumero identification set in ProcessarNoWebService.
                                documentoWebHook.Id = nossoNumerWebHook;
                                documentoWebHook.StatusRegistro = statusBoleto;
                                documentoWebHook.Observacoes = ocorrencia.HistoricoDiario;
                                documentoWebHook.OcorrenciaCobranca = ocorrencia;

                                // The message is marked read only after the whole batch is processed,
                                // and before the document is added. If marking throws, the slip is
                                // not returned in this run.
                                pendentes.Add(new KeyValuePair<string, DocumentoWebHook>(retornoBtg.id.Split('/')[1], documentoWebHook));
                            }
                        }
                    }

                    // Each message is marked read before its document is added; if one mark
                    // throws, documents added earlier stay in DocumentosWebHook.
                    foreach (var pendente in pendentes)
                    {
                        MarcarComoLida(pendente.Key);

                        DocumentosWebHook.Add(pendente.Value);
                    }
                    break;

                default:
                    // An empty body, as when no response arrived, is reported through RestSharp's
                    // ErrorMessage instead.
                    if (string.IsNullOrEmpty(response.Content))
                    {
                        throw new Exception("Erro [" + response.ErrorMessage + "] ao consultar WebHook");
                    }

                    JsonDeserializer des = new JsonDeserializer();
                    var retorno = des.Deserialize<List<RetornoErroWebHook>>(response);
                    var erro = retorno?.FirstOrDefault();
                    if (erro != null)
                        erro.status = response.StatusCode.ToString();
                    // The exception text carries the status code and the raw response body.
                    throw new Exception("Erro [" + response.StatusCode + "] ao consultar WebHook: " + response.Content);
            }
        }

        /// <summary>
        /// Re-reads the webhook id so it can be called on its own. The PUT path is the
        /// unread-messages path used by the query plus the message id.
        /// </summary>
        private void MarcarComoLida(string messageId)
        {
            var id = this.IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(id))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");

            var complementoUrl = $"receive/{id}/messages/nao_lidas/{messageId}";
            ComunicadorWebService.MarcarComoLida(complementoUrl);
        }

        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSicoobWebHookCobranca sucesso)
        {
            // A body without tipoMovimento changes nothing.
            if (!sucesso.tipoMovimento.HasValue)
                return StatusDeBoletoEnum.NaoAlterar;

            // The integer is cast to the Sicoob movement enum. Only RecebimentoBaixa maps to
            // Baixado; every other value, defined or not, maps to NaoAlterar.
            switch ((StatusBoletoSicoobWebHookCobranca)sucesso.tipoMovimento.Value)
            {
                case StatusBoletoSicoobWebHookCobranca.RecebimentoBaixa:
                    return StatusDeBoletoEnum.Baixado;
            }
            return StatusDeBoletoEnum.NaoAlterar;
        }

        private void PreencherDadosParaComunicacao()
        {
            // The base URI is the configured integration's WsUriRegistro, and the relay paths
            // built above are joined onto it.
            this.ComunicadorWebService.WsBaseUri = IntegracaoWebHook.WsUriRegistro;
        }
        #endregion


        #region Metodos nao utilizados
        /// <summary>
        /// Returns the configured integration unchanged without reading the response.
        /// </summary>
        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.IntegracaoWebHook;
        }
        #endregion

        #region Classes devolucao
        /// <summary>
        /// Always throws, because this API has no accreditation step.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credenciamento!");
        }
        #endregion
    }
}
