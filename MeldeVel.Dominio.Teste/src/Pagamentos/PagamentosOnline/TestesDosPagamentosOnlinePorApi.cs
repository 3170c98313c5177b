/*
 * Tests of PagamentoOnline.ProcessarNoWebService in which a local HttpListener on a fixed loopback
 * port stands in for the bank. Each test starts a listener whose background task loops on
 * GetContext, records or inspects each request and writes a canned JSON reply. It then points the
 * contract's URIs at that port and calls ProcessarNoWebService. Finally it asserts on the recorded
 * requests or on the document and contract afterwards. Disposal at each test's end stops the
 * listener.
 */
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.PagamentosOnline;

/// <summary>
/// Online payments as the payment service sends them: the contract's API processes the documents
/// against the bank's address, here a local listener that answers as the bank.
/// </summary>
public class TestesDosPagamentosOnlinePorApi
{
    /// <summary>
    /// Answers every request until it is closed: a POST with the batch it created, a GET with its
    /// first payment. Each request is recorded as "METHOD path".
    /// </summary>
    private static HttpListener Banco(int porta, List<string> pedidos)
    {
        var ouvinte = new HttpListener();
        // Each test uses its own port (55441, 55449, 55448), so two listeners never claim the same
        // prefix.
        ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
        ouvinte.Start();
        Task.Run(() =>
        {
            while (ouvinte.IsListening)
            {
                var contexto = ouvinte.GetContext();
                // The lock pairs with the one in the test's Envios, because this list is written
                // on the listener's thread and read on the test's thread.
                lock (pedidos) pedidos.Add(contexto.Request.HttpMethod + " " + contexto.Request.Url!.AbsolutePath);
                // A POST gets a batch id. Any other method gets one payment whose amount of 10.5
                // equals the amount Ted sets.
                var bytes = Encoding.UTF8.GetBytes(contexto.Request.HttpMethod == "POST"
                    ? "{\"batchId\":\"b1\"}"
                    : "{\"data\":[{\"paymentId\":\"p1\",\"status\":\"CREATED\",\"amount\":10.5,\"debitParty\":{\"number\":\"123456\"}}]}");
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it and frees the listener to take the next request.
                contexto.Response.Close();
            }
        });
        return ouvinte;
    }

    /// <summary>
    /// A TED of 10.5 between two fixed accounts. Only seuNumero changes between documents, so each
    /// call gives a distinct payment.
    /// </summary>
    private static DocumentoPagamento Ted(string seuNumero) => new()
    {
        SeuNumero = seuNumero, TipoPagamento = EnumTipoPagamentoOnline.PagamentoTed, ValorPagamento = 10.5m, DataPagamento = new DateTime(2026, 12, 16),
        Cendente = new EntidadeBancaria { Nome = "Fornecedor Alfa Ltda", CnpjCpf = "11.222.333/0001-81" },
        Sacado = new EntidadeBancaria { Nome = "Tortaria Matriz", CnpjCpf = "12.345.678/0001-90" },
        ContaCedente = new IdentificacaoDaContaCorrente { CodigoDoBanco = "237", NumeroDaAgencia = "3210", NumeroDaConta = "55443-1" },
        ContaSacado = new IdentificacaoDaContaCorrente { CodigoDoBanco = "208", NumeroDaAgencia = "0001", NumeroDaConta = "12345-6" }
    };

    /// <summary>
    /// A batch of two TEDs sends both, and a second batch on the same client sends only its own.
    /// </summary>
    [Fact]
    public void Registro_no_btg_envia_cada_documento_do_lote_uma_vez()
    {
        var pedidos = new List<string>();
        using var banco = Banco(55441, pedidos);
        var pagamento = new PagamentoOnline
        {
            CodigoApi = "208_BTG_V1.4", WsUriRegistro = "http://127.0.0.1:55441/", Token = "t", ValidadeToken = DateTime.Now.AddHours(1),
            TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Teste, ParametrosApi = new List<IParametroApi>()
        };
        // Only POSTs are counted, so any GET the processing makes leaves the count unchanged.
        int Envios() { lock (pedidos) return pedidos.Count(p => p.StartsWith("POST")); }

        pagamento.ProcessarNoWebService(new List<IDocumento> { Ted("7001"), Ted("7002") }, EnumTipoProcessoWebService.RegistroPagamento);
        // The first batch of two documents gives two POSTs.
        Assert.Equal(2, Envios());

        pagamento.ProcessarNoWebService(new List<IDocumento> { Ted("7003") }, EnumTipoProcessoWebService.RegistroPagamento);
        // The second batch on the same PagamentoOnline adds one POST, making 3. Had 7001 and 7002
        // been sent again, the count would be 5.
        Assert.Equal(3, Envios());
    }

