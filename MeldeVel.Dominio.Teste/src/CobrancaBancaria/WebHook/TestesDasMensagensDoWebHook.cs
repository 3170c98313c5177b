/*
 * Feeds a webhook reader canned relay answers through a local HttpListener and checks the
 * documents it produces. Consultar answers GET requests with the given status and message list and
 * every other method with 200 and an empty body, and records each method and path. It then calls
 * the reader's non-public ProcessarNoWebService by reflection and unwraps
 * TargetInvocationException, so tests see the reader's own exception. Mensagem nests the slips as
 * a JSON string inside a message body, and Boleto builds one settled slip.
 */
using System.Net;
using System.Reflection;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Cobranca;
using Newtonsoft.Json;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.WebHook;

/// <summary>
/// The BB collection reader polling the relay, as IntegracaoWebHook runs it, but with the relay's
/// address pointed at a local listener that answers as the relay (the reader's address is fixed
/// in the API, so the reader is driven directly).
/// </summary>
public class TestesDasMensagensDoWebHook
{
    /// <summary>
    /// Every case uses this port and opens and closes its own listener on it, so the cases cannot
    /// overlap.
    /// </summary>
    private const int Porta = 55422;

    private static List<DocumentoWebHook> Consultar(int status, string mensagens, List<string> chamadas)
    {
        var ouvinte = new HttpListener();
        ouvinte.Prefixes.Add($"http://127.0.0.1:{Porta}/");
        ouvinte.Start();
        Task.Run(() =>
        {
            while (ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                try { contexto = ouvinte.GetContext(); } catch (HttpListenerException) { return; }
                var leitura = contexto.Request.HttpMethod == "GET";
                lock (chamadas) chamadas.Add(contexto.Request.HttpMethod + " " + contexto.Request.Url!.AbsolutePath);
                // Only reads get the case's status, so marking messages as read with PUT always
                // succeeds.
                contexto.Response.StatusCode = leitura ? status : 200;
                var bytes = Encoding.UTF8.GetBytes(leitura ? mensagens : "");
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            }
        });
        // The webhook id parameter, wh, is part of the relay path, as the PUT to /receive/wh/...
        // checked below shows.
        var leitor = new ProcessamentoWebHookCobrancaBbV1
        {
            ProcessoWebService = EnumTipoProcessoWebService.ConsultarWebHook,
            IntegracaoWebHook = new IntegracaoWebHook
            {
                WsUriRegistro = $"http://127.0.0.1:{Porta}", BancoCodigo = "001",
                ParametrosApi = new List<IParametroApi> { new ParametroApi { Nome = "ID DO WEBHOOK", Valor = "wh" } }
            }
        };
        try
        {
            // Invoke wraps any exception thrown inside the method, and the catch below rethrows
            // the inner one so that Assert.Throws sees the reader's exception type.
            typeof(BaseServicoProcessoOnline).GetMethod("ProcessarNoWebService", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(leitor, null);
            return leitor.DocumentosWebHook;
        }
        catch (TargetInvocationException erro)
        {
            throw erro.InnerException!;
        }
        finally
        {
            // Closing the listener makes the pending GetContext throw, which ends the serving
            // task.
            ouvinte.Close();
        }
    }

    /// <summary>
    /// body holds the slip array serialized a second time, as a string inside the message JSON.
    /// </summary>
    private static string Mensagem(string id, params object[] boletos) =>
        JsonConvert.SerializeObject(new { id, body = JsonConvert.SerializeObject(boletos) });

    private static object Boleto(string id, string dataLiquidacao) => new
    {
        id, dataVencimento = "01.03.2024", valorOriginal = 100m, valorPagoSacado = 100m, codigoEstadoBaixaOperacional = 1, dataLiquidacao
    };

    [Fact]
    public void Cada_boleto_liquidado_da_mensagem_vira_um_documento_com_a_sua_data()
    {
        var chamadas = new List<string>();
        // The two settlement dates use different formats, one with slashes and a time, the other
        // ISO; both must come out as dd/MM/yyyy.
        var documentos = Consultar(200, "[" + Mensagem("wh/1", Boleto("1", "05/03/2024 10:00:00"), Boleto("2", "2024-03-06T10:00:00")) + "]", chamadas);

        // Ids come out left-padded with zeros to seventeen digits: 1 becomes 00000000000000001.
        Assert.Equal(new[] { "00000000000000001 05/03/2024", "00000000000000002 06/03/2024" },
            documentos.Select(d => d.Id + " " + d.OcorrenciaCobranca.DataCredito));
        // Message wh/1 is marked read through the part after its slash, 1.
        Assert.Contains("PUT /receive/wh/messages/nao_lidas/1", chamadas);
    }

    [Fact]
    public void Mensagem_que_falha_no_lote_deixa_as_anteriores_sem_marcar_como_lidas()
    {
        // The second message id has no slash, and the reader fails on it with
        // IndexOutOfRangeException.
        var mensagens = "[" + Mensagem("wh/1", Boleto("1", "05/03/2024")) + "," + Mensagem("sem-barra", Boleto("2", "05/03/2024")) + "]";

        var chamadas = new List<string>();

        Assert.Throws<IndexOutOfRangeException>(() => Consultar(200, mensagens, chamadas));
        // No PUT is sent, not even for the valid first message, so messages are marked read only
        // after the whole batch has been read.
        Assert.DoesNotContain(chamadas, c => c.StartsWith("PUT"));
    }

    [Fact]
    public void Erro_do_relay_com_corpo_e_informado()
    {
        // A 500 answer with a body must surface as a plain Exception whose message starts with the
        // status name.
        var erro = Assert.Throws<Exception>(() => Consultar(500, "[{\"status\":\"500\",\"message\":\"falha\"}]", new List<string>()));

        Assert.StartsWith("Erro [InternalServerError] ao consultar WebHook", erro.Message);
    }
}
