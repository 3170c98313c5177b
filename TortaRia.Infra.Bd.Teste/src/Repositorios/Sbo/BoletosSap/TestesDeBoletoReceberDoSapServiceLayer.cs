using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using Moq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using WireMock.Matchers;
using WireMock.RequestBuilders;
using WireMock.ResponseBuilders;
using WireMock.Server;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap;

public class TestesDeBoletoReceberDoSapServiceLayer : IDisposable
{
    /// <summary>
    /// Fresh for each test, since xUnit builds a new instance per test and Dispose disposes the
    /// server, so request counts start at zero.
    /// </summary>
    private readonly EstruturaParaTestes.ServiceLayerMockServer _mockServer;
    private readonly TodosOsBoletoReceberDoSapSl _todosOsBoletoReceberDoSapSl;

    public TestesDeBoletoReceberDoSapServiceLayer()
    {
        _mockServer = new EstruturaParaTestes.ServiceLayerMockServer();
        var servicoMock = new Mock<IServiceLayerApi>();
        var slConnection = new B1SLayer.SLConnection(
            _mockServer.ServiceLayerRoot,
            "TESTDB",
            "manager",
            "sap@123");
        // Any connection string argument yields the connection to the mock server, so the
        // repository reaches only WireMock.
        servicoMock.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
                    .Returns(slConnection);
        // The transaction control and logged company are bare mocks and the cache is a new
        // instance. Only the Service Layer lookup is configured.
        _todosOsBoletoReceberDoSapSl = new TodosOsBoletoReceberDoSapSl(new Mock<IControleDeTransacao>().Object, new Mock<IEmpresaLogada>().Object, servicoMock.Object, new MapeamentoCache());
    }

    public void Dispose()
    {
        _mockServer.Dispose();
    }

    private const string RecursoTransacoes = "BillOfExchangeTransactions";
    private const string MetodoPost = "POST";
    private const int CodigoHttpDeErroSimulado = 400;

    /// <summary>
    /// No partner fields here, since the error tests check only that an exception is thrown, not
    /// its message.
    /// </summary>
    private static BoletoDoSap ObterBoletoParaTeste(string statusId) => new()
    {
        BoletoId = 1,
        Numero = 981,
        StatusId = statusId,
        DataDePagamento = DateTime.Today,
        Banco = "341",
        Agencia = "0001",
        ContaCorrente = "123456",
        Pais = "BR"
    };

    /// <summary>
    /// One body gives a plain mapping, so every POST gets it. With more, the bodies form a
    /// scenario. For two bodies, the first mapping has no state condition and sets Etapa1, and the
    /// second requires Etapa1 and sets nothing, so the first POST gets body 0 and the next gets
    /// body 1.
    /// </summary>
    private void ConfigurarRespostasDeTransacao(params object[] corpos)
    {
        if (corpos.Length == 1)
        {
            _mockServer.Server
                .Given(Request.Create().WithPath($"/b1s/v1/{RecursoTransacoes}").UsingPost())
                .RespondWith(RespostaComCorpo(corpos[0]));
            return;
        }
        for (int i = 0; i < corpos.Length; i++)
        {
            var construtor = _mockServer.Server
                .Given(Request.Create().WithPath($"/b1s/v1/{RecursoTransacoes}").UsingPost())
                .InScenario("TransacoesDeBoleto");
            if (i > 0)
                construtor = construtor.WhenStateIs($"Etapa{i}");
            if (i < corpos.Length - 1)
                construtor = construtor.WillSetStateTo($"Etapa{i + 1}");
            construtor.RespondWith(RespostaComCorpo(corpos[i]));
        }
    }

    /// <summary>
    /// Every POST to the resource gets this body with status 400.
    /// </summary>
    private void ConfigurarRespostaDeErroNaTransacao(object corpo)
    {
        _mockServer.Server
            .Given(Request.Create().WithPath($"/b1s/v1/{RecursoTransacoes}").UsingPost())
            .RespondWith(RespostaComCorpo(corpo, CodigoHttpDeErroSimulado));
    }

    /// <summary>
    /// Sends the body as JSON with status 200 unless another status is given.
    /// </summary>
    private static IResponseBuilder RespostaComCorpo(object corpo, int statusCode = 200) => Response.Create()
        .WithStatusCode(statusCode)
        .WithHeader("Content-Type", "application/json")
        .WithBodyAsJson(corpo);

    /// <summary>
    /// Counts only POSTs to the transaction path, so other requests in the log do not change the
    /// number.
    /// </summary>
    private int ContarRequisicoesDeTransacao() => _mockServer.Server.LogEntries
        .Count(l => l.RequestMessage.Path == $"/b1s/v1/{RecursoTransacoes}" && l.RequestMessage.Method == MetodoPost);

    /// <summary>
    /// indice is zero-based in arrival order. ElementAt throws if fewer POSTs were logged.
    /// </summary>
    private string ObterCorpoDaRequisicaoDeTransacao(int indice) => _mockServer.Server.LogEntries
        .Where(l => l.RequestMessage.Path == $"/b1s/v1/{RecursoTransacoes}" && l.RequestMessage.Method == MetodoPost)
        .ElementAt(indice).RequestMessage.Body!;

