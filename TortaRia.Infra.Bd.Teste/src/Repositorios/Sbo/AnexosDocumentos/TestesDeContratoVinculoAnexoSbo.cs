using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using Flurl.Http.Testing;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

[Collection("TestesMigracoesERepositorios")]
public partial class TestesDeContratoVinculoAnexoSbo : IDisposable
{
    // Garante que a API via Service Layer é um substituto fiel
    // da API DI para o vínculo de anexo ao documento no caminho NOVO (AnexoSboId ainda vazio).

    private const string TabelaAtc1 = "ATC1";
    /// <summary>
    /// Value the fake Service Layer returns as AbsoluteEntry, and the code both paths must end
    /// with.
    /// </summary>
    private const int CodigoDoAnexoCriado = 456;
    private const int DocumentoIdDeTeste = 7001;
    private const string IdSessaoFake = "sessao-fake-teste";
    private const string VersaoServiceLayerFake = "1000114";
    private const string UrlBaseFake = "https://sl-fake.local/b1s/v1/";
    private const string bancoDeDadosFake = "TESTDB";
    private const string usuarioFake = "manager";
    private const string senhaFake = "sap@123";
    private const int TempoDeExpiracaoFake = 30;

    /// <summary>
    /// Each xUnit test gets a new class instance, so every test gets a fresh HttpTest and its own
    /// queue of canned responses until Dispose ends the interception.
    /// </summary>
    private readonly HttpTest _httpTest;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly MapeamentoCache _mapeamentoCache;

    public TestesDeContratoVinculoAnexoSbo(TesteFixture fixture)
    {
        _httpTest = new HttpTest();
        var fabricaDeMigracoes = fixture.Provider.GetRequiredService<IFabricaDeMigracoes>();
        // Migrations run before ATC1 is cleared, so the table exists when LimparTabela runs.
        fabricaDeMigracoes.RodarTodasMigracoes();
        _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
        _controleDeTransacao = fixture.Provider.GetRequiredService<IControleDeTransacao>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();

        var banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        banco.LimparTabela(TabelaAtc1);
    }

    public void Dispose()
    {
        _httpTest.Dispose();
    }

    [Fact]
    // --Act: chamamos a API de vínculo duas vezes — uma vez com a DI, outra com a Service Layer mockada para devolver o mesmo codigoDoAnexo
    // --Assert: ambas as chamadas resolvem o mesmo AnexoSboId no documento — confirma o contrato de troca entre as duas implementações do repositório
    public void Ambas_as_implementacoes_devem_vincular_o_mesmo_codigo_de_anexo_ao_documento_novo()
    {
        // Act
        var resultadoDaDi = VincularViaDiApi();
        // Runs after the first path, so both share the one HttpTest queue set up inside this call.
        var resultadoDaSl = VincularViaServiceLayer();

        // Assert
        Assert.Equal(CodigoDoAnexoCriado, resultadoDaDi);
        Assert.Equal(CodigoDoAnexoCriado, resultadoDaSl);
    }

    private int VincularViaServiceLayer()
    {
        var todosOsDocumentos = new Mock<ITodosOsDocumentosDoSap>();
        var documento = new DocumentoDoSap { DocumentoId = DocumentoIdDeTeste, AnexoId = 0 };
        // The setup matches only calls whose first argument is null. The same DocumentoSap
        // instance is returned, so any change the repository makes to it can be read afterwards.
        todosOsDocumentos
            .Setup(x => x.ObterPor(null, It.IsAny<IdDoDocumento[]>()))
            .Returns(new List<DocumentoDoSap> { documento });

        var todosDiretorioAnexo = new Mock<ITodosOsDiretorioAnexo>();
        todosDiretorioAnexo
            .Setup(x => x.Obter())
            .Returns(new DiretorioAnexo { DiretorioDestinoAnexo = "" });

        var serviceLayerApi = new Mock<IServiceLayerApi>();
        // No real server is reached: the connection's requests are answered by _httpTest.
        var slConnection = new B1SLayer.SLConnection(UrlBaseFake, bancoDeDadosFake, usuarioFake, senhaFake);
        serviceLayerApi
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(slConnection);

        // HttpTest serves queued responses in order. The first request gets the session body with
        // id, version and timeout, and the next gets AbsoluteEntry 456.
        _httpTest
            .RespondWithJson(new { SessionId = IdSessaoFake, Version = VersaoServiceLayerFake, SessionTimeout = TempoDeExpiracaoFake })
            .RespondWithJson(new { AbsoluteEntry = CodigoDoAnexoCriado });

        // Version, accounts-payable and journal-entry dependencies are bare mocks, so they return
        // Moq defaults if called.
        var repositorio = new TodosOsAnexosSboSl(
            _empresaDoSapConectada,
            _controleDeTransacao,
            new Mock<ITodosSboVersion>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object,
            new Mock<ITodosOsLancamentoContabilDoSap>().Object,
            todosOsDocumentos.Object,
            todosDiretorioAnexo.Object,
            serviceLayerApi.Object,
            _mapeamentoCache);

        // One note id with DocumentoId 7001 matches the mocked document.
        repositorio.VincularAnexoNota(ObterIdDoDocumentoNota(), ObterAnexoParaTeste());

        // AnexoId began at 0. The assertion passes only if the repository wrote the created code,
        // 456, into this instance.
        return documento.AnexoId;
    }

    private List<IdDoDocumento> ObterIdDoDocumentoNota() =>
        new()
        {
            new IdDoDocumento
            {
                TipoDoDocumento = TipoDeDocumentoSbo.Nota,
                DocumentoId = DocumentoIdDeTeste
            }
        };

    private AnexoSbo ObterAnexoParaTeste()
    {
        var anexo = new AnexoSbo();
        anexo.NomeArquivo = "boleto_teste.pdf";
        anexo.ExtensaoArquivo = "pdf";
        anexo.DiretorioAnexo = "";
        // Three bytes give a non-empty payload to upload.
        anexo.Conteudo = new byte[] { 1, 2, 3 };
        return anexo;
    }
}
