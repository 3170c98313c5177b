/*
 * Tests the Service Layer attachment repository without a server. Flurl's HttpTest intercepts
 * every HTTP call, and each test queues its responses in call order: first a login reply with
 * session data, then the reply to the attachment request. ObterRepositorioComMocks connects a real
 * SLConnection to a mocked IServiceLayerApi and a mocked directory source, and leaves the other
 * dependencies as bare mocks. Each test then calls Adicionar and checks the code written back, the
 * thrown error, or the deletion of a stale local file.
 */
using B1SLayer;
using Flurl.Http.Testing;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

public class TestesDeAnexosSboServiceLayer : IDisposable
{
    /// <summary>
    /// The fake attachment reply returns this value as AbsoluteEntry, and the tests expect it in
    /// Codigo.
    /// </summary>
    private const int CodigoDoAnexoCriado = 888;
    private const int CodigoHttpDeErroSimulado = 400;
    private const string DiretorioDestinoFake = @"C:\TortaRiaTeste\AnexosFake";
    private const string NomeArquivoDoSegundoAnexoDeTeste = "comprovante_teste.pdf";
    private const string IdSessaoFake = "sessao-fake-teste";
    private const string VersaoServiceLayerFake = "1000114";
    private const int TempoDeExpiracaoFake = 30;
    private const string MensagemDeErroDoServiceLayer = "Erro simulado do Service Layer";
    private const string ValorConteudoAntigo = "conteudo antigo";

    /// <summary>
    /// These are connection settings for the SLConnection, and no request reaches the network
    /// because HttpTest answers every call.
    /// </summary>
    private const string UrlBaseFake = "https://sl-fake.local/b1s/v1/";
    private const string bancoDeDadosFake = "TESTDB";
    private const string usuarioFake = "manager";
    private const string senhaFake = "sap@123";

    /// <summary>
    /// xUnit creates a new instance for each test and calls Dispose afterwards, so the queued
    /// responses never carry over from one test to another.
    /// </summary>
    private readonly HttpTest _httpTest;

    public TestesDeAnexosSboServiceLayer() => _httpTest = new HttpTest();

    public void Dispose() => _httpTest.Dispose();

    [Fact]
    public void Deve_incluir_anexo_via_service_layer_e_atribuir_o_codigo_retornado()
    {
        // The order matters because HttpTest hands out queued responses in the order requests are
        // made, so the login reply must come before the attachment reply.
        _httpTest
            .RespondWithJson(new
            {
                SessionId = IdSessaoFake,
                Version = VersaoServiceLayerFake,
                SessionTimeout = TempoDeExpiracaoFake
            })
            .RespondWithJson(new { AbsoluteEntry = CodigoDoAnexoCriado });

        var todosOsAnexosSboSl = ObterRepositorioComMocks();
        var anexo = ObterAnexoParaTeste();

        todosOsAnexosSboSl.Adicionar(new List<AnexoSbo> { anexo });

        Assert.Equal(CodigoDoAnexoCriado, anexo.Codigo);
    }

    [Fact]
    public void Deve_atribuir_o_mesmo_codigo_a_todos_os_anexos_enviados_em_lote()
    {
        // Only one attachment reply is queued for two files, and both files are expected to
        // receive its code, 888.
        _httpTest
            .RespondWithJson(new
            {
                SessionId = IdSessaoFake,
                Version = VersaoServiceLayerFake,
                SessionTimeout = TempoDeExpiracaoFake
            })
            .RespondWithJson(new { AbsoluteEntry = CodigoDoAnexoCriado });

        var todosOsAnexosSboSl = ObterRepositorioComMocks();
        var anexo = ObterAnexoParaTeste();
        var segundoAnexo = ObterAnexoParaTeste();
        segundoAnexo.NomeArquivo = NomeArquivoDoSegundoAnexoDeTeste;

        todosOsAnexosSboSl.Adicionar(new List<AnexoSbo> { anexo, segundoAnexo });

        Assert.Equal(CodigoDoAnexoCriado, anexo.Codigo);
        Assert.Equal(CodigoDoAnexoCriado, segundoAnexo.Codigo);
    }

