/*
 * Polls a relay for unread Sicredi billing notifications and turns settlement messages into
 * DocumentoWebHook entries. ProcessarNoWebService accepts only ConsultarWebHook, copies the
 * registration URI into the communicator and runs ConsultarWebHook. That method GETs the unread
 * list, parses every body, and adds a paid occurrence when movimento is one of five settlement
 * codes. Documents are added as they are built, while their message ids are collected and marked
 * read after the loop. Messages of other kinds are neither reported nor marked read.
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

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicredi.Cobranca
{
    public class ProcessamentoWebHookCobrancaSicrediV1 : BaseIntegracaoWebHook
    {
        #region Construtor
        /// <summary>
        /// Compared with each parameter name upper-cased, so the stored name's casing doesn't
        /// matter.
        /// </summary>
        private const string ParametroIdWebHook = "ID DO WEBHOOK";
        /// <summary>
        /// Sets the Sicredi V1 communicator and API description that the relay calls and error text
        /// use.
        /// </summary>
        public ProcessamentoWebHookCobrancaSicrediV1()
        {
            ComunicadorWebService = new IntegracaoWebHookCobrancaSicrediComunicadorV1();
            IntegracaoWebHookApi = new IntegracaoWebHookCobrancaSicrediApiV1();
        }
        #endregion

        #region Metodos privados
        /// <summary>
        /// Always throws; there is no communication test for this bank.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }

        /// <returns>Retorna o tipo de retorno esperado, caso não exista retorno esperado, utilize object</returns>
        protected internal override object ProcessarNoWebService()
        {
            // Rejects every process except ConsultarWebHook before any relay call.
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");

            IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.NossoNumero;
            // Must precede ConsultarWebHook so the communicator has its base URI.
            PreencherDadosParaComunicacao();
            ConsultarWebHook();

            return DocumentosWebHook;
        }

        private void ConsultarWebHook()
        {
            // A missing parameter and a null value both become "" and throw.
            var id = this.IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(id))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {this.IntegracaoWebHookApi.CodigoApi} - {this.IntegracaoWebHookApi.DescricaoApi}");

            var complementoUrl = $"receive/{id}/messages/nao_lidas";
            // The communicator's result is cast to IRestResponse so its status can be checked
            // here.
            IRestResponse response = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl);
            switch ((int)response.StatusCode)
            {
                case 200: // sucesso
                    // Each entry holds a message id and a raw JSON body that is parsed below.
                    List<RetornoWebHook> responseStr = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(response);
                    var mensagensLidas = new List<string>();

                    foreach (var retornoBtg in responseStr)
                    {
                        // Wraps one parsed body in a single-element list. A JSON parse error
                        // propagates out of ConsultarWebHook before any id in the batch is marked
                        // read, though documents already added stay in DocumentosWebHook.
                        var listaSucesso = new List<RetornoSicrediWebHookCobranca>()
                        {
                            JsonConvert.DeserializeObject<RetornoSicrediWebHookCobranca>(retornoBtg.body, new JsonSerializerSettings
                            {
                                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                            })
                        };

                        // One document is built per message, but it is kept only if the body is a
                        // settlement.
                        var documentoWebHook = new DocumentoWebHook();
                        documentoWebHook.JsonRetorno = retornoBtg.body;
                        foreach (var sucesso in listaSucesso)
                        {
                            var statusBoleto = ObterStatusRetornoBoleto(sucesso);

                            // Only settlement movements produce a document; other messages are
                            // left unread.
                            if (statusBoleto == StatusDeBoletoEnum.Baixado)
                            {
                                // Both dates arrive as int arrays and are converted by an
                                // extension. The credit date is the payment forecast date and the
                                // occurrence date is the event date.
                                DateTime dataPgto = sucesso.dataPrevisaoPagamento.ConverteArrayPraDateTime();
                                DateTime dataOcorrencia = sucesso.dataEvento.ConverteArrayPraDateTime();
                                // Unlike the Sicoob processor, amounts are taken as sent.
                                // Discount, interest and fine come straight from the body, and the
                                // credit is valorLiquidacao rather than valorPagoSacado.
                                decimal valorPgto = sucesso.valorLiquidacao;

                                var ocorrencia = new OcorrenciaCobranca
                                {
                                    OcorrenciaCodigo = "00",
                                    HistoricoDiario = $"CR Boleto API [{sucesso.nossoNumero}] Aprovado",
                                    ValorCredito = valorPgto,
                                    DataCredito = dataPgto.ConverteDataParaString("dd/MM/yyyy"),
                                    DataOcorrencia = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                                    Banco = this.IntegracaoWebHook.BancoCodigo,
                                    Pagamento = true,
                                    ValorDesconto = sucesso.valorDesconto,
                                    ValorJurosPago = sucesso.valorJuros,
                                    ValorMultaPaga = sucesso.valorMulta
                                };

                                // The Id is nossoNumero exactly as sent, with no zero padding.
                                documentoWebHook.Id = sucesso.nossoNumero;
                                documentoWebHook.StatusRegistro = statusBoleto;
                                documentoWebHook.Observacoes = ocorrencia.HistoricoDiario;
                                documentoWebHook.OcorrenciaCobranca = ocorrencia;

                                // The message id is expected to look like "prefix/messageId". The
                                // part after the first slash is the id sent back to the relay.
                                // Messages are marked read only after the whole batch is read, so
                                // a failure leaves them unread for the next query.
                                mensagensLidas.Add(retornoBtg.id.Split('/')[1]);

                                // Added before its id is marked read, so a later marking failure
                                // still leaves it in DocumentosWebHook.
                                DocumentosWebHook.Add(documentoWebHook);
                            }
                        }
                    }
                    // Marks the collected ids in order; if one throws, the rest stay unread and
                    // return on the next query.
                    foreach (var mensagemId in mensagensLidas)
                        MarcarComoLida(mensagemId);
                    break;

                default:
                    // An empty body, as when no response arrived, is reported through
                    // ErrorMessage.
                    if (string.IsNullOrEmpty(response.Content))
                    {
                        throw new Exception("Erro [" + response.ErrorMessage + "] ao consultar WebHook");
                    }

                    JsonDeserializer des = new JsonDeserializer();
                    var retorno = des.Deserialize<List<RetornoErroWebHookSicrediV1>>(response);
                    retorno.FirstOrDefault().code = response.StatusCode.ToString();
                    // The exception text carries the status code and the raw response body.
                    throw new Exception("Erro [" + response.StatusCode.ToString() + "] ao consultar WebHook: " + response.Content);
            }
        }
        /// <summary>
        /// Re-reads the webhook id. The PUT path is the unread-messages path plus the message id.
        /// </summary>
        private void MarcarComoLida(string messageId)
        {
            var id = this.IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(id))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");

            var complementoUrl = $"receive/{id}/messages/nao_lidas/{messageId}";
            ComunicadorWebService.MarcarComoLida(complementoUrl);
        }

        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSicrediWebHookCobranca sucesso)
        {
            // Exact, case-sensitive match on movimento. Any of the five settlement codes gives
            // Baixado; anything else, including null, gives NaoAlterar.
            switch (sucesso.movimento)
            {
                case StatusSicredi.LIQUIDACAO_COMPE_H5:
                case StatusSicredi.LIQUIDACAO_COMPE_H6:
                case StatusSicredi.LIQUIDACAO_COMPE_H8:
                case StatusSicredi.LIQUIDACAO_REDE:
                case StatusSicredi.LIQUIDACAO_PIX:
                    return StatusDeBoletoEnum.Baixado;
            }
            return StatusDeBoletoEnum.NaoAlterar;
        }

        /// <summary>
        /// Copies the configured integration's WsUriRegistro into the communicator as the base URI.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            this.ComunicadorWebService.WsBaseUri = IntegracaoWebHook.WsUriRegistro;
        }
        #endregion


        #region Metodos nao utilizados
        /// <summary>
        /// Returns the configured integration unchanged; the response isn't read.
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
            throw new Exception("API não possuir credecimento!");
        }
        #endregion
    }
}
