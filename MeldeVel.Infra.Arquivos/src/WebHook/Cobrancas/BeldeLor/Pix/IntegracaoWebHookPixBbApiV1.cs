/*
 * Declares the Pix webhook integration for bank code 001 and the processor that polls a relay for
 * unread messages. Each Pix payment in those messages becomes a settled DocumentoWebHook keyed by
 * txid, and the messages are then marked as read. ProcessarNoWebService is the entry point: it
 * sets the title identifier to txid and copies WsUriRegistro into the communicator's base URI, and
 * only then calls ConsultarWebHook. The poll and every read mark build their URLs from the same
 * "ID DO WEBHOOK" parameter, so a missing value stops both. The JSON classes at the end mirror a
 * message body: a list of Pix entries, each with an optional breakdown of original amount, fine
 * and interest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Pix;

/// <summary>
/// Describes the integration for bank code 001 as a Pix collection webhook. Token, authentication
/// keys and certificate are all disabled, and ExibirUriRegistro is the only display flag set to
/// true, so the registration URL is the one endpoint the user sees.
/// </summary>
public class IntegracaoWebHookPixBbApiV1 : IIntegracaoWebHookApi
{
    #region IIntegracaoApi

    public string CodigoApi => "001_PIX_V1.0";
    public string DescricaoApi => "WebHook PIX Banco Brasil";
    public string BancoCodigo => "001";
    public string Pais => "BR";
    public bool ExibirUriToken => false;
    public string LabelUriToken => "URL do Token";
    public string UriToken => "https://webhook.example/api";
    public string UriTokenTeste => "https://webhook-stg.example/api";
    public bool ExibirUriRegistro => true;
    public string LabelUriRegistro => "URL WebHook Cobrança BB";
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
    /// Created empty in the constructor. The processor reads "ID DO WEBHOOK" from
    /// IntegracaoWebHook.ParametrosApi, not from this list.
    /// </summary>
    public List<IParametroApi> ParametrosApi { get; }
    #endregion IIntegracaoApi
    #region IIntegracaoWebHookApi
    public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;
    #endregion IIntegracaoWebHookApi
    #region IProcessoOnlineApi
    /// <summary>
    /// There is no credentialing step here, and the processor's Credenciamento throws if it is
    /// called.
    /// </summary>
    public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
    public string UrlCredenciamento => "";
    public bool HabilitaCredenciamento => false;
    #endregion IProcessoOnlineApi
    public IntegracaoWebHookPixBbApiV1()
    {
        ParametrosApi = new List<IParametroApi>();
    }
}

/// <summary>
/// Polls the relay for BeldeLor Pix notifications. Every Pix entry in a message becomes a
/// settled document, matched by txid.
/// </summary>
public class ProcessamentoWebHookPixBbV1: BaseIntegracaoWebHook
{
    /// <summary>
    /// Configured parameter names are upper-cased before they are compared with this constant, so
    /// it must stay upper case or no parameter will ever match.
    /// </summary>
    private const string ParametroIdWebHook                      = "ID DO WEBHOOK";

    public ProcessamentoWebHookPixBbV1()
    {
        ComunicadorWebService = new IntegracaoWebHookPixBbComunicadorV1();
        IntegracaoWebHookApi  = new IntegracaoWebHookPixBbApiV1();
    }

    /// <summary>
    /// A communication test is not supported for this integration and always throws.
    /// </summary>
    protected override object TestarComunicacaoComunicacao()
    {
        throw new Exception($"Erro: Teste de comunicação não implementado para esse banco!");
    }

    protected internal override object ProcessarNoWebService()
    {
        // Any process other than ConsultarWebHook throws before a request is built or the base URI
        // is set.
        if(ProcessoWebService != EnumTipoProcessoWebService.ConsultarWebHook)
            throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
        // Tells the caller to match titles by txid, which is the value each document's Id receives
        // below.
        IntegracaoWebHook.TipoIdentificadoWebHookTituloEnum = TipoIdentificadoWebHookTituloEnum.IdentificadorTxId;
        // Must run before ConsultarWebHook, because both the poll and the read marks build their
        // requests on WsBaseUri.
        PreencherDadosParaComunicacao();
        ConsultarWebHook();
        return DocumentosWebHook;
    }

    private void ConsultarWebHook()
    {
        // A parameter named "id do webhook" with the value "abc" yields the URL
        // "receive/abc/messages/nao_lidas". A missing parameter or an empty value throws before
        // any request is sent.
        var idWebHook = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() ==  ParametroIdWebHook)?.Valor ?? "";
        if(string.IsNullOrEmpty(idWebHook))
            throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api {IntegracaoWebHookApi.CodigoApi}-{IntegracaoWebHookApi.DescricaoApi}");
        var urlRequest = $"receive/{idWebHook}/messages/nao_lidas";
        // ExecutarRequisicao returns dynamic, and this cast assumes it yields a RestSharp
        // response.
        var response =  (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, urlRequest);
        // Only 200 is treated as success. Every other status, including other 2xx codes, goes to
        // the error branch.
        switch ((int)response.StatusCode)
        {
            case 200:
            {
                // Each relay message carries an id and a body string that holds the Pix JSON. An
                // empty array produces no documents and sends no marks.
                var listRetorno = new JsonDeserializer().Deserialize<List<RetornoWebHook>>(response);
                var mensagensLidas = new List<string>();
                foreach(var retWebHook in listRetorno)
                {
                    // Each body is parsed on its own. Local date handling converts horario to the
                    // server's time zone, so near midnight the dd/MM/yyyy strings can show a
                    // different day from the payload.
                    var retWebHookPix = JsonConvert.DeserializeObject<RetornoBbWebHookPix>(retWebHook.body,
                        new JsonSerializerSettings
                        {
                            DateFormatHandling   = DateFormatHandling.IsoDateFormat,
                            DateTimeZoneHandling = DateTimeZoneHandling.Local
                        });
                    // A message may carry several Pix payments, and each one produces its own
                    // document. A null pix list throws NullReferenceException.
                    foreach (var pix in retWebHookPix.pix)
                    {
                        var retornoTitulo = new DocumentoWebHook{JsonRetorno   = retWebHook.body};
                        // The entry has no separate settlement date, so horario is used for both
                        // the credit date and the occurrence date.
                        var dataCreditoCob = pix.horario;
                        var dataOcorrencia = pix.horario;
                        var valorCredito = pix.valor;
                        // A payment without componentesValor.original is taken as charged at
                        // the amount paid.
                        var valorCobrado = pix.componentesValor?.original?.valor ?? valorCredito;
                        // The discount is the shortfall of the amount paid against the amount
                        // charged, and it is never negative. For example, charged 100.00 and paid
                        // 95.00 gives a discount of 5.00, while paying 105.00 gives 0.
                        var valorDesconto= valorCobrado>valorCredito?(valorCobrado-valorCredito):0;
                        // Interest and fine are optional in the payload and default to zero when
                        // absent.
                        var valorJuros   = pix.componentesValor?.juros?.valor??0;
                        var valorMulta   = pix.componentesValor?.multa?.valor??0;
                        // Every entry is recorded as a paid occurrence with the same fixed code.
                        // The history text embeds the txid; for example, txid "abc123" gives "CR
                        // Boleto API PIX [abc123] Aprovado".
                        var ocorrenciaCob = new OcorrenciaCobranca
                        {
                            OcorrenciaCodigo = "00",
                            HistoricoDiario  = $"CR Boleto API PIX [{pix.txid}] Aprovado",
                            ValorCredito     = valorCredito,
                            DataCredito      = dataCreditoCob.ConverteDataParaString("dd/MM/yyyy"),
                            DataOcorrencia   = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                            Banco            = IntegracaoWebHook.BancoCodigo,
                            Pagamento        = true,
                            ValorDesconto    = valorDesconto,
                            ValorJurosPago   = valorJuros,
                            ValorMultaPaga   = valorMulta,
                        };
                        // Status Baixado records the title as settled, and the Id carries the txid
                        // that the caller matches on.
                        retornoTitulo.Id                = pix.txid;
                        retornoTitulo.StatusRegistro    = StatusDeBoletoEnum.Baixado;
                        retornoTitulo.Observacoes       = ocorrenciaCob.HistoricoDiario;
                        retornoTitulo.OcorrenciaCobranca= ocorrenciaCob;
                        // The mark is sent once for each Pix entry rather than once per message,
                        // so a message with three entries is marked three times. A message with an
                        // empty pix list is never marked and will come back on every poll. Marks
                        // are sent only after the whole batch is read, so a failure leaves the
                        // messages unread.
                        mensagensLidas.Add(retWebHook.id.Split('/')[1]);
                        DocumentosWebHook.Add(retornoTitulo);
                    }
                }

                // Marks are sent one at a time after every message has been parsed. If one mark
                // throws, the remaining marks are skipped and ProcessarNoWebService never reaches
                // its return.
                foreach (var mensagemId in mensagensLidas)
                    MarcarComoLida(mensagemId);
                return;
            }
            default:
            {
                // An empty body means the request failed at transport level or the server sent no
                // content, so the client's error message is reported instead.
                if (string.IsNullOrEmpty(response.Content))
                {
                    throw new Exception($"Erro [{response.ErrorMessage}] ao consultar WebHook");
                }

                // As in the PagarMe flow, a non-200 response with a body is raised with the status
                // code and the body.
                var erroPix = new JsonDeserializer().Deserialize<List<RetornoErroWebHook>>(response);
                var retornoErro = erroPix?.FirstOrDefault();
                if (retornoErro != null)
                    retornoErro.status  = response.StatusCode.ToString();
                // A 404 with a body, for example, produces "Erro [404 NotFound] ao consultar
                // WebHook:" followed by the raw body.
                throw new Exception($"Erro [{(int)response.StatusCode} {response.StatusCode}] ao consultar WebHook: {response.Content}");
            }
        }
    }

    private void MarcarComoLida(string messageId)
    {
        // The parameter is looked up again for every mark rather than reused from the poll, so
        // each mark repeats the same check.
        var idWebHook = IntegracaoWebHook.ParametrosApi.FirstOrDefault(p => p.Nome.ToUpper() == ParametroIdWebHook)?.Valor ?? "";
        if(string.IsNullOrEmpty(idWebHook))
            throw new Exception($"O parametro [{ParametroIdWebHook}] é obrigatório no paramentro Api");
        // With webhook id "abc" and message id "m1", the mark goes to
        // "receive/abc/messages/nao_lidas/m1".
        var urlRequest = $"receive/{idWebHook}/messages/nao_lidas/{messageId}";
        this.ComunicadorWebService.MarcarComoLida(urlRequest);
    }

    private void PreencherDadosParaComunicacao()
    {
        // Every relative URL in this class is resolved against this base.
        ComunicadorWebService.WsBaseUri           = IntegracaoWebHook.WsUriRegistro;
    }

    /// <summary>
    /// The response is ignored and the integration is returned unchanged.
    /// </summary>
    protected override IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService)
    {
        return IntegracaoWebHook;
    }

    protected internal override object Credenciamento()
    {
        // This API has no credentialing, so the call always throws.
        throw new Exception($"API não possuir credecimento!");
    }
}

/// <summary>
/// Breakdown of the charged amount: the original value plus optional fine and interest, each
/// holding a single valor.
/// </summary>
public class ComponentesValor
{
    /// <summary>
    /// Each part is null when it is absent from the JSON, which is why the processor reads them
    /// through null-conditional access.
    /// </summary>
    public Original original { get; set; }
    public Multa    multa    { get; set; }
    public Juros    juros    { get; set; }
}
public class Original
{
    public decimal valor { get; set; }
}
public class Multa
{
    public decimal valor { get; set; }
}
public class Juros
{
    public decimal valor { get; set; }
}
/// <summary>
/// One Pix payment inside a message body. The processor reads only txid, valor, componentesValor
/// and horario from it.
/// </summary>
public class Pix
{
    public string           endToEndId      { get; set; }
    public string           txid            { get; set; }
    public decimal          valor           { get; set; }
    public ComponentesValor componentesValor {get; set; }
    public string           chave           { get; set; }
    public DateTime         horario         { get; set; }
    public string           infoPagador     { get; set; }
}

public class RetornoBbWebHookPix
{
    /// <summary>
    /// Null when the body has no "pix" property, and in that case the processor's loop over it
    /// throws.
    /// </summary>
    public List<Pix> pix { get; set; }
}