    [Fact]
    public void Deve_propagar_excecao_quando_service_layer_retorna_erro()
    {
        // The second reply has status 400 and a Service Layer style error body, and the test
        // accepts any exception type.
        _httpTest
            .RespondWithJson(new
            {
                SessionId = IdSessaoFake,
                Version = VersaoServiceLayerFake,
                SessionTimeout = TempoDeExpiracaoFake
            })
            .RespondWithJson(new { error = new { message = new { value = MensagemDeErroDoServiceLayer } } },
                CodigoHttpDeErroSimulado);

        var todosOsAnexosSboSl = ObterRepositorioComMocks();
        var anexo = ObterAnexoParaTeste();

        Assert.ThrowsAny<Exception>(() =>
            todosOsAnexosSboSl.Adicionar(new List<AnexoSbo> { anexo }));
    }

    [Fact]
    public void Deve_apagar_arquivo_local_existente_no_diretorio_de_destino_antes_de_enviar()
    {
        // A real temporary folder holds the stale file, and the finally block deletes the folder
        // even if the test fails.
        var diretorioTemporario = Directory.CreateTempSubdirectory().FullName;

        try
        {
            _httpTest
                .RespondWithJson(new
                {
                    SessionId = IdSessaoFake,
                    Version = VersaoServiceLayerFake,
                    SessionTimeout = TempoDeExpiracaoFake
                })
                .RespondWithJson(new { AbsoluteEntry = CodigoDoAnexoCriado });

            // The directory mock returns the temporary folder as the destination, so the file
            // written below sits where the repository is expected to clear it.
            var todosOsAnexosSboSl = ObterRepositorioComMocks(diretorioTemporario);

            var anexo = ObterAnexoParaTeste();
            var arquivoQueDeveSerApagado =
                Path.Combine(diretorioTemporario, anexo.NomeArquivo);
            File.WriteAllText(arquivoQueDeveSerApagado, ValorConteudoAntigo);

            todosOsAnexosSboSl.Adicionar(new List<AnexoSbo> { anexo });

            Assert.False(File.Exists(arquivoQueDeveSerApagado));
        }
        finally
        {
            Directory.Delete(diretorioTemporario, recursive: true);
        }
    }

    /// <summary>
    /// The destination defaults to the fake directory. The mocked ITodosOsDiretorioAnexo returns it
    /// from Obter, and ObterServiceLayer returns the same SLConnection for any connection string.
    /// </summary>
    private TodosOsAnexosSboSl ObterRepositorioComMocks(string diretorioDestino = DiretorioDestinoFake)
    {
        var mockServiceLayerApi = new Mock<IServiceLayerApi>();

        var todosOsDiretorioAnexo = new Mock<ITodosOsDiretorioAnexo>();
        todosOsDiretorioAnexo.Setup(x => x.Obter())
            .Returns(new DiretorioAnexo { DiretorioDestinoAnexo = diretorioDestino });

        var slConnectionFalsa = new SLConnection(UrlBaseFake, bancoDeDadosFake, usuarioFake, senhaFake);
        mockServiceLayerApi.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(slConnectionFalsa);

        return new TodosOsAnexosSboSl(
            new Mock<IEmpresaDoSapConectada>().Object,
            new Mock<IControleDeTransacao>().Object,
            new Mock<ITodosSboVersion>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object,
            new Mock<ITodosOsLancamentoContabilDoSap>().Object,
            new Mock<ITodosOsDocumentosDoSap>().Object,
            todosOsDiretorioAnexo.Object,
            mockServiceLayerApi.Object,
            new MapeamentoCache());
    }

    /// <summary>
    /// Gives the attachment a full name, a matching extension and three bytes of content to upload.
    /// </summary>
    private AnexoSbo ObterAnexoParaTeste()
    {
        return new AnexoSbo
        {
            NomeArquivo = "boleto_teste.pdf",
            ExtensaoArquivo = "pdf",
            DiretorioAnexo = DiretorioDestinoFake,
            Conteudo = new byte[] { 1, 2, 3 }
        };
    }
}
