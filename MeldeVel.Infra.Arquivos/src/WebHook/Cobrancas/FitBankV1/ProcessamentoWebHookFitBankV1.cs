/*
 * Polls the FitBank webhook for unread messages, turns each recognised boleto event into a
 * DocumentoWebHook and then marks the handled messages as read. ProcessarNoWebService accepts only
 * the webhook query. It sets the title identifier type to TxId, copies the registration URL into
 * the communicator, runs ConsultarWebHook and returns the DocumentosWebHook collection that
 * ConsultarWebHook filled. ConsultarWebHook reads the "ID DO WEBHOOK" parameter, sends a GET to
 * receive/{id}/messages/nao_lidas, maps each message's status and queues the message ids it
 * handled. MarcarComoLida then sends a PUT for each queued id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.FitBankV1
{
    public class ProcessamentoWebHookFitBankV1 : BaseIntegracaoWebHook
    {
        /// <summary>
        /// Each parameter name is upper-cased before the comparison, so "Id do Webhook" also
        /// matches. The value becomes a path segment of every URL this class builds.
        /// </summary>
        private const string ParametroIdWebHook = "ID DO WEBHOOK";

        public ProcessamentoWebHookFitBankV1()
        {
            ComunicadorWebService = new IntegracaoWebHookFitBankComunicadorV1();
            IntegracaoWebHookApi = new IntegracaoWebHookFitBankApiV1();
        }

        protected override object TestarComunicacaoComunicacao()
        {
            // This always throws, so no communication test exists for this bank.
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }

        protected internal override object ProcessarNoWebService()
        {
            // Any process type other than the webhook query throws before a request is made.
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception("Erro: [" +
                                        ProcessoWebService.GetDescription() +
                                        "] não implementada para esse banco!");

            // Documents are identified by TxId. The Baixado branch puts DocumentNumber into both
            // Id and TxIdPix.
            IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorTxId;

            // This must run before ConsultarWebHook, because the communicator builds every URL
            // from WsBaseUri.
            PreencherDadosParaComunicacao();

            ConsultarWebHook();

            return DocumentosWebHook;
        }



        private void ConsultarWebHook()
        {
            // If names repeat, FirstOrDefault takes the first match. A missing or empty value
            // throws before any request is sent.
            var messageUrl = IntegracaoWebHook.ParametrosApi.FirstOrDefault( p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(messageUrl)) throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {IntegracaoWebHookApi.CodigoApi}-{IntegracaoWebHookApi.DescricaoApi}");
            var complementoUrl = "receive/" + messageUrl;
            complementoUrl += "/messages/nao_lidas";
            // The cast relies on the communicator returning an IRestResponse, which
            // IntegracaoWebHookFitBankComunicadorV1 does.
            var resposta = (IRestResponse)((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, null, complementoUrl);

            switch (resposta.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                    // The envelope is a list of messages. Each message's body is itself a JSON
                    // string and is parsed a second time below.
                    var retornoProcessado = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(resposta);
                    var mensagensLidas = new List<string>();
                    foreach (var retorno in retornoProcessado)
                    {
                        // ISO dates are read and converted to local time. The date fields used
                        // further down are handled as strings.
                        var retornoWebHook = JsonConvert.DeserializeObject<RetornoFitBankWebHook>(retorno.body,
                        new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat, DateTimeZoneHandling = DateTimeZoneHandling.Local });


                        
                        var documento = new DocumentoWebHook();
                        documento.JsonRetorno = retorno.body;
                        // Registered maps to Confirmado, Paid to Baixado and Cancel to Cancelado.
                        // Any other status gives NaoAlterar, which matches no branch, so that
                        // message gets no document, is not marked read and comes back on the next
                        // poll.
                        var status = ObterStatusRetornoBoleto(retornoWebHook);
                        if (status == StatusDeBoletoEnum.Cancelado || status == StatusDeBoletoEnum.Rejeitado)
                        {
                            documento.Id = retornoWebHook.DocumentNumber;
                            documento.StatusRegistro = status;
                            // Rejected or cancelled boletos store the status text and the bank's
                            // code-message pair as errors, for example "Boleto com Status:
                            // [Cancelado]".
                            documento.ErrosRegistro.Add($"Boleto com Status: [{status}]");
                            documento.ErrosRegistro.Add(retornoWebHook.ReturnCode + "-" + retornoWebHook.ReturnMessage);
                            mensagensLidas.Add(retorno.id.Split('/')[1]);
                            DocumentosWebHook.Add(documento);
                        }
                        else if (status == StatusDeBoletoEnum.Confirmado)
                        {
                            documento.Id = retornoWebHook.DocumentNumber;
                            // Only non-empty payload values are copied, so an empty digitable line
                            // or URL leaves the document's value unchanged.
                            if (documento.LinhaDigitavel != retornoWebHook.DigitableLine && !string.IsNullOrEmpty( retornoWebHook.DigitableLine)) documento.LinhaDigitavel = retornoWebHook.DigitableLine;
                            if (documento.LinkUrl != retornoWebHook.URL && !string.IsNullOrEmpty(retornoWebHook.URL)) documento.LinkUrl = retornoWebHook.URL;
                            documento.ErrosRegistro.Add($"Boleto com Status: [{status}]");
                            documento.ErrosRegistro.Add(retornoWebHook.ReturnCode + "-" + retornoWebHook.ReturnMessage);
                            documento.StatusRegistro = status;
                            mensagensLidas.Add(retorno.id.Split('/')[1]);
                            DocumentosWebHook.Add(documento);
                        }
                        else if (status == StatusDeBoletoEnum.Baixado)
                        {
                            // Dots are removed, T becomes a space and only the part before the
                            // first space is kept, so yyyy-MM-ddTHH:mm:ss.fff becomes yyyy-MM-dd.
                            var dtCredito = retornoWebHook.CreditDate.Replace(".", "").Replace("T", " ").Split(' ')[0];
                            var dtOcorrencia = retornoWebHook.OccurrenceDate.Replace(".", "").Replace("T", " ").Split(' ')[0];
                            // Removing the dots turns a dd.MM.yyyy due date into ddMMyyyy, which
                            // is the pattern parsed below.
                            var dtVencimento = retornoWebHook.DueDate.Replace(".", "").Replace("T", " ").Split(' ')[0];
                            // PaidValue is converted to decimal through the To<T> extension, while
                            // TotalValue is used as it comes.
                            var valorPago = retornoWebHook.PaidValue.To<decimal>();
                            var vlrTitulo = retornoWebHook.TotalValue;
                            // The discount is DiscountValue when that is positive. Otherwise it is
                            // any shortfall: a total of 100.00 with 95.00 paid gives 5.00, and
                            // paying in full gives 0.
                            var vlrDesconto = retornoWebHook.DiscountValue > 0 ? retornoWebHook.DiscountValue : vlrTitulo > valorPago ? vlrTitulo - valorPago : 0;
                            // When InterestValue is positive, FineInterest is taken. Otherwise any
                            // excess over the total counts as interest: a total of 100.00 with
                            // 103.00 paid gives 3.00.
                            var vlrTarifa = retornoWebHook.InterestValue > 0 ? retornoWebHook.FineInterest : vlrTitulo < valorPago ? valorPago - vlrTitulo : 0;
                            // Builds a payment occurrence for the paid amount, with every date
                            // reformatted to dd/MM/yyyy and the bank code taken from the
                            // configured integration.
                            var ocorrencia = new OcorrenciaCobranca()
                            {
                                OcorrenciaCodigo = "00",
                                HistoricoDiario =  $"CR Boleto API [{retornoWebHook.DocumentNumber}] Aprovado",
                                ValorCredito = valorPago,
                                DataCredito = dtCredito.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
                                DataOcorrencia = dtOcorrencia.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy"),
                                Banco = IntegracaoWebHook.BancoCodigo,
                                Pagamento = true,
                                ValorDesconto = vlrDesconto,
                                ValorJurosPago = vlrTarifa,
                                LinkUrlPix = retornoWebHook.URL,
                                TxIdPix = retornoWebHook.DocumentNumber,
                                DataVencimentoTitulo = dtVencimento.ConverteStringParaData("ddMMyyyy").ConverteDataParaString("dd/MM/yyyy")

                            };
                            documento.Id = retornoWebHook.DocumentNumber;
                            documento.StatusRegistro = status;                            
                            // Takes the first product's reference. A payload with no products
                            // leaves Observacoes null.
                            documento.Observacoes = retornoWebHook.Products?.FirstOrDefault()?.Reference;
                            documento.OcorrenciaCobranca = ocorrencia;
                            documento.LinkUrl = retornoWebHook.URL;  
                            documento.LinhaDigitavel = retornoWebHook.DigitableLine;
                            // Messages are marked read only after the whole batch is read, so a
                            // later failure leaves them unread.
                            mensagensLidas.Add(retorno.id.Split('/')[1]);
                            DocumentosWebHook.Add(documento);
                        }
                    }
                    // One PUT is sent per handled message, in the order the messages were read,
                    // and only after the loop has finished.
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
        /// Rebuilds the query path and appends the message id. Webhook id abc and message 123 give
        /// receive/abc/messages/nao_lidas/123, which the communicator sends as a PUT.
        /// </summary>
        private void MarcarComoLida(string messageId)
        {
            var messageUrl = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(messageUrl)) throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");
            var complementoUrl = "receive/" + messageUrl;
            complementoUrl += "/messages/nao_lidas/" + messageId;
            ComunicadorWebService.MarcarComoLida(complementoUrl);
        }
             

        /// <summary>
        /// Matching is exact and case-sensitive, so "paid" or "Cancelled" fall through to
        /// NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoFitBankWebHook sucesso)
        {
            switch (sucesso.Status)
            {
                case "Registered": return StatusDeBoletoEnum.Confirmado;
                case "Paid": return StatusDeBoletoEnum.Baixado;
                case "Cancel": return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        

        private void PreencherDadosParaComunicacao()
        {
            // Takes WsUriRegistro from the configured integration, not the UriRegistro constant of
            // the API description.
            ComunicadorWebService.WsBaseUri = IntegracaoWebHook.WsUriRegistro;
        }

        /// <summary>
        /// Returns the integration unchanged without reading the response.
        /// </summary>
        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoWebHook;
        }

        protected internal override object Credenciamento()
        {
            // This always throws, because this integration has no credentialing step.
            throw new Exception("API não possuir credecimento!");
        }
    }
}
