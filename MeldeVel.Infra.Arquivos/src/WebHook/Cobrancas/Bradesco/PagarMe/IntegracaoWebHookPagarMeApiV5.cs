using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Bradesco.PagarMe;

/// <summary>
/// Describes the PagarMe webhook integration for bank code 237 as a Pix collection feed. It needs
/// no token, no authentication keys and no certificate, so only the registration URL is shown to
/// the user.
/// </summary>
public class IntegracaoWebHookPagarMeApiV5 : IIntegracaoWebHookApi
{
    #region IIntegracaoApi

    public string CodigoApi => "237_PagarMe_V5.0";
    public string DescricaoApi => "WebHook PagarMe Banco Bradesco";
    public string BancoCodigo => "237";
    public string Pais => "BR";
    public bool ExibirUriToken => false;
    public string LabelUriToken => "URL do Token";
    public string UriToken => "https://webhook.example/api";
    public string UriTokenTeste => "https://webhook-stg.example/api";
    public bool ExibirUriRegistro => true;
    public string LabelUriRegistro => "URL WebHook Cobrança Bradesco";
    public string UriRegistro => "https://webhook.example/api";
    public string UriRegistroTeste => "https://webhook-stg.example/api";
    public bool ExibirToken => false;
    public string LabelToken => "Token";
    public bool HabilitaChaveAutenticacao1 => false;
    public bool ChaveAutenticacao1EhSenha => false;
    public string LabelChaveAutenticacao1 => "";
    public bool HabilitaChaveAutenticacao2 => false;
    public bool ChaveAutenticacao2EhSenha => false;
    public string LabelChaveAutenticacao2 => "";
    public bool HabilitaChaveAutenticacao3 => false;
    public bool ChaveAutenticacao3EhSenha => false;
    public string LabelChaveAutenticacao3 => "";
    public bool ExibirGravarValidadeToken => false;
    public bool HabilitaCertificado => false;
    public string LabelCertificado => "";
    public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
    /// <summary>
    /// Starts empty. The processor reads "ID DO WEBHOOK" from the integration's own parameter list,
    /// not from this list.
    /// </summary>
    public List<IParametroApi> ParametrosApi { get; }
    #endregion IIntegracaoApi
    #region IIntegracaoWebHookApi
    public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;
    #endregion IIntegracaoWebHookApi
    #region IProcessoOnlineApi
    public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
    public string UrlCredenciamento => "";
    public bool HabilitaCredenciamento => false;
    #endregion IProcessoOnlineApi
    public IntegracaoWebHookPagarMeApiV5()
    {
        ParametrosApi = new List<IParametroApi>();
    }
}

/// <summary>
/// Talks to the relay over plain REST with no credentials. ObterToken returns an empty object
/// because the API has no token step.
/// </summary>
public class IntegracaoWebHookPagarMeComunicadorV5 :  IIntegracaoWebHookComunicador
{
    #region IIntegracaoComunicador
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

    public dynamic ObterToken(dynamic obj = null)
    {
        return new object();
    }

    /// <summary>
    /// The method and corpo arguments are not used. Every call is a GET with no body, sent to
    /// WsBaseUri joined with complementoUrl.
    /// </summary>
    public dynamic ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
    {
        // Sets the TLS version for the whole process, because ServicePointManager is global. Every
        // call sets it again before sending.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        // Path.Combine puts a slash between the base URI and the relative path. An absolute
        // complementoUrl would replace the base entirely.
        var ws = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
        var request = new RestRequest{Method = Method.GET,RequestFormat = DataFormat.Json};
        var response =  ws.Execute(request);
        return response;
    }

    /// <summary>
    /// Sends a PUT with no body to the given message URL. The response is thrown away, so a failed
    /// mark goes unnoticed and the message is returned as unread on the next poll.
    /// </summary>
    public void MarcarComoLida(string complementoUrl = null)
    {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        var ws = new RestClient(Path.Combine(WsBaseUri, complementoUrl??""));
        var request = new RestRequest{Method = Method.PUT,RequestFormat = DataFormat.Json};
        ws.Execute(request);
    }
    #endregion IIntegracaoComunicador
}

/// <summary>
/// Polls the relay for unread messages. Each "payment-link.finished" message whose status is
/// finished becomes a settled DocumentoWebHook. Titles are matched by NossoNumero.
/// </summary>
public class ProcessamentoWebHookPagarMeV5: BaseIntegracaoWebHook
{
    private const string ParametroIdWebHook                      = "ID DO WEBHOOK";

