/*
 * Polls the Itau PIX Automático webhook for unread messages and turns each recurrence in them into
 * a DocumentoWebHook that carries the recurrence id and its mapped status. ProcessarNoWebService
 * accepts only the webhook query. It marks titles as identified by recurrence, copies the
 * registration URL into the communicator and runs ConsultarWebHook. ConsultarWebHook reads the "ID
 * DO WEBHOOK" parameter, sends a GET to receive/{id}/messages/nao_lidas, parses the recs list in
 * each message body and queues the message ids. MarcarComoLida then sends a PUT for each queued
 * id.
 */
using MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau.PixAutomaticoV10.Retornos;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau.PixAutomaticoV10
{
    public class ProcessamentoWebHookItauPixAutomaticoV10 : BaseIntegracaoWebHook
    {
        private const string ParametroIdWebHook = "ID DO WEBHOOK";
        public ProcessamentoWebHookItauPixAutomaticoV10()
        {
            ComunicadorWebService = new IntegracaoWebHookItauPixAutomaticoComunicadorV10();
            IntegracaoWebHookApi = new IntegracaoWebHookItauPixAutomaticoV10();
        }
        protected internal override object ProcessarNoWebService()
        {
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception("Erro: [" +
                                        ProcessoWebService.GetDescription() +
                                        "] não implementada para esse banco!");

            // Documents are keyed by recurrence, and both Id and RecorrenciaId receive idRec.
            IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorRecorrencia;

            // This must come before the query, because every URL starts from WsBaseUri.
            PreencherDadosParaComunicacao();

            ConsultarWebHook();

            return DocumentosWebHook;
        }



        private void ConsultarWebHook()
        {
            // The parameter name is upper-cased before the comparison. A missing or empty value
            // throws before any request is sent.
            var messageUrl = IntegracaoWebHook.ParametrosApi.FirstOrDefault( p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(messageUrl)) throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {IntegracaoWebHookApi.CodigoApi}-{IntegracaoWebHookApi.DescricaoApi}");
            var complementoUrl = "receive/" + messageUrl;
            complementoUrl += "/messages/nao_lidas";
            var resposta = (IRestResponse)((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, null, complementoUrl);

            switch (resposta.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                    // Each envelope item has an id and a body. The body is a JSON string that is
                    // parsed again into recs.
                    var retornoProcessado = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(resposta);
                    var mensagensLidas = new List<string>();
                    foreach (var retorno in retornoProcessado)
                    {
                        var retornoWebHook = JsonConvert.DeserializeObject<RetornoWebHookItauPixAutomaticoV10>(retorno.body,
                        new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat, DateTimeZoneHandling = DateTimeZoneHandling.Local });


                        // One message can hold several recs and yields one document per rec. A
                        // message with an empty list yields no document and is not marked read.
                        foreach (var rec in retornoWebHook.recs)
                        {
                            var documento = new DocumentoWebHook();
                            documento.JsonRetorno = retorno.body;
                            documento.Id = rec.idRec;
                            documento.RecorrenciaId = rec.idRec;
                            documento.StatusRecorrencia = ObterStatusDaRecorrencia(rec.status);                            
                            // The message id is the segment after the first '/'. For "msg/123" the
                            // id is "123". The same message is marked once per mandate in the
                            // envelope. Messages are marked only after the whole batch is read, so
                            // a failure leaves them unread.
                            mensagensLidas.Add(retorno.id.Split('/')[1]);
                            DocumentosWebHook.Add(documento);
                        }
                    }
                    foreach (var mensagemId in mensagensLidas)
                        MarcarComoLida(mensagemId);
                    break;

                // An error with an empty body throws with the transport error. Otherwise the error
                // is raised with the status code and the body.
                default:
                    if (string.IsNullOrEmpty(resposta.Content))
                    {
                        throw new Exception("Erro [" + resposta.ErrorMessage + "] ao consultar WebHook");
                    }

                    var retornoErroProcessado = new JsonDeserializer().Deserialize<List<RetornoErroWebHook>>(resposta);
                    retornoErroProcessado.FirstOrDefault().status = resposta.StatusCode.ToString();
                    throw new Exception("Erro [" + resposta.StatusCode + "] ao consultar WebHook: " + resposta.Content);
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. APROVADA maps to Aprovada and REJEITADA to
        /// Rejeitada, CANCELADA and EXPIRADA both map to Cancelada, and CRIADA or any other value,
        /// null included, falls to Criada.
        /// </summary>
        private StatusRecorrenciaEnum ObterStatusDaRecorrencia(string status)
        {
            switch (status)
            {
                case StatusRecorrenciaItauPixAutomatico.Aprovada: return StatusRecorrenciaEnum.Aprovada;
                case StatusRecorrenciaItauPixAutomatico.Rejeitada: return StatusRecorrenciaEnum.Rejeitada;
                case StatusRecorrenciaItauPixAutomatico.Cancelada:
                case StatusRecorrenciaItauPixAutomatico.Expirada: return StatusRecorrenciaEnum.Cancelada;
                default:
                case StatusRecorrenciaItauPixAutomatico.Criada: return StatusRecorrenciaEnum.Criada;
            }
        }

        private void MarcarComoLida(string messageId)
        {
            var messageUrl = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(messageUrl)) throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");
            var complementoUrl = "receive/" + messageUrl;
            // Appends the message id to the query path, so webhook id abc and message 123 give
            // receive/abc/messages/nao_lidas/123.
            complementoUrl += "/messages/nao_lidas/" + messageId;
            ComunicadorWebService.MarcarComoLida(complementoUrl);
        }     
        private void PreencherDadosParaComunicacao()
        {
            // Uses the configured integration's WsUriRegistro rather than the URL constants of the
            // API description.
            ComunicadorWebService.WsBaseUri = IntegracaoWebHook.WsUriRegistro;
        }
        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }
        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            // Returns the integration unchanged without reading the response.
            return IntegracaoWebHook;
        }
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
