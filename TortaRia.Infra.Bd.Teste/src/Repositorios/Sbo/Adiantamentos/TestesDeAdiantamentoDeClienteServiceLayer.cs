/*
 * Checks that the Service Layer down-payment repository writes custom user fields into the body of
 * the POST it sends. The constructor starts a local mock HTTP server, points an SLConnection at
 * its root and has the mocked IServiceLayerApi hand out that connection, so the repository under
 * test talks only to the mock. After Incluir runs, the test reads the logged request body back
 * from the server and searches it for the field.
 */
using System;
using System.Linq;
using System.Net.Http;
using B1SLayer;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Adiantamentos;

/// <summary>
/// xUnit builds a new instance for each test, so each test gets its own mock server, which Dispose
/// shuts down afterwards.
/// </summary>
public class TestesDeAdiantamentoDeClienteServiceLayer : IDisposable
{
    private const string RecursoDeAdiantamento = "DownPayments";
    private const int DocEntryDoAdiantamentoCriado = 555;
    private const string BancoDaEmpresa = "TESTDB";
    private const string Usuario = "manager";
    private const string Senha = "sap@123";
    private const int CodigoHttpDeErroSimulado = 400;
    private const string MetodoPost = "POST";
    private const int CodigoHttpDeSucesso = 200;

    private const string PropriedadeBPL_IDAssignedToInvoice = "BPL_IDAssignedToInvoice";
    private const string PropriedadeU_CampoTeste = "U_CampoTeste";
    private const string PropriedadeValorTeste = "ValorTeste";

    private const string MensagemDeErroDoServiceLayer = "Erro simulado do Service Layer";
    private const string MensagemFalhaAoRegistrarContaAReceber = "Falha simulada ao registrar conta a receber";

    private readonly ServiceLayerMockServer _mockServer;
    private readonly Mock<IServiceLayerApi> _serviceLayerApi;
    private readonly Mock<ITodosOsContasAReceberDoSap> _todosOsContasAReceberDoSap;
    private readonly TodosOsAdiantamentoDeClienteSl _todosOsAdiantamentoDeClienteSl;

    public TestesDeAdiantamentoDeClienteServiceLayer()
    {
        _mockServer = new ServiceLayerMockServer();
        _serviceLayerApi = new Mock<IServiceLayerApi>();
        _todosOsContasAReceberDoSap = new Mock<ITodosOsContasAReceberDoSap>();

        var slConnection = new SLConnection(
            _mockServer.ServiceLayerRoot,
            BancoDaEmpresa,
            Usuario,
            Senha);

        // Any connection-string argument yields the same connection, so the test does not depend
        // on what the repository passes in.
        _serviceLayerApi
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(slConnection);

        _todosOsAdiantamentoDeClienteSl = new TodosOsAdiantamentoDeClienteSl(
            _serviceLayerApi.Object,
            _todosOsContasAReceberDoSap.Object);
    }

    public void Dispose()
    {
        _mockServer.Dispose();
    }

    [Fact]
    public void Deve_incluir_campos_de_usuario_customizados_no_json_do_service_layer()
    {
        // The POST reply must be set up before Incluir runs; it carries DocEntry 555 as the
        // created key.
        _mockServer.ConfigurarResposta(MetodoPost, RecursoDeAdiantamento, CodigoHttpDeSucesso,
            new { DocEntry = DocEntryDoAdiantamentoCriado });

        var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();
        adiantamentoCliente.CamposDeUsuario[PropriedadeU_CampoTeste] = PropriedadeValorTeste;

        _todosOsAdiantamentoDeClienteSl.Incluir(adiantamentoCliente, empresaLocal: null);

        var corpoDaRequisicao = ObterCorpoDaRequisicaoDeAdiantamento();

        // Both checks are plain substring searches on the raw body, so they confirm that the name
        // and value are present but not the JSON structure, nor that the value sits under that
        // key.
        Assert.Contains(PropriedadeU_CampoTeste, corpoDaRequisicao);
        Assert.Contains(PropriedadeValorTeste, corpoDaRequisicao);
    }

    private string ObterCorpoDaRequisicaoDeAdiantamento()
    {
        // Single throws unless exactly one logged POST hit the DownPayments path, so a missing or
        // repeated request fails the test here.
        var logEntry = _mockServer.Server.LogEntries.Single(l =>
            l.RequestMessage.Path == "/b1s/v1/DownPayments" &&
            l.RequestMessage.Method == MetodoPost);
        return logEntry.RequestMessage.Body;
    }
}