    public ProcessamentoWebHookPagarMeV5()
    {
        ComunicadorWebService = new IntegracaoWebHookPagarMeComunicadorV5();
        IntegracaoWebHookApi  = new IntegracaoWebHookPagarMeApiV5();
    }

    protected override object TestarComunicacaoComunicacao()
    {
        throw new Exception($"Erro: Teste de comunicação não implementado para esse banco!");
    }

    protected internal override object ProcessarNoWebService()
    {
        // Only ConsultarWebHook is supported. Any other process throws before anything is sent.
        if(ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
            throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
        IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.NossoNumero;
        // The base URI must be set before ConsultarWebHook builds requests. Otherwise Path.Combine
        // receives a null base.
        PreencherDadosParaComunicacao();
        ConsultarWebHook();
        return DocumentosWebHook;
    }

    private void ConsultarWebHook()
    {
        // The parameter name is compared after upper-casing, so any casing of "id do webhook"
        // matches. A missing or empty value stops the poll.
        var idWebHook = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
        if(string.IsNullOrEmpty(idWebHook))
            throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {IntegracaoWebHookApi.CodigoApi}-{IntegracaoWebHookApi.DescricaoApi}");
        var urlRequest = $"receive/{idWebHook}/messages/nao_lidas";
        var response =  (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, urlRequest);
        // Only 200 is treated as success. Any other status, including other 2xx codes, goes to the
        // error branch.
        switch ((int)response.StatusCode)
        {
            case 200:
            {
                // An empty array gives no documents and marks nothing as read.
                var listRetorno = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(response);
                var mensagensLidas = new List<string>();
                foreach(var retWebHook in listRetorno)
                {
                    // Each message body is a separate JSON document. Dates are converted to local
                    // time, so the date strings below follow the server's clock.
                    var retWebHookPagarMe = JsonConvert.DeserializeObject<RetornoBradescoWebHookPagarMe>(retWebHook.body,
                        new JsonSerializerSettings
                        {
                            DateFormatHandling   = DateFormatHandling.IsoDateFormat,
                            DateTimeZoneHandling = DateTimeZoneHandling.Local
                        });
                    var retornoTitulo = new DocumentoWebHook{JsonRetorno   = retWebHook.body};
                    // Other event types, and links that are not yet finished, produce no document
                    // but are still marked as read below. They will not be delivered again.
                    if (retWebHookPagarMe.type == "payment-link.finished")
                    {
                        var invoice = retWebHookPagarMe.data;
                        if (invoice.status == StatusPagarMeWebHookCobranca.Liquidado)
                        {
                            // Both the credit date and the occurrence date come from the event's
                            // created_at, because the payload has no separate settlement date.
                            var dataCreditoCob = retWebHookPagarMe.created_at;
                            var dataOcorrencia = retWebHookPagarMe.created_at;
                            // total_cost is in cents and is a decimal, so dividing keeps the
                            // fraction. For example, 12345 becomes 123.45.
                            var valor          = invoice.cart_settings.total_cost/100;
                            var ocorrenciaCob = new OcorrenciaCobranca
                            {
                                OcorrenciaCodigo = "00",
                                HistoricoDiario  = $"CR Boleto API [{invoice.id}] Aprovado",
                                ValorCredito = valor,
                                DataCredito      = dataCreditoCob.ConverteDataParaString("dd/MM/yyyy"),
                                DataOcorrencia   = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                                Banco            = IntegracaoWebHook.BancoCodigo,
                                Pagamento        = true
                            };
                            retornoTitulo.Id                = invoice.id;
                            retornoTitulo.StatusRegistro    = StatusDeBoletoEnum.Baixado;
                            retornoTitulo.Observacoes       = ocorrenciaCob.HistoricoDiario;
                            retornoTitulo.OcorrenciaCobranca= ocorrenciaCob;
                            retornoTitulo.LinkUrl           = invoice.url;
                            DocumentosWebHook.Add(retornoTitulo);
                        }
                    }
                    // Takes the second segment of the message id split on '/'. An id with no '/'
                    // throws IndexOutOfRangeException and ends the loop, leaving all the messages
                    // unread, as they are marked only after the whole batch is read.
                    mensagensLidas.Add(retWebHook.id.Split('/')[1]);
                }
                foreach (var mensagemId in mensagensLidas)
                    MarcarComoLida(mensagemId);
                return;
            }
            default:
            {
                // An empty body means a transport failure or an error with no body, and the
                // client's error message is reported instead.
                if (string.IsNullOrEmpty(response.Content))
                {
                    throw new Exception($"Erro [{response.ErrorMessage}] ao consultar WebHook");
                }

                // The error body is expected to be a JSON array. The error is reported to the
                // caller as an exception carrying the status code and the body.
                var erroPagarMe = new JsonDeserializer().Deserialize<List<RetornoErroWebHook>>(response);
                var retornoErro = erroPagarMe?.FirstOrDefault();
                if (retornoErro != null)
                    retornoErro.status  = response.StatusCode.ToString();
                throw new Exception($"Erro [{(int)response.StatusCode} {response.StatusCode}] ao consultar WebHook: {response.Content}");
            }
        }
    }

    /// <summary>
    /// Rebuilds the URL from the same webhook id used for the poll, so a single message is
    /// addressed under the same unread path.
    /// </summary>
    private void MarcarComoLida(string messageId)
    {
        var idWebHook = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
        if(string.IsNullOrEmpty(idWebHook))
            throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");
        var urlRequest = $"receive/{idWebHook}/messages/nao_lidas/{messageId}";
        this.ComunicadorWebService.MarcarComoLida(urlRequest);
    }

    private void PreencherDadosParaComunicacao()
    {
        ComunicadorWebService.WsBaseUri           = IntegracaoWebHook.WsUriRegistro;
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
public class RetornoBradescoWebHookPagarMe
{
    public string    id          { get; set;}
    public Account account    { get; set;}
    public string    type        { get; set;}
    public DateTime  created_at  { get; set;}
    public Data      data        { get; set;}

}
public class Account
{
    public string id   { get; set;}
    public string name { get; set;}

}
public class Data
{
    public string          id                   { get; set;}
    public string          name                 { get; set;}
    public string          status               { get; set;}
    public string          url                  { get; set;}
    public string          payment_link_type    { get; set;}
    public DateTime        expires_at           { get; set;}
    public DateTime        expiration_date      { get; set;}
    public AccountInfo     account_info         { get; set;}
    public PaymentSettings payment_settings     { get; set;}
    public CartSettings    cart_settings        { get; set;}
    public CustomerSettings customer_settings   { get; set;}

}

public class AccountInfo
{
    public string merchant_id      { get; set;}
    public string account_id       { get; set;}
    public string merchant_name    { get; set;}
    public string account_name     { get; set;}
    public string account_type     { get; set;}

}

public class PaymentSettings
{
    public List<string>       accepted_payment_methods       { get; set;}
    public List<string>       accepted_multi_payment_methods { get; set;}
    public string             statement_descriptor           { get; set;}
    public CreditCardSettings credit_card_settings           { get; set;}
    public PixSettings        pix_settings                   { get; set;}

}

public class CreditCardSettings
{
    public string            operation_type { get; set;}
    public List<Installment> installments   { get; set;}

}

public class Installment
{
    public int     number { get; set;}
    public decimal total  { get; set;}

}

public class PixSettings
{
    public DateTime expires_at { get; set;}

}

public class CartSettings
{
    public decimal    item_total_cost { get; set;}
    public decimal    total_cost      { get; set;}
    public List<Item> items           { get; set;}

}

public class Item
{
    public string  name             { get; set;}
    public decimal amount           { get; set;}
    public int     default_quantity { get; set;}

}

public class CustomerSettings
{
    public string customer_id { get; set;}
    public bool   editable    { get; set;}

}

/// <summary>
/// These are the status strings PagarMe sends. Only Liquidado ("finished") is checked here, and the
/// comparison is case-sensitive.
/// </summary>
public class StatusPagarMeWebHookCobranca
{
    public const string Criado                  = "created";
    public const string Atualizado              = "updated";
    public const string Pago                    = "paid";
    public const string FalhaPagamento          = "payment_failed";
    public const string Estornada               = "refunded";
    public const string Pendente                = "pending";
    public const string EmProcessamento         = "processing";
    public const string PagaAMenos              = "underpaid";
    public const string PagaAMais               = "overpaid";
    public const string ParcialmenteCancelada   = "partial_canceled";
    public const string Chargeback              = "chargedback";
    public const string Liquidado               = "finished";
}