    [Fact]
    public void Baixar_a_partir_de_gerado_deve_depositar_e_pagar_e_retornar_o_id_do_pagamento()
    {
        // The deposit replies 100 and the payment 200. Baixar returns the second id, and the
        // deposit block appears only in the first request.
        ConfigurarRespostasDeTransacao(
            new { BankTransactionInternalID = 100 },
            new { BankTransactionInternalID = 200 });
        var boleto = ObterBoletoParaTeste("G");
        var retorno = _todosOsBoletoReceberDoSapSl.Baixar(boleto);
        Assert.Equal(200, retorno);
        Assert.Equal("D", boleto.StatusId);
        Assert.Equal(2, ContarRequisicoesDeTransacao());
        Assert.Contains("BillOfExchangeTransDeposits", ObterCorpoDaRequisicaoDeTransacao(0));
        Assert.DoesNotContain("BillOfExchangeTransDeposits", ObterCorpoDaRequisicaoDeTransacao(1));
    }

    [Fact]
    public void Baixar_a_partir_de_confirmado_deve_apenas_pagar()
    {
        // A single reply is enough: from D only the payment is posted, with no deposit block.
        ConfigurarRespostasDeTransacao(
            new { BankTransactionInternalID = 300 });
        var boleto = ObterBoletoParaTeste("D");
        var retorno = _todosOsBoletoReceberDoSapSl.Baixar(boleto);
        Assert.Equal(300, retorno);
        Assert.Equal("D", boleto.StatusId);
        Assert.Equal(1, ContarRequisicoesDeTransacao());
        Assert.DoesNotContain("BillOfExchangeTransDeposits", ObterCorpoDaRequisicaoDeTransacao(0));
    }

    [Fact]
    public void Baixar_com_status_desconhecido_deve_usar_o_destino_e_origem_padrao()
    {
        // The return value is not checked here. The test only needs P to produce one request from
        // Generated to Deposit carrying the deposit block.
        ConfigurarRespostasDeTransacao(new { BankTransactionInternalID = CodigoHttpDeErroSimulado });
        var boleto = ObterBoletoParaTeste("P");
        _todosOsBoletoReceberDoSapSl.Baixar(boleto);
        Assert.Equal(1, ContarRequisicoesDeTransacao());
        var corpo = ObterCorpoDaRequisicaoDeTransacao(0);
        Assert.Contains("btfs_Generated", corpo);
        Assert.Contains("btts_Deposit", corpo);
        Assert.Contains("BillOfExchangeTransDeposits", corpo);
    }

    [Fact]
    public void Baixar_deve_propagar_excecao_quando_service_layer_retorna_erro()
    {
        // The body is shaped as a Service Layer error with a message value. With status 400,
        // Baixar must throw, with any exception type.
        ConfigurarRespostaDeErroNaTransacao(new { error = new { message = new { value = "Erro simulado do Service Layer" } } });
        var boleto = ObterBoletoParaTeste("D");
        Assert.ThrowsAny<Exception>(() => _todosOsBoletoReceberDoSapSl.Baixar(boleto));
    }

    [Fact]
    public void Cancelar_a_partir_de_confirmado_deve_reverter_para_gerado_e_depois_cancelar()
    {
        // Empty replies suffice because Cancelar's result is not read. The first request holds
        // btts_Generated and the second btts_Canceled.
        ConfigurarRespostasDeTransacao(new { }, new { });
        var boleto = ObterBoletoParaTeste("D");
        _todosOsBoletoReceberDoSapSl.Cancelar(boleto);
        Assert.Equal("G", boleto.StatusId);
        Assert.Equal(2, ContarRequisicoesDeTransacao());
        Assert.Contains("btts_Generated", ObterCorpoDaRequisicaoDeTransacao(0));
        Assert.Contains("btts_Canceled", ObterCorpoDaRequisicaoDeTransacao(1));
    }

    [Fact]
    public void Cancelar_a_partir_de_gerado_deve_cancelar_diretamente()
    {
        // From G only the cancel request is sent.
        ConfigurarRespostasDeTransacao(new { });
        var boleto = ObterBoletoParaTeste("G");
        _todosOsBoletoReceberDoSapSl.Cancelar(boleto);
        Assert.Equal("G", boleto.StatusId);
        Assert.Equal(1, ContarRequisicoesDeTransacao());
        Assert.Contains("btts_Canceled", ObterCorpoDaRequisicaoDeTransacao(0));
    }

    [Fact]
    public void Cancelar_deve_propagar_excecao_quando_service_layer_retorna_erro()
    {
        ConfigurarRespostaDeErroNaTransacao(new { error = new { message = new { value = "Erro simulado do Service Layer" } } });
        var boleto = ObterBoletoParaTeste("G");
        Assert.ThrowsAny<Exception>(() => _todosOsBoletoReceberDoSapSl.Cancelar(boleto));
    }
}
