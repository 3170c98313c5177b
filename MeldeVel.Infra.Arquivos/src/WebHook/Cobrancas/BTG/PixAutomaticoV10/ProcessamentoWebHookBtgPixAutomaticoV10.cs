using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BTG.PixAutomaticoV10.Retornos;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BTG.PixAutomaticoV10
{
    /// <summary>
    /// Reads unread recurring-payment messages from the relay and turns each entry into a
    /// recurrence status record.
    /// </summary>
    public class ProcessamentoWebHookBtgPixAutomaticoV10 : BaseIntegracaoWebHook
    {
        private const string ParametroIdWebHook = "ID DO WEBHOOK";
        public ProcessamentoWebHookBtgPixAutomaticoV10()
        {
            ComunicadorWebService = new IntegracaoWebHookBtgPixAutomaticoComunicadorV10();
            IntegracaoWebHookApi = new IntegracaoWebHookBtgPixAutomaticoV10();
        }

        /// <summary>
        /// Only ConsultarWebHook is supported; any other process throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            if (this.ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");

            // Records are matched by recurrence id, so the id lookup must be set before documents
            // are returned.
            this.IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorRecorrencia;
            PreencherDadosParaComunicacao();
            ConsultarWebHook();
            return this.DocumentosWebHook;
        }

        private void ConsultarWebHook()
        {
           // Parameter names match case-insensitively against the upper-case constant; a missing
           // or empty value stops the poll.
           var parametroId = this.IntegracaoWebHook.ParametrosApi?.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
           if (string.IsNullOrEmpty(parametroId))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {this.IntegracaoWebHookApi.CodigoApi}-{this.IntegracaoWebHookApi.DescricaoApi}");

            // The relay lists unread messages under the webhook id.
            var complemento = $"receive/{parametroId}/messages/nao_lidas";
            var response = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complemento);
            var retorno = new System.Collections.Generic.List<RetornoWebHook>();
            var retornoErro = new System.Collections.Generic.List<RetornoErroWebHook>();

            // Only an exact 200 is parsed; any other code, including other 2xx, goes to the error
            // branch.
            string statusCode = ((int)response.StatusCode).ToString();
            switch (statusCode)
            {
                case "200":
                    // Each relay item wraps the bank payload as a JSON string in body, parsed
                    // separately below.
                    retorno = new JsonDeserializer().Deserialize<System.Collections.Generic.List<RetornoWebHook>>(response);
                    var idsParaMarcar = new System.Collections.Generic.List<string>();
                    foreach (var item in retorno)
                    {
                        var documento = JsonConvert.DeserializeObject<RetornoWebHookBtgPixAutomaticoV10>(item.body, new JsonSerializerSettings
                        {
                            DateFormatHandling = DateFormatHandling.IsoDateFormat,
                            DateTimeZoneHandling = DateTimeZoneHandling.Local
                        });

                        foreach (var cobranca in documento.data)
                        {
                            // A separate document for each entry in data.
                            var documentoWebHook = new DocumentoWebHook { JsonRetorno = item.body };

                            // Id holds the transaction id while RecorrenciaId holds the account
                            // id.
                            documentoWebHook.Id = cobranca.transactionId;
                            documentoWebHook.RecorrenciaId = cobranca.accountId;
                            // The status comes from creditDebitIndicator, translated by
                            // ObterStatusDaRecorrencia.
                            documentoWebHook.StatusRecorrencia = ObterStatusDaRecorrencia(cobranca.creditDebitIndicator);


                            // The message id is the second segment of the item id; an id without a
                            // slash throws here. An item whose data is empty is never marked read.
                            // Marked read only after every item is processed.
                            idsParaMarcar.Add(item.id.Split('/')[1]);

                            DocumentosWebHook.Add(documentoWebHook);
                        }

                    }

                    foreach (var idParaMarcar in idsParaMarcar)
                        MarcarComoLida(idParaMarcar);
                    break;

                default:
                    // With no content, the transport error message is the only detail available.
                    if (string.IsNullOrEmpty(response.Content))
                    {
                        throw new Exception("Erro [" + response.ErrorMessage + "] ao consultar WebHook");
                    }
                    else
                    {
                        // The errors are parsed and reported through an exception.
                        retornoErro = new JsonDeserializer().Deserialize<System.Collections.Generic.List<RetornoErroWebHook>>(response);
                        retornoErro.FirstOrDefault().status = response.StatusCode.ToString();
                        throw new Exception($"Erro [{statusCode}] ao consultar WebHook: {response.Content}");
                    }

            }
        }

        /// <summary>
        /// Expired and cancelled both map to Cancelada; any unknown or null value falls back to
        /// Criada.
        /// </summary>
        private StatusRecorrenciaEnum ObterStatusDaRecorrencia(string status)
        {
            switch (status)
            {
                case  StatusRecorrenciaBtgPixAutomatico.Aprovada:
                    return StatusRecorrenciaEnum.Aprovada;
                case StatusRecorrenciaBtgPixAutomatico.Rejeitada:
                    return StatusRecorrenciaEnum.Rejeitada;
                case StatusRecorrenciaBtgPixAutomatico.Expirada:
                case StatusRecorrenciaBtgPixAutomatico.Cancelada:
                    return StatusRecorrenciaEnum.Cancelada;
                default:
                    return StatusRecorrenciaEnum.Criada;

            }
          
          
        }

        /// <summary>
        /// Builds the per-message URL under the unread list and sends the read mark.
        /// </summary>
        private void MarcarComoLida(string messageId)
        {
            var parametroId = this.IntegracaoWebHook.ParametrosApi?.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(parametroId))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");

            var complemento = $"receive/{parametroId}/messages/nao_lidas/{messageId}";
           
            ComunicadorWebService.MarcarComoLida(complemento);

        }

        private void PreencherDadosParaComunicacao()
        {
            // The base URI comes from the configured registration URL, so it must be set before
            // any request.
            ComunicadorWebService.WsBaseUri = this.IntegracaoWebHook.WsUriRegistro;
        }

        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.IntegracaoWebHook;
        }
    }
}
