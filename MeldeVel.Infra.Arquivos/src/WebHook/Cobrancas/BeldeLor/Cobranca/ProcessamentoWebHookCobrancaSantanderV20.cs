using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Santander;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Cobranca
{
    /// <summary>
    /// Reads the unread messages for one webhook id from the relay and turns each recognised
    /// message into a DocumentoWebHook. The results collect in DocumentosWebHook, which is returned
    /// to the caller.
    /// </summary>
    public class ProcessamentoWebHookCobrancaSantanderV20 : BaseIntegracaoWebHook
    {
        #region Parametros

        /// <summary>
        /// Compared against the parameter name after ToUpper, so this must stay upper case. Stored
        /// names match in any letter case.
        /// </summary>
        private const string ParametroIdWebHook = "ID DO WEBHOOK";

        #endregion

        #region Construtor

        public ProcessamentoWebHookCobrancaSantanderV20()
        {
            ComunicadorWebService = new IntegracaoWebHookCobrancaSantanderComunicadorV20();
            IntegracaoWebHookApi = new IntegracaoWebHookCobrancaSantanderApiV20();
        }

        #endregion

        #region Metodos protegidos

        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }
        /// <summary>
        /// Only the webhook query is supported; any other process type throws before a request is
        /// made. The identifier type is reset to NossoNumero on every run, because the
        /// instant-payment branch below can switch it.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");

            IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.NossoNumero;

            PreencherDadosParaComunicacao();

            ConsultarWebHook();

            return DocumentosWebHook;
        }

        private void ConsultarWebHook()
        {
            // A missing parameter and an empty value are treated alike, and both throw before any
            // HTTP call.
            var webHookId = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(webHookId))
                throw new Exception("O parametro [ID DO WEBHOOK] é obrigatório no paramentro Api " + IntegracaoWebHookApi.CodigoApi + " - " + IntegracaoWebHookApi.DescricaoApi);

            // With webhook id "abc" the relative path is "receive/abc/messages/nao_lidas"; it is
            // appended to WsBaseUri.
            var complementoUrl = "receive/" + webHookId + "/messages/nao_lidas";
            var json = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl) as IRestResponse;

            switch ((int)json.StatusCode)
            {
                case 200:
                    {
                        // Each relay message carries the provider event as a JSON string in body,
                        // so it is deserialized a second time below.
                        var retornoWebHook = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(json);
                        var mensagensLidas = new List<string>();
                        foreach (var retorno in retornoWebHook)
                        {
                            // ISO dates in the event are converted to local time.
                            var retornoEventoWebHook = JsonConvert.DeserializeObject<RetornoSantanderWebHookCobranca>(retorno.body, new JsonSerializerSettings
                            {
                                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                                DateTimeZoneHandling = DateTimeZoneHandling.Local
                            });
                            // An empty body is skipped without being marked read, so it comes back
                            // on the next query.
                            if (retornoEventoWebHook == null)
                                continue;

                            var documentoWebHook = new DocumentoWebHook
                            {
                                JsonRetorno = retorno.body
                            };
                            // A reversal is reported as an error on the document, keyed by
                            // agreementDocument rather than the bank number.
                            if (retornoEventoWebHook.function == "ESTORNO")
                            {
                                documentoWebHook.Id = retornoEventoWebHook.agreementDocument;
                                documentoWebHook.ErrosRegistro.Add("Boleto recebido com função: [" + retornoEventoWebHook.function + "]");

                                // The message id is expected as "prefix/id", and only the part
                                // after the first slash is sent. An id with no slash throws
                                // IndexOutOfRangeException.
                                mensagensLidas.Add(retorno.id.Split('/')[1]);
                                DocumentosWebHook.Add(documentoWebHook);

                                continue;
                            }
                            else if (retornoEventoWebHook.function == "PAGAMENTO")
                            {
                                // Keeps the yyyy-MM-dd date part of the timestamp. A value shorter
                                // than 10 characters throws.
                                var dataPagamento = retornoEventoWebHook.paymentDate.Substring(0, 10);
                                var dataEmissao = retornoEventoWebHook.issueDate;
                                var dataVencimento = retornoEventoWebHook.dueDate;

                                var valorPago = retornoEventoWebHook.payedValue;
                                var valorTitulo = retornoEventoWebHook.nominalValue;

                                // The difference from the nominal value is split by sign. Nominal
                                // 100 and paid 95 gives a discount of 5 and interest of 0; paid
                                // 103 gives a discount of 0 and interest of 3.
                                var descontoConcedido = (valorTitulo > valorPago) ? valorTitulo - valorPago : 0;
                                var valorPagoPagamentoAVencido = (valorTitulo < valorPago) ? valorPago - valorTitulo : 0;

                                var nossoNumero = retornoEventoWebHook.bankNumber;
                                var txID = retornoEventoWebHook.txId;

                                // Provider dates arrive as yyyy-MM-dd and are stored as
                                // dd/MM/yyyy. For example, 2024-03-05 becomes 05/03/2024.
                                var ocorrencia = new OcorrenciaCobranca
                                {
                                    OcorrenciaCodigo = "00",
                                    HistoricoDiario = "CR Boleto API [" + nossoNumero + "] Aprovado",
                                    ValorCredito = valorPago,
                                    DataCredito = ExtensoesDeString.ConverteStringParaData(dataPagamento, "yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
                                    DataOcorrencia = ExtensoesDeString.ConverteStringParaData(dataEmissao, "yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
                                    Banco = IntegracaoWebHook.BancoCodigo,
                                    Pagamento = true,
                                    ValorDesconto = descontoConcedido,
                                    ValorJurosPago = valorPagoPagamentoAVencido,
                                    DataVencimentoTitulo = ExtensoesDeString.ConverteStringParaData(dataVencimento, "yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
                                };

                                documentoWebHook.Id = nossoNumero;
                                documentoWebHook.StatusRegistro = StatusDeBoletoEnum.Baixado;
                                documentoWebHook.Observacoes = ocorrencia.HistoricoDiario;
                                documentoWebHook.OcorrenciaCobranca = ocorrencia;

                                var docSemWebhook = DocumentosWebHook.FirstOrDefault(d => d.Id == documentoWebHook.Id);
                                if (docSemWebhook != null)
                                {
                                    mensagensLidas.Add(retorno.id.Split('/')[1]);
                                    continue;
                                }

                                mensagensLidas.Add(retorno.id.Split('/')[1]);
                                DocumentosWebHook.Add(documentoWebHook);
                            }
                            else if (retornoEventoWebHook.pix?.Any() == true)
                            {
                                // The integration object is shared, so this setting stays in place
                                // for the rest of the run once an instant payment is seen.
                                IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorTxId;

                                // Only the first entry of the pix array is used, and its time
                                // serves as both credit date and occurrence date.
                                var pixPrimario = retornoEventoWebHook.pix.FirstOrDefault();
                                var paymentDate = pixPrimario.horario;
                                var issueDate = pixPrimario.horario;

                                var ocorrencia = new OcorrenciaCobranca
                                {
                                    OcorrenciaCodigo = "00",
                                    HistoricoDiario = "CR Boleto API PIX [" + pixPrimario.txid + "] Aprovado",
                                    ValorCredito = pixPrimario.valor,
                                    DataCredito = paymentDate.ConverteDataParaString("dd/MM/yyyy"),
                                    DataOcorrencia = issueDate.ConverteDataParaString("dd/MM/yyyy"),
                                    Banco = IntegracaoWebHook.BancoCodigo,
                                    Pagamento = true,
                                };

                                documentoWebHook.Id = pixPrimario.txid;
                                documentoWebHook.StatusRegistro = StatusDeBoletoEnum.Baixado;
                                documentoWebHook.Observacoes = ocorrencia.HistoricoDiario;
                                documentoWebHook.OcorrenciaCobranca = ocorrencia;

                                var docSemWebhook = DocumentosWebHook.FirstOrDefault(d => d.Id == documentoWebHook.Id);
                                if (docSemWebhook != null)
                                {
                                    mensagensLidas.Add(retorno.id.Split('/')[1]);
                                    continue;
                                }

                                mensagensLidas.Add(retorno.id.Split('/')[1]);
                                DocumentosWebHook.Add(documentoWebHook);
                            }
                        }

                        // Messages are marked read only after the whole batch is read, so a
                        // failure leaves them unread for the next query.
                        foreach (var mensagemId in mensagensLidas)
                            MarcarComoLida(mensagemId);
                    }

                    break;
                default:
                    {
                        // With no body, the transport error message is the only detail available
                        // for the exception.
                        if (string.IsNullOrEmpty(json.Content))
                            throw new Exception("Erro [" + json.ErrorMessage + "] ao consultar WebHook");

                        var erroEx = new JsonDeserializer().Deserialize<List<RetornoErroWebHook>>(json);
                        erroEx.FirstOrDefault().status = json.StatusCode.ToString();
                        throw new Exception("Erro [" + json.StatusCode + "] ao consultar WebHook: " + json.Content);
                    }

            }
        }

        /// <summary>
        /// Marks a message read by issuing the relay's read request on the unread-messages path
        /// with the message id appended. It throws if the webhook id parameter is missing or empty.
        /// </summary>
        private void MarcarComoLida(string messageId)
        {
            var webHookId = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(webHookId))
                throw new Exception("O parametro [ID DO WEBHOOK] é obrigatório no paramentro Api");

            var complementoUrl = "receive/" + webHookId + "/messages/nao_lidas/" + messageId;
            ComunicadorWebService.MarcarComoLida(complementoUrl);
        }

        private void PreencherDadosParaComunicacao()
        {
            // Every relative path in this class is resolved against the registration URI
            // configured for the integration.
            ComunicadorWebService.WsBaseUri = IntegracaoWebHook.WsUriRegistro;
        }

        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoWebHook;
        }

        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        #endregion
    }
}
