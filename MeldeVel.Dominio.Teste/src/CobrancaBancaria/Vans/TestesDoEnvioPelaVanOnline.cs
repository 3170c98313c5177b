/*
 * Sends one remittance file through IntegracaoVanOnline to a local HttpListener that records the
 * path and Authorization header of each call. The listener refuses any upload that does not carry
 * the token it hands out at /token, so the token preset as valid for an hour still gets a 401, and
 * the run must fetch a new token and resend. The temporary remittance file and the listener are
 * released in finally.
 */
using System.Net;
using System.Text;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Vans;

/// <summary>
/// A remittance sent through the VAN's API (IntegracaoVanOnline, as the VAN job runs it), against a
/// local listener that answers as the VAN.
/// </summary>
public class TestesDoEnvioPelaVanOnline
{
    [Fact]
    public void Envio_recusado_por_token_vencido_renova_o_token_e_reenvia()
    {
        // A fixed port, so the test fails if another process already holds it.
        const int porta = 55421;
        var ouvinte = new HttpListener();
        ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
        ouvinte.Start();
        var chamadas = new List<string>();
        var van = Task.Run(() =>
        {
            // The VAN still takes the stored token as valid by date, but refuses it.
            while (ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                // Close in finally makes GetContext throw HttpListenerException, which ends the
                // serving loop.
                try { contexto = ouvinte.GetContext(); } catch (HttpListenerException) { return; }
                var caminho = contexto.Request.Url!.AbsolutePath;
                var autorizacao = contexto.Request.Headers["Authorization"];
                // The list is locked because the listener task writes to it while the test thread
                // reads it afterwards.
                lock (chamadas) chamadas.Add($"{caminho} {autorizacao}");
                var resposta = caminho == "/token" ? "{\"token\":\"novo\",\"validForSeconds\":\"3600\"}" : "{}";
                // Token requests always get 200; uploads get 200 only with Bearer novo and 401
                // otherwise.
                contexto.Response.StatusCode = caminho == "/token" || autorizacao == "Bearer novo" ? 200 : 401;
                var bytes = Encoding.UTF8.GetBytes(resposta);
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            }
        });
        // A unique name in the temp folder, so parallel runs do not share the file.
        var remessa = Path.Combine(Path.GetTempPath(), $"remessa-{Guid.NewGuid():N}.rem");
        File.WriteAllText(remessa, "01REMESSA\n");
        try
        {
            var integracao = new IntegracaoVanOnline
            {
                CodigoApi = "VAN_ESales_V1.0", TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Teste, ProcessoVan = ProcessoVanEnum.EnvioCobranca,
                WsUriToken = $"http://127.0.0.1:{porta}/token", WsUriRegistro = $"http://127.0.0.1:{porta}/arquivos",
                Token = "velho", ValidadeToken = DateTime.Now.AddHours(1)
            };
            var arquivo = new ArquivoVan { ProcessoVan = ProcessoVanEnum.EnvioCobranca, FilePath = remessa, FileName = "remessa.rem" };

            integracao.ProcessarNoWebService(new List<IDocumento> { arquivo });

            // On failure, the assertion message is the integration's own MensagemErro.
            Assert.False(arquivo.ErroNoProcesso, arquivo.MensagemErro);
            // Expected trace: the upload with the stale token is refused, the token request
            // carries no header (empty after the space), and the upload with the new token is
            // accepted.
            Assert.Equal(new[] { "/arquivos Bearer velho", "/token ", "/arquivos Bearer novo" }, chamadas);
        }
        finally
        {
            ouvinte.Close();
            File.Delete(remessa);
        }
    }
}
