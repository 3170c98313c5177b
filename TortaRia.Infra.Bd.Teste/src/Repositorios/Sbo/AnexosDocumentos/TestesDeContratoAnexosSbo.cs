/*
 * Checks that the DI API and Service Layer repositories give the same code to the same attachment.
 * Each path adds one AnexoSbo and returns the Codigo written back into it, and the test requires
 * both results to equal 321 and to match each other. The Service Layer path runs against Flurl's
 * HttpTest, which answers a login request and then the attachment request with the queued replies.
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

public partial class TestesDeContratoAnexosSbo : IDisposable
{
    private const int CodigoDoAnexoCriado = 321;
    private const string DiretorioDestinoFake = @"C:\TortaRiaTeste\AnexosFake";

    /// <summary>
    /// The instance is created for each test and disposed after it, so the replies queued in
    /// IncluirViaServiceLayer serve only this test.
    /// </summary>
    private readonly HttpTest _httpTest;

    public TestesDeContratoAnexosSbo() => _httpTest = new HttpTest();

    public void Dispose() => _httpTest.Dispose();

    [Fact]
    public void Ambas_as_implementacoes_devem_atribuir_o_mesmo_codigo_ao_incluir_o_mesmo_anexo()
    {
        var codigoViaDiApi = IncluirViaDiApi();
        var codigoViaServiceLayer = IncluirViaServiceLayer();

        Assert.Equal(CodigoDoAnexoCriado, codigoViaDiApi);
        Assert.Equal(CodigoDoAnexoCriado, codigoViaServiceLayer);
        Assert.Equal(codigoViaDiApi, codigoViaServiceLayer);
    }

    private int IncluirViaServiceLayer()
    {
        var mockServiceLayerApi = new Mock<IServiceLayerApi>();

        var todosOsDiretorioAnexo = new Mock<ITodosOsDiretorioAnexo>();
        todosOsDiretorioAnexo.Setup(x => x.Obter())
            .Returns(new DiretorioAnexo { DiretorioDestinoAnexo = DiretorioDestinoFake });

        // HttpTest intercepts the requests of this real SLConnection, and the mock returns it for
        // any connection string.
        var slConnectionFalsa = new SLConnection(
            "https://sl-fake.local/b1s/v1/", "TESTDB", "manager", "sap@123");
        mockServiceLayerApi.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(slConnectionFalsa);

        // The replies are queued before Adicionar runs: the login reply first, then the reply
        // whose AbsoluteEntry becomes the code.
        _httpTest
            .RespondWithJson(new
            {
                SessionId = "sessao-fake-teste",
                Version = "1000114",
                SessionTimeout = 30
            })
            .RespondWithJson(new { AbsoluteEntry = CodigoDoAnexoCriado });

        // Only the directory source and the Service Layer access have setups, and the other
        // dependencies are bare mocks.
        var todosOsAnexosSboSl = new TodosOsAnexosSboSl(
            new Mock<IEmpresaDoSapConectada>().Object,
            new Mock<IControleDeTransacao>().Object,
            new Mock<ITodosSboVersion>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object,
            new Mock<ITodosOsLancamentoContabilDoSap>().Object,
            new Mock<ITodosOsDocumentosDoSap>().Object,
            todosOsDiretorioAnexo.Object,
            mockServiceLayerApi.Object,
            new MapeamentoCache());

        var anexo = ObterAnexoParaTeste();
        todosOsAnexosSboSl.Adicionar(new List<AnexoSbo> { anexo });

        // The code is read back from the entity, because Adicionar is expected to set it in place.
        return anexo.Codigo;
    }

    /// <summary>
    /// Builds the same attachment as the Service Layer tests: full name, extension, fake directory
    /// and three content bytes.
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
