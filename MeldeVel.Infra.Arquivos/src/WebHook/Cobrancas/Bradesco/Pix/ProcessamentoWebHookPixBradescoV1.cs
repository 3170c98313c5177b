using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Bradesco.Pix
{
    /// <summary>
    /// Reads unread Pix messages from the relay and produces paid-title records with a credit
    /// occurrence.
    /// </summary>
    public class ProcessamentoWebHookPixBradescoV1 : BaseIntegracaoWebHook
    {
        private const string ParametroIdWebHook = "ID DO WEBHOOK";
        public ProcessamentoWebHookPixBradescoV1()
        {
            ComunicadorWebService = new IntegracaoWebHookPixBbComunicadorV1();
            IntegracaoWebHookApi = new IntegracaoWebHookPixBradescoApiV1();
        }
        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }

        protected internal override object ProcessarNoWebService()
        {
            if (this.ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");

            // Records are matched by txid, which the loop stores in Id.
            this.IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorTxId;
            PreencherDadosParaComunicacao();   
            ConsultarWebHook();
            return this.DocumentosWebHook;
        }

        private void ConsultarWebHook()
        {
         
            // Case-insensitive parameter lookup; an absent or blank webhook id aborts the poll.
            var parametroId = this.IntegracaoWebHook.ParametrosApi?.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(parametroId))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {this.IntegracaoWebHookApi.CodigoApi}-{this.IntegracaoWebHookApi.DescricaoApi}");

            var complemento = $"receive/{parametroId}/messages/nao_lidas";
            var response = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complemento);
            var retorno = new System.Collections.Generic.List<RetornoWebHook>();
            var retornoErro = new System.Collections.Generic.List<RetornoErroWebHook>();

            // Only 200 is treated as success; other 2xx codes land in the error branch.
            string statusCode = ((int)response.StatusCode).ToString();
            switch (statusCode)
            {
                case "200":
                    retorno = new JsonDeserializer().Deserialize<System.Collections.Generic.List<RetornoWebHook>>(response);
                    var idsParaMarcar = new System.Collections.Generic.List<string>();
                    foreach (var item in retorno)
                    {
                        // Dates are read as ISO and converted to local time, so the credit dates
                        // below follow the server's time zone.
                        var documento = JsonConvert.DeserializeObject<RetornoBradescoWebHookPix>(item.body, new JsonSerializerSettings
                        {
                            DateFormatHandling = DateFormatHandling.IsoDateFormat,
                            DateTimeZoneHandling = DateTimeZoneHandling.Local
                        });

                        foreach (var cobrancaBb in documento.pix)
                        {
                            // A separate record for each pix entry of the item.
                            var documentoWebHook = new DocumentoWebHook();
                            documentoWebHook.JsonRetorno = item.body;

                            var dataOcorrencia = cobrancaBb.horario;
                            // Occurrence and credit dates both come from the payment time, since
                            // the payload carries a single timestamp.
                            var dataCredito = cobrancaBb.horario;
                            var valor = cobrancaBb.valor;

                            var ocorrenciaCobranca = new OcorrenciaCobranca
                            {
                                OcorrenciaCodigo = "00",
                                HistoricoDiario = $"CR Boleto API PIX [{cobrancaBb.txid}] Aprovado",
                                ValorCredito = valor,
                                DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                                DataOcorrencia = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                                Banco = IntegracaoWebHook.BancoCodigo,
                                Pagamento = true
                            };


                            documentoWebHook.Id = cobrancaBb.txid;
                            // Any entry received marks the title as Baixado; the payload carries
                            // no other status.
                            documentoWebHook.StatusRegistro = StatusDeBoletoEnum.Baixado;
                            documentoWebHook.Observacoes = ocorrenciaCobranca.HistoricoDiario;
                            documentoWebHook.OcorrenciaCobranca = ocorrenciaCobranca;

                            // Marked read only after every item is processed; an id without a slash
                            // throws, and items with no pix entries stay unread.
                            idsParaMarcar.Add(item.id.Split('/')[1]);

                            DocumentosWebHook.Add(documentoWebHook);
                        }

                    }

                    foreach (var idParaMarcar in idsParaMarcar)
                        MarcarComoLida(idParaMarcar);

                    break;

                default:
                    // Without a body, the transport error message is all that is reported.
                    if (string.IsNullOrEmpty(response.Content))
                    {
                        throw new Exception("Erro [" + response.ErrorMessage + "] ao consultar WebHook");
                    }
                    else
                    {
                        // The errors are parsed and reported through an exception.
                        retornoErro = new JsonDeserializer().Deserialize<System.Collections.Generic.List<RetornoErroWebHook>>(response);
                        var primeiroErro = retornoErro?.FirstOrDefault();
                        if (primeiroErro != null)
                            primeiroErro.status = response.StatusCode.ToString();
                        throw new Exception($"Erro [{statusCode}] ao consultar WebHook: {response.Content}");
                    }

            }
        }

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
            // The registration URL is the relay base for both listing and marking read.
            ComunicadorWebService.WsBaseUri = this.IntegracaoWebHook.WsUriRegistro;
        }

        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.IntegracaoWebHook;
        }

        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
