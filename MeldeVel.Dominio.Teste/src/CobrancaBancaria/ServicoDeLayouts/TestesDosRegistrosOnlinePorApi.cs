/*
 * Tests that drive RegistroOnlineCobranca against a local HttpListener answering as the bank,
 * checking both the request that goes out and what the answer leaves on the document. Banco serves
 * one request and yields its method and path. BancoQueRecusaOTokenAntigo serves four requests and
 * refuses any call that lacks the renewed token, so a cached token that is still within its
 * validity is pushed through renewal. The registrations carry a token valid for another hour, and
 * the refusing cases show the first call going out with that cached token. One case only renders
 * the payload under a chosen culture and sends nothing.
 */
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// Online registration as the program runs it: the registration of the contract's API processes
/// the documents against the bank's address, here a local listener that answers as the bank.
/// </summary>
public class TestesDosRegistrosOnlinePorApi
{
    /// <summary>
    /// Starts the listener before returning, so the caller's request made right after finds it
    /// open. GetContext then blocks on a pool thread until that single request arrives. After
    /// answering, the listener closes, so a second request would find nothing listening. The task
    /// yields "METHOD path", and reading Result waits until the request has been served.
    /// </summary>
    private static Task<string> Banco(int porta, string resposta)
    {
        var ouvinte = new HttpListener();
        ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
        ouvinte.Start();
        return Task.Run(() =>
        {
            var contexto = ouvinte.GetContext();
            // Only the absolute path is kept, so any query string does not appear in the recorded
            // text.
            var caminho = contexto.Request.HttpMethod + " " + contexto.Request.Url!.AbsolutePath;
            var bytes = Encoding.UTF8.GetBytes(resposta);
            contexto.Response.ContentType = "application/json";
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
            ouvinte.Close();
            return caminho;
        });
    }

    /// <summary>
    /// The document is updated in place by ProcessarNoWebService; the same reference is returned,
    /// and the tests read the result from their own variable. The registration's address has no
    /// trailing slash.
    /// </summary>
    private static DocumentoCobranca Processar(string codigoApi, int porta, EnumTipoProcessoWebService processo, DocumentoCobranca documento)
    {
        var registro = new RegistroOnlineCobranca
        {
            CodigoApi = codigoApi, WsUriRegistro = $"http://127.0.0.1:{porta}", Token = "Bearer t", ValidadeToken = DateTime.Now.AddHours(1),
            TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Teste, ParametrosApi = new List<IParametroApi>()
        };
        registro.ProcessarNoWebService(new List<IDocumento> { documento }, processo);
        return documento;
    }

    /// <summary>
    /// The base document used by every online case; the CNPJ and CPF are given with their
    /// punctuation.
    /// </summary>
    private static DocumentoCobranca Documento() => new()
    {
        NossoNumero = "123", NumeroControle = "9001", ValorDocumento = 150m, OcorrenciaCobranca = new OcorrenciaCobranca(),
        Cedente = new EntidadeBancaria { CnpjCpf = "12.345.678/0001-95" }, Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09" }
    };

    [Fact]
    public void Registro_na_caixa_envia_o_valor_com_ponto_decimal_em_qualquer_cultura()
    {
        // The current culture is ambient state, so it is saved and restored in finally even if an
        // assertion throws, keeping it from leaking into other tests.
        var culturaAnterior = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            var documento = Documento();
            documento.CodigoConvenio = "1234567";
            documento.NumeroDocumento = "NF-10";
            documento.Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf, Nome = "Maria", BairroDoFavorecido = "Centro", Cidade = "Recife", Uf = "PE", Cep = "50000-000" };

            // Only the rendered text is checked here; the registration has no address set.
            var xml = new RegistroOnlineCobranca { CodigoApi = "104_V2.1" }.VisualizarJson(documento, EnumTipoProcessoWebService.RegistroBoleto);

