/*
 * Provides helpers for the Nancy HTTP API. They build a one-key JSON body, turn a handler
 * exception into a status 500 JSON response, read a request body as UTF-8 text, and validate a
 * boleto request. When an exception message contains neither "Boleto" nor "Erro:",
 * ObterResponseDeErro first writes the API service's restart file with the exception text, then
 * logs and answers. StaticObject serializes the log4net writes made here.
 */
using log4net;
using Nancy;
using Nancy.Responses;
using System.Text;

namespace MeldeVel.Service.Servicos.Api;

public static class ApiExtensions
{
    private const string MsgBoleto = "Boleto";
    private const string MsgErro = "Erro:";
    private static readonly ILog Log = LogManager.GetLogger("ApiExtensions");
    private static readonly object StaticObject = new();

    /// <summary>
    /// The key is "error" only for status 500 and "msg" for every other status. For example, status
    /// 200 with "ok" serializes to {"msg":"ok"}.
    /// </summary>
    public static JsonResponse ObterJsonResponse(this NancyContext context, string erroOuMensagem, HttpStatusCode httpStatusCode)
    {
        var key = httpStatusCode == HttpStatusCode.InternalServerError
            ? "error"
            : "msg";

        var response = new Dictionary<string, string>
        {
            [key] = erroOuMensagem,
        };

        var jsonResponse = new JsonResponse(response, new DefaultJsonSerializer(context.Environment), context.Environment)
        {
            StatusCode = httpStatusCode
        };

        return jsonResponse;
    }

    public static Response ObterResponseDeErro(this NancyContext context, Exception ex, string url)
    {
        // Messages containing "Boleto" or "Erro:" skip the restart file. Any other message writes
        // it before logging.
        if (!ex.Message.Contains(MsgBoleto) && !ex.Message.Contains(MsgErro))
        {
            CriarArquivoDeReinicio(TortaRiaApiRest.DefinicaoDeServico.NomeDoServico, new Exception($"Erro [{ex.Message}] Execução do Metodo [{url}]"));
        }
        lock (StaticObject)
        {
            Log.Error($"Erro [{ex.Message}] Execução do Metodo [{url}]");
        }
        // The raw exception message goes back to the caller under the "error" key with status 500.
        var jsonresponse = context.ObterJsonResponse(ex.Message, HttpStatusCode.InternalServerError);
        return jsonresponse;
    }

    /// <summary>
    /// Runs the handler and turns any exception it raises into the error response of the request.
    /// </summary>
    public static Response ExecutarMetodoProtegido(NancyContext context, Func<Response> metodo)
    {
        try
        {
            return metodo();
        }
        catch (Exception ex)
        {
            return context.ObterResponseDeErro(ex, context.Request.Url);
        }
    }

    /// <summary>
    /// The handler has already run and caught its own errors; its response is returned as it is.
    /// </summary>
    public static Response ExecutarMetodoProtegido(NancyContext context, Response response) => response;

    /// <summary>
    /// Sizes the buffer from Body.Length, reads into it with a single Read call, and decodes the
    /// bytes as UTF-8.
    /// </summary>
    public static string ObterBodyString(this Request request)
    {
        var newStrem = request.Body;
        var bytes = new byte[request.Body.Length];
        newStrem.Read(bytes, 0, (int)request.Body.Length);
        string bodyAsString = Encoding.UTF8.GetString(bytes);
        return bodyAsString;
    }

    /// <summary>
    /// The path comes from Program for the given service name. Any existing file is deleted first,
    /// so the file then holds only the latest exception's ToString text.
    /// </summary>
    private static void CriarArquivoDeReinicio(string nomeDoServico, Exception exception)
    {
        var pathArquivoDeReinicio = Program.ObterNomeDoArquivoDeReinicio(nomeDoServico);

        lock (StaticObject)
        {
            Log?.Info($"Criando o arquivo de Reinicio do Serviço em [{pathArquivoDeReinicio}]");
        }
        if (File.Exists(pathArquivoDeReinicio)) File.Delete(pathArquivoDeReinicio);
        File.WriteAllText(pathArquivoDeReinicio, exception.ToString());
    }

    /// <summary>
    /// True only when EmpresaId and NumeroDaNota are both positive and TipoDeDocumento is neither
    /// null nor empty. For example, EmpresaId 0 fails whatever the other fields hold.
    /// </summary>
    public static bool GerarBoletoValido(this GerarBoletoRequest gerarBoletoRequest)
    {
        return gerarBoletoRequest.EmpresaId > 0 &&
               gerarBoletoRequest.NumeroDaNota > 0 &&
               !string.IsNullOrEmpty(gerarBoletoRequest.TipoDeDocumento);
    }
}
