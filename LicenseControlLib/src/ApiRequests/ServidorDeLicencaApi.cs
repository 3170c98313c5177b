/*
 * Posts a licence request to the configured server and reads the reply as T, sorting each failure
 * into an exception. Enviar serialises the request's InSnakeCase object and waits synchronously on
 * one shared HttpClient. Transport faults and 5xx replies become ServidorIndisponivelException,
 * other non-success replies go through ExcecaoDoErro, and a body that fails to deserialise becomes
 * RequisicaoException.
 */
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Text;
using LicenseControlLib.ApiRequests.Exceptions;
using LicenseControlLib.ApiRequests.Interfaces;
using LicenseControlLib.ApiRequests.Models;
using Newtonsoft.Json;

namespace LicenseControlLib.ApiRequests;

/// <summary>
/// Posts requests to the licence server as JSON and turns its refusals into the exceptions of
/// ApiRequests.Exceptions. The server's address comes from the LICENSE_SERVER_URL setting.
/// </summary>
public class ServidorDeLicencaApi
{
    public const string VariavelDoEndereco = "LICENSE_SERVER_URL";

    /// <summary>
    /// Shared by all instances and calls; its 30-second timeout surfaces as TaskCanceledException,
    /// which Enviar treats as an outage.
    /// </summary>
    private static readonly HttpClient Cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    public ServidorDeLicencaApi(string endereco = null)
    {
        // An explicit address wins; otherwise the environment variable is read only here, so later
        // changes to it do not reach this instance.
        Endereco = endereco ?? Environment.GetEnvironmentVariable(VariavelDoEndereco);
    }

    public string Endereco { get; }

    /// <summary>
    /// A missing address is an error of its own (not an outage, which a stored licence may outlast);
    /// an address that does not answer, and a 5xx answer, give ServidorIndisponivelException; any
    /// other refusal gives the exception of its error code.
    /// </summary>
    public T Enviar<T>(string recurso, IRequisicaoDaLicenca requisicao)
    {
        if (string.IsNullOrWhiteSpace(Endereco))
            throw new InvalidOperationException("Endereço do servidor de licença não configurado");

        var url = Endereco.TrimEnd('/') + "/" + recurso;
        HttpResponseMessage resposta;
        string conteudo;
        try
        {
            var corpo = new StringContent(JsonConvert.SerializeObject(requisicao.InSnakeCase()), Encoding.UTF8, "application/json");
            // GetAwaiter().GetResult() blocks until the reply is read and rethrows the original
            // exception, not an AggregateException, so the filter below can match its type.
            resposta = Cliente.PostAsync(url, corpo).GetAwaiter().GetResult();
            conteudo = resposta.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
        catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is UriFormatException)
        {
            throw new ServidorIndisponivelException(resource: recurso, innerException: ex);
        }

        // Tested before IsSuccessStatusCode, so server faults count as unavailability rather than
        // as a refusal.
        if ((int)resposta.StatusCode >= 500)
            throw new ServidorIndisponivelException(resource: recurso, responseContent: conteudo);

        if (!resposta.IsSuccessStatusCode)
            throw ExcecaoDoErro(recurso, conteudo, (requisicao as RequisicaoDaLicenca)?.DadosDoAmbiente.ProductName);

        try
        {
            return JsonConvert.DeserializeObject<T>(conteudo);
        }
        catch (JsonException ex)
        {
            throw new RequisicaoException(recurso, ex);
        }
    }

    private static Exception ExcecaoDoErro(string recurso, string conteudo, string produto)
    {
        RetornoDeErroDoServidor erro = null;
        try
        {
            erro = JsonConvert.DeserializeObject<RetornoDeErroDoServidor>(conteudo);
        }
        catch (JsonException)
        {
        }

        // A body that is not JSON or is empty, or a code that Enum.TryParse rejects (case is
        // ignored), still gives an exception holding the raw content.
        if (erro == null || !Enum.TryParse(erro.Codigo, true, out ErrosDoServidor codigo))
            return new ComDadosDaRespostaException(erro?.Mensagem, recurso, conteudo);

        var mensagem = string.IsNullOrWhiteSpace(erro.Mensagem) ? Descricao(codigo) : erro.Mensagem;
        switch (codigo)
        {
            case ErrosDoServidor.L001:
                return new LicencaServidorNaoEncontradaException(mensagem);
            case ErrosDoServidor.L002:
            case ErrosDoServidor.L003:
                return new SistemaServidorNaoEncontradoException(mensagem);
            case ErrosDoServidor.L007:
                // Built from the product name, not the server's message; the name is null when the
                // request is not a RequisicaoDaLicenca.
                return new LicencaExpiradaException(produto);
            case ErrosDoServidor.L012:
            case ErrosDoServidor.L019:
                return new LimiteMaximoUsuariosPorLicencaException(mensagem);
            case ErrosDoServidor.L013:
            case ErrosDoServidor.L021:
                return new CNPJNaoValidoParaProdutoPedidoException(mensagem);
            default:
                return new ComDadosDaRespostaException(mensagem, recurso, conteudo);
        }
    }

    /// <summary>
    /// Reads the DescriptionAttribute on the enum field; a code without one gives null.
    /// </summary>
    private static string Descricao(ErrosDoServidor codigo) =>
        (typeof(ErrosDoServidor).GetField(codigo.ToString())
            .GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute)?.Description;
}
