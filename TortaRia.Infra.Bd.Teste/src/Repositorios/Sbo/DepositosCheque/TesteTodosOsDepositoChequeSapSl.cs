using System.Text.Json;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.DepositosCheque;

/// <summary>
/// Every test class in this collection shares one database, and xUnit does not run classes of the
/// same collection in parallel, so one class's table clearing cannot disturb another's seeding.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsDepositoChequeSapSl
{
    /// <summary>
    /// Tests clear these two tables and insert rows into them directly, through the same names the
    /// repository queries read.
    /// </summary>
    private const string TabelaDepositoCheque = "OCHH";
    private const string TabelaContaAReceber = "ORCT";
    /// <summary>
    /// Must match the exception message thrown by Depositar, character for character, because the
    /// empty-list test compares the two with Assert.Equal.
    /// </summary>
    private const string MensagemDeDepositoSemCheque = "Nenhum chque foi informado para o depósito";
    /// <summary>
    /// Prefix the mock server puts in front of every resource; the cancel test adds it before
    /// comparing logged paths.
    /// </summary>
    private const string CaminhoBaseDoServiceLayer = "/b1s/v1/";
    private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
    private const string UsuarioDaServiceLayer = "manager";
    private const string SenhaDaServiceLayer = "sap@123";
    /// <summary>
    /// The mock returns this AbsEntry as the created deposit, and the tests expect it to be written
    /// back into each deposited cheque's DepositoId.
    /// </summary>
    private const int AbsEntryDoDepositoCriado = 4242;
    private const string RecursoDeDepositos = "Deposits";
    private const string MetodoPost = "POST";
    private const string CampoTipoDoDeposito = "DepositType";
    private const string CampoTipoDaContaDoDeposito = "DepositAccountType";
    private const string CampoContaDoDeposito = "DepositAccount";
    private const string CampoHistorico = "JournalRemarks";
    private const string CampoFilial = "BPLID";
    private const string CampoDataDoDeposito = "DepositDate";
    private const string CampoContaDoComprovante = "VoucherAccount";
    private const string CampoContaDeComissao = "CommissionAccount";
    private const string CampoDataDaComissao = "CommissionDate";
    private const string CampoLinhasDeCheque = "CheckLines";
    private const string CampoCodigoDoCheque = "CheckKey";
    private const string TipoDeDepositoDeCheques = "dtChecks";
    private const string TipoDeContaBancaria = "datBankAccount";
    /// <summary>
    /// Maximum length of JournalRemarks for each SAP version; the expected remarks are the long
    /// sample remark cut to this many characters.
    /// </summary>
    private const int LimiteDoHistoricoNoSap10 = 254;
    private const int LimiteDoHistoricoNoSap9 = 50;
    /// <summary>
    /// Values that the mocked EhSap10OuSuperior returns, so each deposit test chooses the
    /// version-dependent rules (remark limit, whether BPLID is sent).
    /// </summary>
    private const bool EhSap10OuSuperior = true;
    private const bool EhAnteriorAoSap10 = false;
    private const int CodigoDeSucesso = 200;

    private readonly TodosOsDepositoChequeSapSl _todosOsDepositoChequeSap;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Two connection-string database names: the company database, whose cheques should match the
    /// default connection, and the add-on database, which lacks the SAP tables and is used to force
    /// a query failure.
    /// </summary>
    private readonly string _companyDb;
    private readonly string _bancoDeDadosSemAsTabelasDoSap;
    /// <summary>
    /// Both are resolved from the provider and then used through Mock.Get, so the provider must
    /// register them as Moq mocks or those calls throw.
    /// </summary>
    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodosSboVersion _todosSboVersion;

    /// <summary>
    /// xUnit builds a new instance for each test, so the migrations and service lookups run again
    /// before every test.
    /// </summary>
    public TesteTodosOsDepositoChequeSapSl(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsDepositoChequeSap = fixture.Provider.GetRequiredService<TodosOsDepositoChequeSapSl>()
            ?? throw new Exception("Serviço ITodosOsDepositoChequeSap não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _companyDb = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
        _serviceLayerApi = fixture.Provider.GetRequiredService<IServiceLayerApi>();
        _todosSboVersion = fixture.Provider.GetRequiredService<ITodosSboVersion>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_cheque_em_aberto_pelo_codigo()
    {
        SemearChequesEContaAReceber();

        var cheque = _todosOsDepositoChequeSap.ObterPor(1);

        Assert.NotNull(cheque);
        Assert.Equal(1, cheque.Codigo);
        Assert.Equal(1500.55m, cheque.ValorCheque);
        Assert.Equal("C000001", cheque.CodigoParceiro);
        Assert.False(cheque.EhCancelado);
        Assert.False(cheque.EhPreDatado);
        Assert.Equal(0, cheque.DepositoId);
    }

    [Fact]
    public void Deve_obter_a_filial_do_cheque_a_partir_da_conta_a_receber()
    {
        SemearChequesEContaAReceber();

        var cheque = _todosOsDepositoChequeSap.ObterPor(1);

        Assert.NotNull(cheque);
        Assert.Equal(3, cheque.FilialId);
    }

    /// <summary>
    /// A cheque counted as open but with a null deposit reference makes ObterTodosEmAberto throw
    /// InvalidOperationException, which is what happens when a null column is projected into the
    /// non-nullable DepositoId.
    /// </summary>
    [Fact]
    public void Cheque_em_aberto_com_deposito_nulo_estoura_ao_projetar_DepositoId()
    {
        _banco.LimparTabela(TabelaDepositoCheque);
        _banco.LimparTabela(TabelaContaAReceber);
        _banco.Inserir(TabelaContaAReceber, DadosDeDepositoChequeParaTeste.ObterContaAReceberDoCheque());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeEmAbertoComDepositoNulo());

        Assert.Throws<InvalidOperationException>(() => _todosOsDepositoChequeSap.ObterTodosEmAberto());
    }

    [Fact]
    public void Nao_deve_obter_cheque_pelo_codigo_quando_o_cheque_nao_existir()
    {
        SemearChequesEContaAReceber();

        var cheque = _todosOsDepositoChequeSap.ObterPor(999);

        Assert.Null(cheque);
    }

    [Fact]
    public void Nao_deve_obter_cheque_cancelado_pelo_codigo()
    {
        SemearChequesEContaAReceber();

        // Cheque 3 is the cancelled seed row, 4 the deposited one and 5 the one without a
        // receivable; the tests expect ObterPor to return null for each, which shows the query
        // filters on all three conditions.
        var cheque = _todosOsDepositoChequeSap.ObterPor(3);

        Assert.Null(cheque);
    }

    [Fact]
    public void Nao_deve_obter_cheque_ja_depositado_pelo_codigo()
    {
        SemearChequesEContaAReceber();

        var cheque = _todosOsDepositoChequeSap.ObterPor(4);

        Assert.Null(cheque);
    }

    [Fact]
    public void Nao_deve_obter_cheque_sem_conta_a_receber_correspondente()
    {
        SemearChequesEContaAReceber();

        var cheque = _todosOsDepositoChequeSap.ObterPor(5);

        Assert.Null(cheque);
    }

    [Fact]
    public void Deve_obter_apenas_os_cheques_em_aberto()
    {
        SemearChequesEContaAReceber();

        var cheques = _todosOsDepositoChequeSap.ObterTodosEmAberto();

        // Of the five seeded rows only codes 1 and 2 are open with a matching receivable, so
        // exactly two come back.
        Assert.Equal(2, cheques.Count);
        Assert.Contains(cheques, c => c.Codigo == 1);
        Assert.Contains(cheques, c => c.Codigo == 2);
    }

    [Fact]
    public void Deve_obter_os_mesmos_cheques_informando_o_banco_de_dados()
    {
        SemearChequesEContaAReceber();

        var chequesDoBancoDaEmpresa = _todosOsDepositoChequeSap.ObterTodosPor(_companyDb);
        var chequesDoBancoDefinidoNaConexao = _todosOsDepositoChequeSap.ObterTodosPor();

        // Both lists are sorted by code before comparing, so the check ignores the order each
        // query returns.
        Assert.Equal(
            chequesDoBancoDefinidoNaConexao.Select(c => c.Codigo).OrderBy(c => c),
            chequesDoBancoDaEmpresa.Select(c => c.Codigo).OrderBy(c => c));
    }

    [Fact]
    public void ObterTodosPor_deve_retornar_os_mesmos_cheques_de_ObterTodosEmAberto()
    {
        SemearChequesEContaAReceber();

        var chequesDoBanco = _todosOsDepositoChequeSap.ObterTodosPor();
        var chequesEmAberto = _todosOsDepositoChequeSap.ObterTodosEmAberto();

        Assert.Equal(
            chequesEmAberto.Select(c => c.Codigo).OrderBy(c => c),
            chequesDoBanco.Select(c => c.Codigo).OrderBy(c => c));
    }

    [Fact]
    public void Nao_deve_obter_nenhum_cheque_quando_nao_houver_conta_a_receber()
    {
        // Only the cheque is inserted and the receivable table stays empty, so the join to
        // receivables drops the row and the result is empty.
        _banco.LimparTabela(TabelaDepositoCheque);
        _banco.LimparTabela(TabelaContaAReceber);
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeEmAberto());

        var cheques = _todosOsDepositoChequeSap.ObterTodosEmAberto();

        Assert.Empty(cheques);
    }

    [Fact]
    public void Deve_estourar_ao_consultar_cheques_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        // Querying the add-on database, which has no SAP tables, is expected to fail with a
        // message that names the cheque table.
        var excecao = Assert.ThrowsAny<Exception>(() => _todosOsDepositoChequeSap.ObterTodosPor(_bancoDeDadosSemAsTabelasDoSap));

        Assert.Contains(TabelaDepositoCheque, excecao.Message);
    }

    [Fact]
    public void Nao_deve_depositar_quando_nenhum_cheque_for_informado()
    {
        List<DepositoChequeSap> chequesVazios = [];

        // Assert.Throws requires the exact type System.Exception, so a derived exception type
        // would fail this test.
        var excecao = Assert.Throws<Exception>(() => _todosOsDepositoChequeSap.Depositar(chequesVazios));

        Assert.Equal(MensagemDeDepositoSemCheque, excecao.Message);
    }

    [Fact]
    public void Deve_montar_o_deposito_com_a_filial_do_primeiro_cheque_no_sap_10()
    {
        // Setup on the shared mock replaces any version set by an earlier test, since each deposit
        // test sets it again before it calls Depositar.
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        using var mockServer = CriarMockServerComRespostaDeDeposito();
        // The argument ends up as the BPLID the request carries: the test expects 3 here, and in
        // the SAP 9 test a value of 0 leaves BPLID out entirely.
        var chequesParaDeposito = DadosDeDepositoChequeParaTeste.ObterChequesParaDeposito(3);

        _todosOsDepositoChequeSap.Depositar(chequesParaDeposito);

        var deposito = ObterDepositoEnviado(mockServer);
        Assert.Equal(TipoDeDepositoDeCheques, deposito.GetProperty(CampoTipoDoDeposito).GetString());
        Assert.Equal(TipoDeContaBancaria, deposito.GetProperty(CampoTipoDaContaDoDeposito).GetString());
        Assert.Equal("11201", deposito.GetProperty(CampoContaDoDeposito).GetString());
        Assert.Equal("11201", deposito.GetProperty(CampoContaDoComprovante).GetString());
        Assert.Equal("11202", deposito.GetProperty(CampoContaDeComissao).GetString());
        Assert.Equal("2026-09-08", deposito.GetProperty(CampoDataDoDeposito).GetString());
        Assert.Equal("2026-09-08", deposito.GetProperty(CampoDataDaComissao).GetString());
        Assert.Equal(3, deposito.GetProperty(CampoFilial).GetInt32());
    }

    [Fact]
    public void Deve_cortar_o_historico_do_deposito_no_limite_do_sap_10()
    {
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        using var mockServer = CriarMockServerComRespostaDeDeposito();
        var chequesParaDeposito = DadosDeDepositoChequeParaTeste.ObterChequesParaDeposito(3);

        _todosOsDepositoChequeSap.Depositar(chequesParaDeposito);

        // With the SAP 10 limit, the expected remark is the first 254 characters of the long
        // sample remark; the SAP 9 test takes the first 50.
        var historicoEsperado = DadosDeDepositoChequeParaTeste.ObservacaoLongaDoDeposito[..LimiteDoHistoricoNoSap10];
        var deposito = ObterDepositoEnviado(mockServer);
        Assert.Equal(historicoEsperado, deposito.GetProperty(CampoHistorico).GetString());
    }

    [Fact]
    public void Deve_cortar_o_historico_no_limite_do_sap_9_e_omitir_a_filial_nao_informada()
    {
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhAnteriorAoSap10);
        using var mockServer = CriarMockServerComRespostaDeDeposito();
        var chequesParaDeposito = DadosDeDepositoChequeParaTeste.ObterChequesParaDeposito(0);

        _todosOsDepositoChequeSap.Depositar(chequesParaDeposito);

        var deposito = ObterDepositoEnviado(mockServer);
        var historicoEsperado = DadosDeDepositoChequeParaTeste.ObservacaoLongaDoDeposito[..LimiteDoHistoricoNoSap9];
        Assert.Equal(historicoEsperado, deposito.GetProperty(CampoHistorico).GetString());
        // TryGetProperty checks that the key is missing from the JSON, not merely null or zero.
        Assert.False(deposito.TryGetProperty(CampoFilial, out _));
    }

    [Fact]
    public void Deve_enviar_uma_linha_de_cheque_para_cada_cheque_informado()
    {
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        using var mockServer = CriarMockServerComRespostaDeDeposito();
        var chequesParaDeposito = DadosDeDepositoChequeParaTeste.ObterChequesParaDeposito(3);

        _todosOsDepositoChequeSap.Depositar(chequesParaDeposito);

        // Assert.Equal on two sequences also compares order, so CheckLines must list the cheques
        // in the order they were passed in.
        var codigosEsperados = chequesParaDeposito.Select(c => c.Codigo);
        var deposito = ObterDepositoEnviado(mockServer);
        var linhasDeCheque = deposito.GetProperty(CampoLinhasDeCheque);
        Assert.Equal(codigosEsperados, linhasDeCheque.EnumerateArray()
            .Select(linha => linha.GetProperty(CampoCodigoDoCheque).GetInt32()));
    }

    [Fact]
    public void Deve_gravar_nos_cheques_o_deposito_criado_na_service_layer()
    {
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        using var mockServer = CriarMockServerComRespostaDeDeposito();
        var chequesParaDeposito = DadosDeDepositoChequeParaTeste.ObterChequesParaDeposito(3);

        _todosOsDepositoChequeSap.Depositar(chequesParaDeposito);

        // Depositar changes the cheque objects it is given, so the test reads DepositoId from the
        // same instances it passed in.
        Assert.All(chequesParaDeposito, cheque => Assert.Equal(AbsEntryDoDepositoCriado, cheque.DepositoId));
    }

    [Fact]
    public void Deve_cancelar_na_service_layer_o_deposito_do_cheque_informado()
    {
        // 77 is the deposit id the cancellation sample carries, so the expected call is POST
        // Deposits(77)/CancelDeposit with no response body.
        var recursoDoCancelamento = $"{RecursoDeDepositos}(77)/CancelDeposit";
        using var mockServer = CriarMockServer();
        mockServer.ConfigurarResposta(MetodoPost, recursoDoCancelamento, CodigoDeSucesso, null);
        var chequeDepositado = DadosDeDepositoChequeParaTeste.ObterChequeParaCancelamento();

        _todosOsDepositoChequeSap.Cancelar(chequeDepositado);

        Assert.Contains(mockServer.Server.LogEntries,
            chamada => chamada.RequestMessage.Path == CaminhoBaseDoServiceLayer + recursoDoCancelamento
                       && chamada.RequestMessage.Method == MetodoPost);
    }

    /// <summary>
    /// Makes the mocked IServiceLayerApi hand out an SLConnection that points at this mock server
    /// for any connection string, so every Service Layer call in the test reaches the local server.
    /// </summary>
    private ServiceLayerMockServer CriarMockServer()
    {
        var mockServer = new ServiceLayerMockServer();
        Mock.Get(_serviceLayerApi)
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new B1SLayer.SLConnection(mockServer.ServiceLayerRoot, BancoDaEmpresaNaServiceLayer,
                UsuarioDaServiceLayer, SenhaDaServiceLayer));
        return mockServer;
    }

    /// <summary>
    /// Adds a successful POST response on Deposits that carries AbsEntry 4242, which Depositar
    /// needs in order to set DepositoId on the cheques.
    /// </summary>
    private ServiceLayerMockServer CriarMockServerComRespostaDeDeposito()
    {
        var mockServer = CriarMockServer();
        mockServer.ConfigurarResposta(MetodoPost, RecursoDeDepositos, CodigoDeSucesso,
            new { AbsEntry = AbsEntryDoDepositoCriado });
        return mockServer;
    }

    /// <summary>
    /// Picks the last logged request whose path ends with Deposits and parses its body as JSON; the
    /// CancelDeposit path ends differently, so it is never matched.
    /// </summary>
    private static JsonElement ObterDepositoEnviado(ServiceLayerMockServer mockServer)
    {
        var chamadaDeDeposito = mockServer.Server.LogEntries.Last(chamada =>
            chamada.RequestMessage.Path.EndsWith(RecursoDeDepositos));

        // The body is assumed present; a POST sent without a body would make Parse throw here.
        return JsonDocument.Parse(chamadaDeDeposito.RequestMessage.Body!).RootElement;
    }

    /// <summary>
    /// Clears both tables first so rows from earlier tests cannot change the counts, then inserts
    /// the receivable before the five cheques: two open, one cancelled, one deposited and one
    /// without a receivable.
    /// </summary>
    private void SemearChequesEContaAReceber()
    {
        _banco.LimparTabela(TabelaDepositoCheque);
        _banco.LimparTabela(TabelaContaAReceber);

        _banco.Inserir(TabelaContaAReceber, DadosDeDepositoChequeParaTeste.ObterContaAReceberDoCheque());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeEmAberto());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterSegundoChequeEmAberto());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeCancelado());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeDepositado());
        _banco.Inserir(TabelaDepositoCheque, DadosDeDepositoChequeParaTeste.ObterChequeSemContaAReceber());
    }
}
