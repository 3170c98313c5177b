/*
 * Connects the program's billing documents to a payment-link API over REST.
 * RegistroOnlineAsaApiLinkPagamentoV3 only declares endpoints, labels and default parameters.
 * RemessaRegistroAsaApiLinkPagamentoV3 walks a batch, builds a JSON body per document, copies
 * credentials into RegistroOnlineAsaComunicadorLinkPagamentoV3 and sends POST, PUT or DELETE
 * through it. Each raw RestSharp reply becomes a success or error object written back onto the
 * same document, so the batch is updated in place and returned. Whether a document is a plain link
 * or a recurring card charge depends only on its RecorrenciaId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoAsa.ApiLinkDePagamentoV3.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoAsa.ApiLinkDePagamentoV3
{
    /// <summary>
    /// Settings for the link API: no token endpoint and a single masked API key. It also sets four
    /// default parameters, three of which the remessa class reads by normalised name.
    /// </summary>
    public class RegistroOnlineAsaApiLinkPagamentoV3 :  IRegistroOnlineCobrancaApi
    {
        public RegistroOnlineAsaApiLinkPagamentoV3()
        {
            // The defaults describe a monthly recurring credit-card link; the webhook entry is
            // given no Valor, so it stays null until set.
            ParametrosApi = new List<IParametroApi>()
            {
                new ParametroApi { Nome = "Meio De Pagamento", Valor = "CREDIT_CARD"},
                new ParametroApi { Nome = "Tipo Da Cobranca", Valor = "RECURRENT"},
                new ParametroApi { Nome = "Periodicidade Da Cobranca", Valor = "MONTHLY"},
                new ParametroApi { Nome = "ID DO WEBHOOK"}
            };
        }

        public string CodigoApi => "594_V3.0";
        public string DescricaoApi => "Asaas Link de Pagamento";
        public string BancoCodigo => "594";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => "";
        public string UriToken => "";
        public string UriTokenTeste => "";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://api.asaas.com/v3";
        public string UriRegistroTeste => "https://api-sandbox.asaas.com/v3";
        public bool ExibirToken => false;
        public string LabelToken => "";
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Chave API";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "Senha";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Link;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }

    /// <summary>
    /// A thin REST sender that builds each request from whatever WsBaseUri and ChaveAutenticacao1
    /// hold at call time, so both must be set before every call.
    /// </summary>
    public class RegistroOnlineAsaComunicadorLinkPagamentoV3 :  IRegistroOnlineCobrancaComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        
        /// <summary>
        /// There is no token exchange here; the key travels on every request instead, so calling
        /// this always throws.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            throw new Exception("Método não implementado para esse banco");
        }
        
        /// <summary>
        /// Builds a new client per call from the base address joined with the complement (null
        /// becomes empty). It sends the key in the access_token header and the body as JSON, then
        /// returns the raw RestSharp response undecoded; ConverteRetornoEmResposta casts it back to
        /// IRestResponse.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo,string complementoUrl)
        {
            var client = new RestClient(Path.Combine(WsBaseUri,complementoUrl ?? ""));
            var request = new RestRequest{Method = method,RequestFormat = WsFormat};
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("User-Agent", "TortaRia");
            request.AddHeader("access_token", ChaveAutenticacao1);
            request.AddJsonBody(corpo);
            var resposta = client.Execute(request);
            return resposta;
        }
    }

    /// <summary>
    /// Runs the registration, due-date change and cancellation flows for the link API; the
    /// constructor pairs the communicator with the settings class.
    /// </summary>
    public class RemessaRegistroAsaApiLinkPagamentoV3 : BaseRegistroOnlineCobranca
    {
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";

        public RemessaRegistroAsaApiLinkPagamentoV3()
        {
            ComunicadorWebService = new RegistroOnlineAsaComunicadorLinkPagamentoV3();
            RegistroOnlineCobrancaApi = new RegistroOnlineAsaApiLinkPagamentoV3();
        }
        
        /// <summary>
        /// Each flow handles the batch one document at a time and records API error replies on the
        /// document instead of throwing, so the loop moves on to the next one. Any other process
        /// type throws with its description.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                case EnumTipoProcessoWebService.RegistroLink:
                    var documentoCobrancas = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentoCobrancas)
                    {
                        // An empty RecorrenciaId means a payment link; otherwise the document is a
                        // card charge against a stored token. The body is saved on the document
                        // before the call is made.
                        var objCorpo = String.IsNullOrEmpty(documentoCobranca.RecorrenciaId) ? ObterJsonCorpoApi(documentoCobranca) : ObterJsonCorpoApiCobrancaRecorrente(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        // Credentials are copied from the batch on every pass, so the communicator
                        // carries the batch's current values when the request goes out.
                        PreencherDadosParaComunicacao();
                        RegistrarLinkOuCobrancaRecoorrente(objCorpo, documentoCobranca);
                        
                    }
                    return documentoCobrancas;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    var documentoCobrancas1 = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentoCobrancas1)
                    {
                        var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        PreencherDadosParaComunicacao();
                        AlterarLink(objCorpo, documentoCobranca);
                        
                    }
                    return documentoCobrancas1;
                // Cancellation sends no body, only the id in the URL.
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    var documentoCobrancas2 = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentoCobrancas2)
                    {
                        PreencherDadosParaComunicacao();
                        CancelarLink(documentoCobranca);
                        
                    }
                    return documentoCobrancas2;
                default:
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Body for a charge on an already stored card. Customer and card token come from the
        /// document, and NossoNumero goes into the description. billingType comes from the
        /// normalised parameter lookup, where "Meio De Pagamento" becomes MEIODEPAGAMENTO.
        /// </summary>
        private object ObterJsonCorpoApiCobrancaRecorrente(DocumentoCobranca documentoCobranca)
        {
            var meioDePagamento = RegistroOnlineCobranca.ParametrosApi
                .FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos().RemoverAcentos() == "MEIODEPAGAMENTO")?.Valor;
            return new JsonObject
            {
                {"customer", documentoCobranca.ClienteRecorrenciaId},
                {"value", documentoCobranca.ValorDocumento},
                {"billingType", meioDePagamento},
                {"creditCardToken", documentoCobranca.RecorrenciaId},
                {"externalReference", documentoCobranca.NumeroControle},
                {"description", $"Cobranca Recorrente - {documentoCobranca.NossoNumero}"},
                {"dueDate", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}
            };
        }

        /// <summary>
        /// The DELETE goes to the base address plus the resource segment and TxIdPix. With an empty
        /// TxIdPix it targets the resource segment itself.
        /// </summary>
        private void CancelarLink(DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService
                .ExecutarRequisicao(Method.DELETE, null, $"{ObterComplamentoUrl(documentoCobranca)}/{documentoCobranca.TxIdPix}");
            PreencherDadosDaRespostaCancelar(documentoCobranca, retorno);
        }

        /// <summary>
        /// Only a success reply with deleted set marks the document Cancelado. A success reply with
        /// deleted false falls to the default branch, which adds the reply's ToString text as an
        /// error. An error reply adds every listed error, and neither of those two paths changes
        /// StatusRegistro.
        /// </summary>
        private void PreencherDadosDaRespostaCancelar(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoAsaLinkPagamento>(retorno);
            switch (resposta)
            {
                case RetornoSucessoAsaLinkPagamento respostaSucesso when respostaSucesso.deleted:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                    documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                    documentoCobranca.JsonRetornoApi = respostaSucesso.JsonRetorno;
                    break;
                case RetornoErroAsaLinkPagamento respostaErro:
                    respostaErro.errors.ForEach(erro => documentoCobranca.ErrosRegistro.Add(erro.code + " - " + erro.description));
                    documentoCobranca.JsonRetornoApi = respostaErro.JsonRetorno;
                    break;
                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// PUT goes to the same resource path plus TxIdPix, so the document needs the id saved by a
        /// successful registration. The reply is handled like a registration reply.
        /// </summary>
        private void AlterarLink(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService
                .ExecutarRequisicao(Method.PUT, objCorpo, $"{ObterComplamentoUrl(documentoCobranca)}/{documentoCobranca.TxIdPix}");
            PreencherDadosDaResposta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Only the expiry date is sent, formatted as yyyy-MM-dd.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            return new JsonObject
            {
                {"endDate", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}
            };
        }

        private void RegistrarLinkOuCobrancaRecoorrente(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var complementoUrl = ObterComplamentoUrl(documentoCobranca);
            var retorno = ComunicadorWebService
                .ExecutarRequisicao(Method.POST, objCorpo, complementoUrl);
            PreencherDadosDaResposta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Returns paymentLinks for plain links and payments for recurring card charges. Every call
        /// for a document uses it, so POST, PUT and DELETE target the same resource type.
        /// </summary>
        private string ObterComplamentoUrl(DocumentoCobranca documentoCobranca)
        {
            return string.IsNullOrEmpty(documentoCobranca.RecorrenciaId) ? "paymentLinks" : "payments";
        }
        
        /// <summary>
        /// On success the document becomes Confirmado and ends holding the reply's url and id, even
        /// when these differ from what it had; the if checks only skip the write when the values
        /// already match. On an error reply only the first listed error is recorded and the
        /// document becomes Rejeitado; the raw error JSON is not stored here.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoAsaLinkPagamento>(retorno);
            switch (resposta)
            {
                case RetornoSucessoAsaLinkPagamento respostaSucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    if (string.IsNullOrEmpty(documentoCobranca.LinkUrlPix) || documentoCobranca.LinkUrlPix != respostaSucesso.url) documentoCobranca.LinkUrlPix = respostaSucesso.url;
                    if (string.IsNullOrEmpty(documentoCobranca.TxIdPix) || documentoCobranca.TxIdPix != respostaSucesso.id) documentoCobranca.TxIdPix = respostaSucesso.id;
                    documentoCobranca.JsonRetornoApi = respostaSucesso.JsonRetorno;
                    break;
                case RetornoErroAsaLinkPagamento respostaDeErro:
                    documentoCobranca.ErrosRegistro.Add(respostaDeErro.errors.FirstOrDefault()?.code + " - " + respostaDeErro.errors.FirstOrDefault()?.description);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    break;
            }
        }

        /// <summary>
        /// Decodes a raw reply by HTTP status. For 200 or 201 the body loses its outer quotes,
        /// literal \n pairs and all backslashes before deserialising into T, so a quoted body such
        /// as "{\"id\":\"x\"}" becomes {"id":"x"}. The cleaned text then goes into a JsonRetorno
        /// property when T has one. Any other status yields an error object, decoded from the body
        /// if there is one. With no body it holds a single entry with the numeric status (for
        /// example "404") and the client's ErrorMessage.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var resposta = (IRestResponse) retorno;

            switch ((int) resposta.StatusCode)
            {
                case (int) HttpStatusCode.OK:
                case (int) HttpStatusCode.Created:
                    
                    var response = resposta.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\","");
                    var objDeResposta = JsonConvert.DeserializeObject<T>(response);
                    objDeResposta.GetType().GetProperty(PropriedadeJsonRetornoConsulta)?.SetValue(objDeResposta,response);
                    return objDeResposta;
                default:
                    var respostaDeErro = new RetornoErroAsaLinkPagamento();
                    if (!String.IsNullOrEmpty(resposta.Content))
                    {
                        respostaDeErro = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroAsaLinkPagamento>(resposta);
                        respostaDeErro.JsonRetorno = resposta.Content;
                        return respostaDeErro;
                    }
                    respostaDeErro.errors = new List<Erros> { new Erros {code = ((int) resposta.StatusCode).ToString(), description = resposta.ErrorMessage}};
                    return respostaDeErro;
            }
        }

        /// <summary>
        /// Link body: parameter names are upper-cased and stripped of spaces and accents before
        /// matching. With the defaults this sends CREDIT_CARD and chargeType RECURRENT and adds
        /// subscriptionCycle MONTHLY. INSTALLMENT instead adds maxInstallmentCount from
        /// ParcelamentoCartao, and any other chargeType adds neither.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var meioDePagamento = RegistroOnlineCobranca.ParametrosApi
                .FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos().RemoverAcentos() == "MEIODEPAGAMENTO")?.Valor;
            var tipoDaCobranca = RegistroOnlineCobranca.ParametrosApi
                .FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos().RemoverAcentos() == "TIPODACOBRANCA")?.Valor;
            var periodicidadeDaCobranca = RegistroOnlineCobranca.ParametrosApi
                .FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos().RemoverAcentos() == "PERIODICIDADEDACOBRANCA")?.Valor;
            
            var objCorpo = new JsonObject
            {
                {"name", $"Link - {documentoCobranca.NossoNumero}"},
                {"endDate", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")},
                {"value", documentoCobranca.ValorDocumento},
                {"billingType", meioDePagamento},
                {"chargeType", tipoDaCobranca.EmMaiusculo()},
                {"externalReference", documentoCobranca.NumeroControle},
                {"isAddressRequired", true},
            };
            if (tipoDaCobranca.EmMaiusculo() == "RECURRENT") objCorpo.Add("subscriptionCycle", periodicidadeDaCobranca);
            if (tipoDaCobranca.EmMaiusculo() == "INSTALLMENT") objCorpo.Add("maxInstallmentCount", documentoCobranca.ParcelamentoCartao);
            return objCorpo;
        }

        /// <summary>
        /// Token and the second and third keys are copied too, though the communicator's requests
        /// use only the base URI and the first key.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Returns the message instead of throwing, so a connection test reports its failure as
        /// text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// The flows above have already updated the documents in place, so the batch is returned
        /// unchanged.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }
    }
}
