using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Cobranca
{
    public class ProcessamentoWebHookCobrancaBbV1 : BaseIntegracaoWebHook
    {
        private const string ParametroIdWebHook = "ID DO WEBHOOK";

        public ProcessamentoWebHookCobrancaBbV1()
        {
            ComunicadorWebService = new IntegracaoWebHookCobrancaBbComunicadorV1();
            IntegracaoWebHookApi = new IntegracaoWebHookCobrancaBbApiV1();
        }

        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception($"Erro: Teste de comunicação não implementado para esse banco!");
        }

        protected internal override object ProcessarNoWebService()
        {
            // Only ConsultarWebHook is supported, and titles are matched by NossoNumero.
            if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarWebHook)
                this.IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.NossoNumero;
            else
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");

            PreencherDadosParaComunicacao();
            ConsultarWebHook();
            return DocumentosWebHook;
        }

        private void ConsultarWebHook()
        {
            // The parameter name is compared in upper case, so "id do webhook" in any casing
            // matches.
            string idWebHook = this.IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(idWebHook))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api " + base.IntegracaoWebHookApi.CodigoApi + " - " + base.IntegracaoWebHookApi.DescricaoApi);

            // Lists only unread messages, so a message marked as read will not come back on the
            // next poll.
            string ComplementoUri = $"receive/{idWebHook}/messages/nao_lidas";

            RestSharp.IRestResponse response = (RestSharp.IRestResponse)ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.GET, null, ComplementoUri);
            switch ((int)response.StatusCode)
            {
                case 200:
                    {
                        // Each relay message carries the bank payload as a JSON string in body,
                        // which is deserialized on its own below.
                        List<RetornoWebHook> retornos = new RestSharp.Deserializers.JsonDeserializer().Deserialize<List<RetornoWebHook>>(response);
                        var mensagensLidas = new List<string>();

                        foreach (var retornoParam in retornos)
                        {
                            List<RetornoBbWebHookCobranca> Objretorno = DeserializarRetornoBbWebHook(retornoParam.body);

                            foreach (var sucesso in Objretorno)
                            {
                                var doc = new DocumentoWebHook();
                                doc.JsonRetorno = retornoParam.body;
                                StatusDeBoletoEnum status = ObterStatusRetornoBoleto(sucesso);
                                if (status == StatusDeBoletoEnum.Cancelado || status == StatusDeBoletoEnum.Rejeitado)
                                {

                                    doc.Id = sucesso.id;
                                    doc.StatusRegistro = status;
                                    doc.ErrosRegistro.Add($"Boleto com Status: [{status}]");
                                    // The relay message id is expected in the form
                                    // "prefix/messageId"; an id without a slash throws
                                    // IndexOutOfRangeException here.
                                    mensagensLidas.Add(retornoParam.id.Split('/')[1]);
                                    DocumentosWebHook.Add(doc);

                                }
                                else if (status == StatusDeBoletoEnum.Baixado)
                                {
                                    // The credit date falls back to the settlement date when the
                                    // bank sends none. The ISO text is cut at the "T", so
                                    // "2024-03-05T10:00:00" yields "2024-03-05", and the time is
                                    // dropped.
                                    string datudaeTresada = (sucesso.dataCredito ?? sucesso.dataLiquidacao).Replace(".", "").Replace("T", " ").Split(' ')[0];
                                    string datapresadaeesentoeumaEmesmoMes = sucesso.dataLiquidacao.Replace(".", "").Replace("T", " ").Split(' ')[0];
                                    string dataVenc = sucesso.dataVencimento.Replace(".", "").Replace("T", " ").Split(' ')[0];

                                    decimal valorPago = sucesso.valorPagoSacado;
                                    decimal valorOriginal = sucesso.valorOriginal;
                                    // Any shortfall from the original amount counts as discount
                                    // and any excess as interest, e.g. original 100.00 paid 98.50
                                    // gives discount 1.50 and interest 0; paid 102.00 gives
                                    // interest 2.00 and discount 0.
                                    decimal valorDesconto = valorOriginal > valorPago ? valorOriginal - valorPago : decimal.Zero;
                                    decimal valorJuros = valorOriginal < valorPago ? valorPago - valorOriginal : decimal.Zero;
                                    // Normalises the id to 17 digits, e.g. "0001234" becomes
                                    // "00000000000001234"; an all-zero id becomes seventeen zeros.
                                    string nossoNumero = sucesso.id.TrimStart('0').PadLeft(17, '0');
                                    OcorrenciaCobranca ocorrencia = new OcorrenciaCobranca()
                                    {
                                        OcorrenciaCodigo = "00",
                                        HistoricoDiario = $"CR Boleto API [{nossoNumero}] Aprovado",
                                        ValorCredito = valorPago,
                                        DataCredito = datudaeTresada.ConverteStringParaData(datudaeTresada.Contains("-") ? "yyyy-MM-dd" : "dd/MM/yyyy").ConverteDataParaString("dd/MM/yyyy"),
                                        DataOcorrencia = datapresadaeesentoeumaEmesmoMes.ConverteStringParaData(datapresadaeesentoeumaEmesmoMes.Contains("-") ? "yyyy-MM-dd" : "dd/MM/yyyy").ConverteDataParaString("dd/MM/yyyy"),
                                        Banco = this.IntegracaoWebHook.BancoCodigo,
                                        Pagamento = true,
                                        ValorDesconto = valorDesconto,
                                        ValorJurosPago = valorJuros,
                                        DataVencimentoTitulo = dataVenc.ConverteStringParaData("ddMMyyyy").ConverteDataParaString("dd/MM/yyyy")
                                    };

                                    doc.Id = nossoNumero;
                                    doc.StatusRegistro = status;
                                    doc.Observacoes = ocorrencia.HistoricoDiario;
                                    doc.OcorrenciaCobranca = ocorrencia;

                                    // Messages are marked read only after the whole batch is read,
                                    // so a parse failure leaves them unread for the next poll.
                                    mensagensLidas.Add(retornoParam.id.Split('/')[1]);
                                    DocumentosWebHook.Add(doc);
                                }
                            }
                        }

                        foreach (var mensagemId in mensagensLidas)
                            MarcarComoLida(mensagemId);
                        break;
                    }
                // For non-200 responses with a body, the errors are raised with the status code
                // and the body.
                default:
                    {
                        if (string.IsNullOrEmpty(response.Content))
                        {
                            throw new Exception($"Erro [{response.ErrorMessage}] ao consultar WebHook");
                        }

                        List<RetornoErroWebHook> RetornoErross = new RestSharp.Deserializers.JsonDeserializer().Deserialize<List<RetornoErroWebHook>>(response);
                        RetornoErross.FirstOrDefault().status = response.StatusCode.ToString();
                        throw new Exception("Erro [" + response.StatusCode + "] ao consultar WebHook: " + response.Content);
                    }
            }
        }

        private void MarcarComoLida(string messageId)
        {
            string idWebHook = this.IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
            if (string.IsNullOrEmpty(idWebHook))
                throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");


            string ComplementoUri = $"receive/{idWebHook}/messages/nao_lidas/{messageId}";

            ComunicadorWebService.MarcarComoLida(ComplementoUri);
        }

        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoBbWebHookCobranca sucesso)
        {
            // Only a settlement, by BB or by another bank, counts as paid, and only
            // cancellation counts as cancelled; every other code maps to NaoAlterar and the
            // message is left unread.
            switch ((StatusBoletoBbWebHookConranca)sucesso.codigoEstadoBaixaOperacional)
            {
                case StatusBoletoBbWebHookConranca.BaixaPeloBB:
                case StatusBoletoBbWebHookConranca.BaixaPorOutroBanco:
                    return StatusDeBoletoEnum.Baixado;
                case StatusBoletoBbWebHookConranca.Cancelamento:
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// The bank may send either an array of slips or a single object, so the list form is tried
        /// first and the single form is the fallback. Invalid JSON still throws from the second
        /// attempt.
        /// </summary>
        private List<RetornoBbWebHookCobranca> DeserializarRetornoBbWebHook(string json)
        {
            var settings = new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            };
            try
            {
                List<RetornoBbWebHookCobranca> daof = JsonConvert.DeserializeObject<List<RetornoBbWebHookCobranca>>(json, settings);
                if (daof != null)
                    return daof;
            }
            catch
            {

            }

            var retorno = JsonConvert.DeserializeObject<RetornoBbWebHookCobranca>(json, settings);
            return retorno == null ? new List<RetornoBbWebHookCobranca>() : new List<RetornoBbWebHookCobranca> { retorno };

        }


        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.WsBaseUri = base.IntegracaoWebHook.WsUriRegistro;
        }

        protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoWebHook;
        }

        protected internal override object Credenciamento()
        {
            throw new Exception($"API não possuir credecimento!");
        }
    }

    public class RetornoBbWebHookCobranca
    {
        public string id { get; set; }
        public string dataRegistro { get; set; }
        public string dataVencimento { get; set; }
        public decimal valorOriginal { get; set; }
        public decimal valorPagoSacado { get; set; }
        public int numeroConvenio { get; set; }
        public int numeroOperacao { get; set; }
        public int carteiraConvenio { get; set; }
        public int variacaoCarteiraConvenio { get; set; }
        public int codigoEstadoBaixaOperacional { get; set; }
        public string  dataLiquidacao { get; set; }
        public int instituicaoLiquidacao { get; set; }
        public int canalLiquidacao { get; set; }
        public int codigoModalidadeBoleto { get; set; }
        public int tipoPessoaPortador { get; set; }
        public string identidadePortador { get; set; }
        public string nomePortador { get; set; }
        public int formaPagamento { get; set; }
        public string dataCredito { get; set; }
    }
}
