/*
 * Tests AtualizarStatus of TodasAsTransacoesDeStatusDeBaixaSl without a real Service Layer or
 * repositories: IServiceLayerApi is mocked to hand out an SLConnection pointing at a
 * ServiceLayerMockServer, and the repositories are Moq mocks. Each test creates its own Ambiente
 * through CriarAmbiente, configures the reply to POST BillOfExchangeTransactions and takes a
 * prepared transaction from DadosDeTransacaoDeStatusDeBaixaParaTeste. It then checks the returned
 * key, the server's request log, calls on the mocks or fields of a LancamentoContabil returned by
 * a mock. Disposing the Ambiente disposes the server, so every test holds it in a using
 * declaration.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

public class TesteTodasAsTransacoesDeStatusDeBaixaSl
{
    /// <summary>
    /// The two keys differ so each assertion shows which one the service returned: the configured
    /// reply sends Number 300 and BoeKey 777, and tests expect 777 when the flow completes but 300
    /// when the lancamento lookup for transaction 300 returns null.
    /// </summary>
    private const int NumeroDaTransacaoDeOrigem = 300;
    private const int ChaveDaTransacaoDeDestino = 777;

    /// <summary>
    /// Bundles the service with the mocks it was built from, so a test can add setups or verify
    /// calls after construction, and Moq applies them to the same objects the service holds. The
    /// null! initialisers only silence nullability warnings until CriarAmbiente assigns every
    /// property.
    /// </summary>
    private sealed class Ambiente : IDisposable
    {
        public ServiceLayerMockServer MockServer { get; set; } = null!;
        public Mock<ITodasAsParcelas> Parcelas { get; set; } = null!;
        public Mock<ITodosOsLancamentoContabilDoSap> LancamentoContabilDoSap { get; set; } = null!;
        public Mock<ITodasAsContaContabilDoSap> ContaContabilDoSap { get; set; } = null!;
        public Mock<ITodosSboVersion> SboVersion { get; set; } = null!;
        public TodasAsTransacoesDeStatusDeBaixaSl Servico { get; set; } = null!;

        public void Dispose()
        {
            // The null check tolerates an Ambiente whose server was never assigned.
            MockServer?.Dispose();
        }
    }

    private static Ambiente CriarAmbiente()
    {
        ServiceLayerMockServer mockServer = new ServiceLayerMockServer();
        Mock<IServiceLayerApi> serviceLayerApi = new Mock<IServiceLayerApi>();
        // Any connection string argument yields a connection rooted at the mock server, so the
        // service's Service Layer requests reach the mock's configured replies and its log; the
        // database name and credentials are fixed test values.
        serviceLayerApi.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new B1SLayer.SLConnection(mockServer.ServiceLayerRoot, "TESTDB", "manager", "senha-teste"));

        // These mocks get no setups here; as loose Moq mocks, calls that no test sets up return
        // default values instead of throwing, for example null from ObterPor.
        Mock<ITodasAsParcelas> parcelas = new Mock<ITodasAsParcelas>();
        Mock<ITodosOsLancamentoContabilDoSap> lancamentoContabilDoSap = new Mock<ITodosOsLancamentoContabilDoSap>();
        Mock<ITodasAsContaContabilDoSap> contaContabilDoSap = new Mock<ITodasAsContaContabilDoSap>();
        Mock<ITodosSboVersion> sboVersion = new Mock<ITodosSboVersion>();
        // Every test runs with the version check answering true, so no test covers a false answer.
        sboVersion.Setup(x => x.EhSap10OuSuperior()).Returns(true);

        // Built directly from the mocks' Object instances rather than from a service provider, so
        // each test gets a fresh service and server and nothing is shared between tests.
        TodasAsTransacoesDeStatusDeBaixaSl servico = new TodasAsTransacoesDeStatusDeBaixaSl(
            serviceLayerApi.Object,
            parcelas.Object,
            lancamentoContabilDoSap.Object,
            contaContabilDoSap.Object,
            sboVersion.Object);

        return new Ambiente
        {
            MockServer = mockServer,
            Parcelas = parcelas,
            LancamentoContabilDoSap = lancamentoContabilDoSap,
            ContaContabilDoSap = contaContabilDoSap,
            SboVersion = sboVersion,
            Servico = servico
        };
    }

    [Fact]
    public void AtualizarStatus_deve_retornar_a_chave_da_transacao_quando_destino_cancelado()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        // A 201 reply carrying Number 300 and BoeKey 777; for a transaction whose destination is
        // cancelled, the test expects 777 back.
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComDestinoCanceladoParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(ChaveDaTransacaoDeDestino, chaveResultante);
    }

    [Fact]
    public void AtualizarStatus_deve_enviar_a_requisicao_para_o_recurso_billofexchangetransactions()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComDestinoCanceladoParaTeste();

        // Act.
        ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        IEnumerable<WireMock.Logging.ILogEntry> registros = ambiente.MockServer.Server.LogEntries
            .Where(l => l.RequestMessage.Path == "/b1s/v1/BillOfExchangeTransactions" && l.RequestMessage.Method == "POST");

        // Exactly one matching POST must be logged, so a retry, a second submission of the
        // transaction or no submission at all fails the test.
        Assert.Single(registros);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_consultar_o_lancamento_contabil_quando_destino_diferente_de_pago()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeDestinoGeradoParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(ChaveDaTransacaoDeDestino, chaveResultante);
        // Times.Never with It.IsAny for every argument fails on any call to ObterPor, not just one
        // for transaction 300.
        ambiente.LancamentoContabilDoSap.Verify(
            x => x.ObterPor(It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<EmpresaLocal>()),
            Times.Never);
    }

    [Fact]
    public void AtualizarStatus_deve_retornar_a_transacao_quando_lancamento_contabil_nao_e_encontrado()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        // The setup matches only number 300, the Number in the reply, and its null result leads
        // the test to expect 300 back instead of 777. A lookup with any other number would also
        // get null, from the loose mock's default.
        ambiente.LancamentoContabilDoSap.Setup(x => x.ObterPor(NumeroDaTransacaoDeOrigem, It.IsAny<bool>(), It.IsAny<EmpresaLocal>()))
            .Returns((LancamentoContabil)null!);

        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComProcessarBaixaIndividualParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(NumeroDaTransacaoDeOrigem, chaveResultante);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_service_layer_retorna_erro()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        // A 400 reply with an error body; the test accepts any exception type, and
        // Record.Exception returns null when nothing is thrown, which Assert.NotNull then rejects.
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            400,
            new { error = new { code = 10, message = new { value = "Erro ao registrar a baixa" } } });

        TransacaoDeStatusDeBaixa transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComDestinoCanceladoParaTeste();

        // Act.
        Exception? excecao = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        // Assert.
        Assert.NotNull(excecao);
    }

    [Fact]
    public void AtualizarStatus_deve_retornar_a_transacao_quando_contrato_nao_processa_baixa_individual()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        // No ObterPor setup here; any lookup would get the loose mock's null, and the test still
        // expects 777.
        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemProcessarBaixaIndividualParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(ChaveDaTransacaoDeDestino, chaveResultante);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_atribuir_projeto_ao_lancamento_quando_contrato_nao_restringe_projeto()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        LancamentoContabil lancamentoContabil = DadosDeLancamentoContabilParaTeste.ObterLancamentoContabil(0, null, null);

        // The mock hands back the very instance the test holds, so the Assert.Null on Projeto
        // after the call detects any project the service writes onto it.
        ambiente.LancamentoContabilDoSap.Setup(x => x.ObterPor(NumeroDaTransacaoDeOrigem, It.IsAny<bool>(), It.IsAny<EmpresaLocal>()))
            .Returns(lancamentoContabil);

        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoSemContasAPagasParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(ChaveDaTransacaoDeDestino, chaveResultante);
        Assert.Null(lancamentoContabil.Projeto);
    }

    [Fact]
    public void AtualizarStatus_nao_deve_atualizar_o_lancamento_contabil_quando_contrato_restringe_projeto_e_nao_processa_baixa_individual()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        // One line from the data helper goes into the lancamento. After the call, Historico must
        // still be null, so any history the service writes to this same returned instance fails
        // the test, provided the helper builds it with a null Historico.
        LancamentoContabilLinha linhaOriginal = DadosDeLancamentoContabilParaTeste.ObterLancamentoContabilLinha();
        LancamentoContabil lancamentoContabil = DadosDeLancamentoContabilParaTeste.ObterLancamentoContabil(
            0,
            null,
            new List<LancamentoContabilLinha>
            {
                linhaOriginal
            });

        ambiente.LancamentoContabilDoSap.Setup(x => x.ObterPor(NumeroDaTransacaoDeOrigem, It.IsAny<bool>(), It.IsAny<EmpresaLocal>()))
            .Returns(lancamentoContabil);

        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComRestricaoDeProjetoSemProcessarIndividualParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(ChaveDaTransacaoDeDestino, chaveResultante);
        Assert.Null(lancamentoContabil.Historico);
    }

    [Fact]
    public void AtualizarStatus_deve_completar_e_retornar_quando_status_de_origem_e_pago()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            "POST",
            "BillOfExchangeTransactions",
            201,
            new { Number = NumeroDaTransacaoDeOrigem, BoeKey = ChaveDaTransacaoDeDestino });

        // Origin status pago with a cancelled destination; the test expects the same 777 as the
        // other completed flows.
        TransacaoDeStatusDeBaixa transacaoParaProcessar = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeOrigemPagoEDestinoCanceladoParaTeste();

        // Act.
        int chaveResultante = ambiente.Servico.AtualizarStatus(transacaoParaProcessar);

        // Assert.
        Assert.Equal(ChaveDaTransacaoDeDestino, chaveResultante);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_status_de_origem_e_invalido()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        // No reply is configured for this test. Assert.IsType demands exactly
        // ArgumentOutOfRangeException, so a derived type, any other failure or no exception at all
        // (a null result) fails it.
        TransacaoDeStatusDeBaixa transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeOrigemInvalidoParaTeste();

        // Act.
        Exception? excecao = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        // Assert.
        Assert.IsType<ArgumentOutOfRangeException>(excecao);
    }

    [Fact]
    public void AtualizarStatus_deve_lancar_excecao_quando_status_de_destino_e_invalido()
    {
        // Arrange.
        using Ambiente ambiente = CriarAmbiente();
        // Same check as above, for an invalid destination status instead of an invalid origin
        // status.
        TransacaoDeStatusDeBaixa transacao = DadosDeTransacaoDeStatusDeBaixaParaTeste.ObterTransacaoComStatusDeDestinoInvalidoParaTeste();

        // Act.
        Exception? excecao = Record.Exception(() => ambiente.Servico.AtualizarStatus(transacao));

        // Assert.
        Assert.IsType<ArgumentOutOfRangeException>(excecao);
    }
}