            // ValorDocumento 150m is expected as the text "150.00", with two decimals and a point.
            Assert.Contains("\"VALOR\": \"150.00\"", xml);
        }
        finally
        {
            CultureInfo.CurrentCulture = culturaAnterior;
        }
    }

    [Fact]
    public void Cancelamento_do_link_asaas_vai_ao_recurso_do_link()
    {
        // The listener is started before processing begins. banco.Result is read only after
        // ProcessarNoWebService returns.
        var banco = Banco(55433, "{\"id\":\"lnk_1\",\"deleted\":true}");
        var documento = Documento();
        // The link id "lnk_1" goes in TxIdPix, and the expected DELETE path ends with it.
        documento.TxIdPix = "lnk_1";

        Processar("594_V3.0", 55433, EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca, documento);

        Assert.Equal("DELETE /paymentLinks/lnk_1", banco.Result);
        Assert.Equal(StatusDeBoletoEnum.Cancelado, documento.StatusRegistro);
    }

    /// <summary>
    /// Answers the first four requests as a bank whose token endpoint is /token and gives the token
    /// "novo": any other path answers 401 unless it carries that token. Each request is recorded as
    /// "METHOD path".
    /// </summary>
    private static HttpListener BancoQueRecusaOTokenAntigo(int porta, string resposta, List<string> pedidos)
    {
        var ouvinte = new HttpListener();
        ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
        ouvinte.Start();
        Task.Run(() =>
        {
            // Serves exactly four requests. If the code makes fewer, GetContext keeps waiting
            // until the caller's using disposes the listener; any request after the fourth finds
            // it closed.
            for (var i = 0; i < 4; i++)
            {
                var contexto = ouvinte.GetContext();
                var caminho = contexto.Request.Url!.AbsolutePath;
                // The lock is needed because the list is written on the listener's task while the
                // test thread reads it.
                lock (pedidos) pedidos.Add(contexto.Request.HttpMethod + " " + caminho);
                // Any path other than /token is accepted only with the header "Bearer novo", so
                // calls carrying the cached "Bearer velho" get 401.
                var aceito = caminho == "/token" || contexto.Request.Headers["Authorization"] == "Bearer novo";
                // The token answer gives "novo" valid for 300 seconds; refused calls get "{}" as
                // their body.
                var bytes = Encoding.UTF8.GetBytes(caminho == "/token" ? "{\"access_token\":\"novo\",\"token_type\":\"Bearer\",\"expires_in\":300}" : aceito ? resposta : "{}");
                contexto.Response.StatusCode = aceito ? 200 : 401;
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            }
            ouvinte.Close();
        });
        return ouvinte;
    }

    /// <summary>
    /// Processes the pix with a cached token still within its validity, which the bank refuses;
    /// returns the requests the bank received.
    /// </summary>
    private static List<string> ProcessarComTokenRecusado(string codigoApi, int porta, EnumTipoProcessoWebService processo, DocumentoCobranca documento)
    {
        var pedidos = new List<string>();
        // using disposes the listener when the method returns, including while its task is still
        // waiting for a request.
        using var banco = BancoQueRecusaOTokenAntigo(porta, "{\"status\":\"ATIVA\",\"txid\":\"tx1\"}", pedidos);
        // The cached token is still within its validity for an hour, so the first request the bank
        // sees carries "Bearer velho" and is refused. A self-signed certificate valid for one day
        // is attached; the listener never looks at it.
        var registro = new RegistroOnlineCobranca
        {
            CodigoApi = codigoApi, WsUriRegistro = $"http://127.0.0.1:{porta}/", WsUriToken = $"http://127.0.0.1:{porta}/token", Token = "Bearer velho",
            ValidadeToken = DateTime.Now.AddHours(1), TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Teste, ParametrosApi = new List<IParametroApi>(),
            Certificado = new CertificateRequest("CN=teste", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1))
        };
        // "tx1" is the id that appears in every expected resource path.
        documento.TxIdPix = "tx1";
        registro.ProcessarNoWebService(new List<IDocumento> { documento }, processo);
        // The list is copied under the lock, so the caller gets a snapshot that the listener task
        // no longer touches.
        lock (pedidos) return pedidos.ToList();
    }

    [Fact]
    public void Registro_pix_itau_recusado_com_token_ainda_valido_renova_o_token_e_repete_o_registro()
    {
        var documento = Documento();
        documento.Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09", Nome = "Maria", Endereco = "Rua A", NumeroDoEndereco = "1", Cidade = "Recife", Uf = "PE", Cep = "50000-000" };

        var pedidos = ProcessarComTokenRecusado("341_PIX_V2.0", 55471, EnumTipoProcessoWebService.RegistroPixCobranca, documento);

        // Only the first three requests are checked: the refused registration, the token renewal
        // and the repeat.
        Assert.Equal(new[] { "PUT /cobv/tx1", "POST /token", "PUT /cobv/tx1" }, pedidos.Take(3));
        Assert.Contains("ATIVA", documento.JsonRetornoApi);
    }

    [Fact]
    public void Consulta_pix_beldelor_recusada_com_token_ainda_valido_renova_o_token_e_repete_a_consulta()
    {
        var documento = Documento();

        var pedidos = ProcessarComTokenRecusado("001_PIX_V2.3", 55472, EnumTipoProcessoWebService.ConsultarPixCobranca, documento);

        // Exactly three requests are expected here, so any further call to the bank fails the
        // test.
        Assert.Equal(new[] { "GET /cobv/tx1", "POST /token", "GET /cobv/tx1" }, pedidos);
        Assert.Equal(StatusDeBoletoEnum.Confirmado, documento.StatusRegistro);
        Assert.Empty(documento.ErrosRegistro);
    }

    [Fact]
    public void Consulta_pix_sicoob_recusada_com_token_ainda_valido_renova_o_token_e_repete_a_consulta()
    {
        var documento = Documento();
        documento.Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09", Nome = "Maria", Endereco = "Rua A", NumeroDoEndereco = "1", Cidade = "Recife", Uf = "PE", Cep = "50000-000" };

        var pedidos = ProcessarComTokenRecusado("756_PIX_V2.2.1", 55473, EnumTipoProcessoWebService.ConsultarPixCobranca, documento);

        // The expected path is kept exactly as received, with two leading slashes.
        Assert.Equal(new[] { "GET //cobv/tx1", "POST /token", "GET //cobv/tx1" }, pedidos.Take(3));
        Assert.Empty(documento.ErrosRegistro);
    }
}