    /// <summary>
    /// A 401 to a stored token that has not yet expired renews the token and sends the payment
    /// again with the new one; the listener refuses the old token once and fails it after that.
    /// </summary>
    [Fact]
    public void Registro_pix_no_itau_renova_o_token_vigente_recusado_com_401()
    {
        var recusas = 0;
        using var banco = new HttpListener();
        banco.Prefixes.Add("http://127.0.0.1:55449/");
        banco.Start();
        Task.Run(() =>
        {
            while (banco.IsListening)
            {
                var contexto = banco.GetContext();
                var token = contexto.Request.Url!.AbsolutePath == "/token";
                var novo = contexto.Request.Headers["Authorization"] == "Bearer novo";
                // The status is chosen per request: /token gets 200, a request carrying "Bearer
                // novo" gets 201, and any other request gets 401 the first time and 500 after. The
                // expected run is therefore payment with the old token (401), then token (200),
                // then payment with the new token (201).
                contexto.Response.StatusCode = token ? 200 : novo ? 201 : recusas++ == 0 ? 401 : 500;
                var bytes = Encoding.UTF8.GetBytes(token
                    ? "{\"access_token\":\"novo\",\"token_type\":\"Bearer\",\"expires_in\":3600}"
                    : "{\"StatusPagamento\":\"Efetuado\",\"CodPagamento\":\"p1\"}");
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            }
        });
        // The contract carries a client certificate, self-signed with this key and valid for one
        // day.
        using var chave = RSA.Create(2048);
        var pagamento = new PagamentoOnline
        {
            CodigoApi = "341_SISPAG_V1.0", WsUriToken = "http://127.0.0.1:55449/token", WsUriRegistro = "http://127.0.0.1:55449/",
            Token = "Bearer velho", ValidadeToken = DateTime.Now.AddHours(1), ParametrosApi = new List<IParametroApi>(),
            Certificado = new CertificateRequest("CN=Tortaria", chave, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1))
        };
        var documento = Ted("7101");
        documento.TipoPagamento = EnumTipoPagamentoOnline.TransferenciaPix;

        pagamento.ProcessarNoWebService(new List<IDocumento> { documento }, EnumTipoProcessoWebService.RegistroPixPagamento);

        // The renewed token is stored on the contract with its type prefix.
        Assert.Equal("Bearer novo", pagamento.Token);
        Assert.Empty(documento.ErrosPagamento);
        // A second refusal would have given 500 and left an error on the document.
        Assert.Equal(SituacaoDaOcorrenciaEnum.Liquidado, documento.SituacaoPagamento);
    }

    /// <summary>
    /// A generic transfer whose bank payment form is Pix is registered with the Pix body and
    /// queried at the Pix query.
    /// </summary>
    [Fact]
    public void Transferencia_com_forma_pix_no_fitbank_vai_pelo_pix_no_registro_e_na_consulta()
    {
        var pedidos = new List<string>();
        using var banco = new HttpListener();
        banco.Prefixes.Add("http://127.0.0.1:55448/");
        banco.Start();
        Task.Run(() =>
        {
            while (banco.IsListening)
            {
                var contexto = banco.GetContext();
                // Each request is recorded as its path followed by its body, so the test can check
                // both the endpoint and the JSON method name.
                using (var leitor = new StreamReader(contexto.Request.InputStream))
                    lock (pedidos) pedidos.Add(contexto.Request.Url!.AbsolutePath + " " + leitor.ReadToEnd());
                var bytes = Encoding.UTF8.GetBytes("{\"Success\":true,\"DocumentNumber\":\"d1\"}");
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            }
        });
        // No token or token URI is set; the listener never checks authorization.
        var pagamento = new PagamentoOnline { CodigoApi = "450_FitBankAPI_V1.0", WsUriRegistro = "http://127.0.0.1:55448/", ParametrosApi = new List<IParametroApi>() };
        var documento = Ted("7201");
        documento.TipoPagamento = EnumTipoPagamentoOnline.PagamentoTransferencia;
        // The bank payment form is Pix although the payment type is a plain transfer.
        documento.FormaDePagamentoBanco = EnumFormaDePagamentoBancoPadraoConsolidado.PixTransferenciaOutroBanco;

        pagamento.ProcessarNoWebService(new List<IDocumento> { documento }, EnumTipoProcessoWebService.RegistroPagamento);
        pagamento.ProcessarNoWebService(new List<IDocumento> { documento }, EnumTipoProcessoWebService.ConsultarPagamento);

        // There is one request for the registration and one for the query, both at the Pix
        // endpoints.
        Assert.Equal(2, pedidos.Count);
        Assert.StartsWith("/GeneratePixOut ", pedidos[0]);
        Assert.Contains("\"Method\":\"GeneratePixOut\"", pedidos[0]);
        Assert.StartsWith("/GetPixOutById ", pedidos[1]);
    }
}
