using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using B1SLayer;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SimpleJson;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasPagar;

/// <summary>
/// xUnit never runs classes that share this collection name in parallel with each other, which
/// matters because they share the same test database. The collection also supplies the
/// `TesteFixture`, since the class declares no class fixture of its own.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsContaPagarDoSapSl : IDisposable
{
    /// <summary>
    /// Local HTTP server that plays the Service Layer. Tests register canned replies with
    /// `ConfigurarResposta` and read `Server.LogEntries` to check which requests the repository
    /// actually sent.
    /// </summary>
    private readonly ServiceLayerMockServer _mockServer;
    /// <summary>
    /// The repository under test, built with real DI services for company, transaction control and
    /// mapping cache, and mocked collaborators for the Service Layer API, journal entries and
    /// ledger accounts.
    /// </summary>
    private readonly TodosOsContaPagarDoSapSl _todosOsContaPagarDoSapSl;
    /// <summary>
    /// Moq mock whose unconfigured calls return defaults. Only the cancel-on-failure test makes
    /// `ObterPor` throw, and the `AtualizarItemFormularioLcmCasoNecessario` tests verify that it is
    /// never called.
    /// </summary>
    private readonly Mock<ITodosOsLancamentoContabilDoSap> _todosOsLancamentoContabilDoSap;
    /// <summary>
    /// Never set up in this class, so every member called on it returns the Moq default.
    /// </summary>
    private readonly Mock<ITodasAsContaContabilDoSap> _todasAsContaContabilDoSap;
    /// <summary>
    /// Test-database helper used to empty OVPM and insert seed rows given as column dictionaries.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Company database name read from the connection string, so an `EmpresaLocal` built with it
    /// targets the same database the rows are seeded into.
    /// </summary>
    private readonly string _bancoDeDados;
    /// <summary>
    /// Table that seed rows go to. Tests that seed clear it first so rows left by earlier tests
    /// cannot match a DocEntry or DocNum lookup.
    /// </summary>
    private const string TabelaContaPagar = "OVPM";

    /// <summary>
    /// xUnit builds a new instance for each test, so this setup, including a new mock server, runs
    /// once per test method.
    /// </summary>
    public TestesTodosOsContaPagarDoSapSl(TesteFixture fixture)
    {
        // Migrations must run before any seeding; without them `LimparTabela` and `Inserir` would
        // hit a missing OVPM table.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();            
        // Each instance gets its own server and request log, so `LogEntries` holds only the
        // requests made by the current test.
        _mockServer = new ServiceLayerMockServer();

        // Whatever connection-string object the repository passes in, it receives a connection
        // rooted at the mock server with fixed test database name and credentials, so no real
        // Service Layer is contacted.
        var apiMock = new Mock<IServiceLayerApi>();
        apiMock.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new SLConnection(_mockServer.ServiceLayerRoot, "TESTDB", "manager", "senha-teste"));

        // Created before the repository because the repository receives `.Object`. Setups added
        // later in a test still apply to that same object.
        _todosOsLancamentoContabilDoSap = new Mock<ITodosOsLancamentoContabilDoSap>();
        _todasAsContaContabilDoSap = new Mock<ITodasAsContaContabilDoSap>();
               
        // The arguments are positional: the company service, the transaction control, the mocked
        // API, the two mocked repositories, then the mapping cache.
        _todosOsContaPagarDoSapSl = new TodosOsContaPagarDoSapSl(fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>(),
            fixture.Provider.GetRequiredService<IControleDeTransacao>(),
            apiMock.Object,
            _todosOsLancamentoContabilDoSap.Object,
            _todasAsContaContabilDoSap.Object,
            fixture.Provider.GetRequiredService<MapeamentoCache>());
        // `GetRequiredService` already throws when the service is not registered. The `??` branch
        // only fires if the registration itself produces null.
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>() ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");
        // Fails setup early when `CompanyDb` is null, so `_bancoDeDados` is never null in the
        // tests that build an `EmpresaLocal` from it.
        _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb ?? throw new Exception("CompanyDb não configurado");
    }

    /// <summary>
    /// xUnit calls this after each test because the class implements `IDisposable`, releasing that
    /// test's mock server.
    /// </summary>
    public void Dispose()
    {
        _mockServer.Dispose();
    }

    /// <summary>
    /// Returns the raw JSON body of the most recent logged request with the given HTTP method on
    /// `/b1s/v1/{caminho}`. For example, ("POST", "VendorPayments") matches the path
    /// "/b1s/v1/VendorPayments". Tests then assert on substrings of that body.
    /// </summary>
    private string ObterCorpoDaUltimaRequisicao(string metodoHttp, string caminho)
    {
        // `Last` throws `InvalidOperationException` when no matching request was logged, so a test
        // fails here if the repository never sent the request. The body is taken as non-null.
        return _mockServer.Server.LogEntries.Last(l => l.RequestMessage.Method == metodoHttp && l.RequestMessage.Path == $"/b1s/v1/{caminho}").RequestMessage.Body!;
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ContaPagar_pelo_Codigo()
    {
        // The seed rows are dictionaries keyed by OVPM column names. Only the first row is used
        // here.
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var contaPagar = contasPedidoDeVendasParaTeste.First();

        // An unboxing cast, so the seed value under "DocEntry" must be a boxed `int`; any other
        // type throws `InvalidCastException`.
        var codigo = (int) contaPagar["DocEntry"];

        // Clearing before inserting leaves exactly one row, so the lookup can only find this seed.
        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagar);

        var contaPagarObtido = _todosOsContaPagarDoSapSl.ObterPor(codigo);         
        
        Assert.NotNull(contaPagarObtido);
        // The domain object's `NumeroInterno` is expected to carry the row's DocEntry.
        Assert.Equal(codigo, contaPagarObtido.NumeroInterno);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaPagar_pelo_Codigo_informando_a_EmpresaLocal()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var contaPagar = contasPedidoDeVendasParaTeste.First();
        var codigo = (int) contaPagar["DocEntry"];

        // Points the query explicitly at the same database the row was seeded into.
        var empresaLocal = new EmpresaLocal { BancoDeDados = _bancoDeDados };

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagar);

        var contaPagarObtido = _todosOsContaPagarDoSapSl.ObterPor(codigo, empresaLocal);

        Assert.NotNull(contaPagarObtido);
        Assert.Equal(codigo, contaPagarObtido.NumeroInterno);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaPagar_pelo_Codigo_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var contaPagar = contasPedidoDeVendasParaTeste.First();
        var codigo = (int) contaPagar["DocEntry"];

        // An `EmpresaLocal` with no `BancoDeDados` set. The test expects the lookup to behave
        // exactly as in the overload without a company.
        var empresaLocal = new EmpresaLocal();

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagar);

        var contaPagarObtido = _todosOsContaPagarDoSapSl.ObterPor(codigo, empresaLocal);

        Assert.NotNull(contaPagarObtido);
        Assert.Equal(codigo, contaPagarObtido.NumeroInterno);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaPagar_nula_ao_buscar_por_Codigo_inexistente()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var contaPagar = contasPedidoDeVendasParaTeste.First();

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagar);

        // The test relies on -1 not being a DocEntry in the seed data, so the single-key lookup is
        // expected to return null rather than throw.
        var contaPagarObtido = _todosOsContaPagarDoSapSl.ObterPor(-1);

        Assert.Null(contaPagarObtido);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContasPagar_pelos_Codigos()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        // Collects the DocEntry of every seed row so that a single call can fetch all of them.
        var codigos = contasPedidoDeVendasParaTeste.Select(c => (int) c["DocEntry"]).ToList();

        _banco.LimparTabela(TabelaContaPagar);
        // All seed rows go in, so the expected count equals the size of the seed list.
        contasPedidoDeVendasParaTeste.ForEach(conta => _banco.Inserir(TabelaContaPagar, conta));

        var contasPagarObtidos = _todosOsContaPagarDoSapSl.ObterPor(codigos);

        Assert.NotNull(contasPagarObtidos);
        // Only the count is compared. Which DocEntries came back, and in what order, is not
        // checked.
        Assert.Equal(contasPedidoDeVendasParaTeste.Count, contasPagarObtidos.Count);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContasPagar_pelos_Codigos_informando_a_EmpresaLocal()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var codigos = contasPedidoDeVendasParaTeste.Select(c => (int)c["DocEntry"]).ToList();

        var empresaLocal = new EmpresaLocal { BancoDeDados = _bancoDeDados };

        _banco.LimparTabela(TabelaContaPagar);
        contasPedidoDeVendasParaTeste.ForEach(conta => _banco.Inserir(TabelaContaPagar, conta));

        var contasPagarObtidos = _todosOsContaPagarDoSapSl.ObterPor(codigos, empresaLocal);

        Assert.NotNull(contasPagarObtidos);
        Assert.Equal(contasPedidoDeVendasParaTeste.Count, contasPagarObtidos.Count);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContasPagar_pelos_Codigos_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var codigos = contasPedidoDeVendasParaTeste.Select(c => (int)c["DocEntry"]).ToList();

        var empresaLocal = new EmpresaLocal();

        _banco.LimparTabela(TabelaContaPagar);
        contasPedidoDeVendasParaTeste.ForEach(conta => _banco.Inserir(TabelaContaPagar, conta));

        var contasPagarObtidos = _todosOsContaPagarDoSapSl.ObterPor(codigos, empresaLocal);

        Assert.NotNull(contasPagarObtidos);
        Assert.Equal(contasPedidoDeVendasParaTeste.Count, contasPagarObtidos.Count);
    }

    [Fact]
    public void Deve_ser_possivel_obter_lista_vazia_ao_buscar_ContasPagar_por_Codigos_inexistentes()
    {
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var contaPagar = contasPedidoDeVendasParaTeste.First();

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagar);

        // A key list holding only a DocEntry that does not exist is expected to yield a non-null
        // empty list, not null.
        var contasPagarObtidos = _todosOsContaPagarDoSapSl.ObterPor(new List<int> { -1 });

        Assert.NotNull(contasPagarObtidos);
        Assert.Empty(contasPagarObtidos);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_ContaPagar()
    {
        // `Incluir` posts the payment and then re-reads it from OVPM. The seed row is what the
        // re-read finds.
        var contasPedidoDeVendasParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste();
        var craContaPagarParaTeste = contasPedidoDeVendasParaTeste.First();
        var numeroInterno = (int) craContaPagarParaTeste["DocEntry"];
        var codigoExterno = (int) craContaPagarParaTeste["DocNum"];
        // The new payment must carry the seed row's TaxDate. The re-read matches on both DocNum
        // and document date, as the two mismatch tests near the end show.
        var dataDocumento = (DateTime) craContaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, craContaPagarParaTeste);
        
        // The mock answers the creation POST with 201 and the seed's DocNum. The repository uses
        // that DocNum, together with the date, to locate the inserted row.
        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });
        
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento);

        // Trace: POST returns DocNum N → the row with DocNum N and the same TaxDate is found → the
        // payment object receives that row's DocEntry.
        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        Assert.Equal(numeroInterno, contaPagar.NumeroInterno);
        // Both `NumeroInterno` and `NumeroDocumento` are expected to hold the DocEntry, not the
        // DocNum returned by the POST.
        Assert.Equal(numeroInterno, contaPagar.NumeroDocumento);
    }

    [Fact]
    public void Incluir_deve_enviar_a_requisicao_para_o_recurso_vendorpayments()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento);
        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        // Counts only POSTs to the exact collection path, so cancel or other sub-resource calls
        // are not counted.
        var requisicoesCriacao = _mockServer.Server.LogEntries
            .Where(l => l.RequestMessage.Path == "/b1s/v1/VendorPayments" && l.RequestMessage.Method == "POST");

        // Exactly one creation request; a repeated POST would fail this assertion.
        Assert.Single(requisicoesCriacao);
    }

    [Fact]
    public void Incluir_deve_preencher_meio_de_pagamento_em_dinheiro_quando_conta_e_valor_informados()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int)contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime)contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // Both a cash account string and a non-zero cash value are given. The next two tests drop
        // one of them at a time.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, contaDinheiro: "110000", valorDinheiro: 500.00m);

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        // Only the presence of the field names is checked, not their values.
        Assert.Contains("CashAccount", corpoJson);
        Assert.Contains("CashSum", corpoJson);
    }

    [Fact]
    public void Incluir_nao_deve_preencher_meio_de_pagamento_em_dinheiro_quando_valor_e_zero()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int)contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime)contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // Same account as the previous test but a cash value of zero. The test expects both cash
        // fields to be left out of the body.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, contaDinheiro: "110000", valorDinheiro: 0m);

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        Assert.DoesNotContain("CashAccount", corpoJson);
        Assert.DoesNotContain("CashSum", corpoJson);
    }

    [Fact]
    public void Incluir_nao_deve_preencher_meio_de_pagamento_em_dinheiro_quando_conta_nao_informada()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int)contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime)contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // Value set but no cash account passed. Both cash fields are expected to be absent, so a
        // non-zero value alone does not produce them.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, valorDinheiro: 500.00m);

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        Assert.DoesNotContain("CashAccount", corpoJson);
        Assert.DoesNotContain("CashSum", corpoJson);
    }

    [Fact]
    public void Incluir_deve_preencher_dados_do_boleto_quando_informado()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // Boleto with bank, branch, account, barcode, payment document and amount. Field values
        // here only need to be non-empty for the body check.
        var boleto = DadosDeContaPagarParaTeste.ObterBoleto(
            codigoDoBanco: "01", agencia: "001", contaCorrente: "076", codigoDeBarras: "12345", documentoDePagamento: "1234",
            valor: 1500.50M);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, boleto: boleto);

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        // "BillOfExchange" is also a substring of "BillOfExchangeAmount", so the second assertion
        // is the stricter one.
        Assert.Contains("BillOfExchange", corpoJson);
        Assert.Contains("BillOfExchangeAmount", corpoJson);
    }

    [Fact]
    public void Incluir_nao_deve_preencher_boleto_quando_nao_informado()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int)contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime)contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento);

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        // This substring check also rules out "BillOfExchangeAmount", so no boleto field at all
        // may appear.
        Assert.DoesNotContain("BillOfExchange", corpoJson);
    }

    [Fact]
    public void PreencherBoleto_nao_deve_adicionar_billOfExchange_quando_nenhum_campo_diverge_do_banco()
    {
        // Two boletos built with identical arguments: one for the incoming payment, one standing
        // for the stored version.
        var boleto = DadosDeContaPagarParaTeste.ObterBoleto(
            codigoDoBanco: "01", agencia: "001", contaCorrente: "076", codigoDeBarras: "12345", documentoDePagamento: "1234",
            valor: 1500.50M);
        var boletoBanco = DadosDeContaPagarParaTeste.ObterBoleto(
            codigoDoBanco: "01", agencia: "001", contaCorrente: "076", codigoDeBarras: "12345", documentoDePagamento: "1234",
            valor: 1500.50M);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(boleto: boleto);
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(boleto: boletoBanco);
        var json = new JsonObject();

        // `GetMethod` returns null when the private method is renamed or its visibility changes.
        // The `!` then leads to a `NullReferenceException`, so these reflection tests break on
        // such refactors.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("PreencherBoleto", flags);
        // The argument order is JSON target, new payment, stored payment. The test expects nothing
        // to be written when the boleto matches the stored one field by field.
        metodo!.Invoke(_todosOsContaPagarDoSapSl, new object?[] { json, contaPagar, contaPagarBd });

        Assert.Equal(0, json.Count);
    }

    [Fact]
    public void Incluir_deve_preencher_dados_do_cheque_quando_informado()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // An automatic cheque: not sent manually and with cheque code 0.
        var cheque = DadosDeContaPagarParaTeste.ObterCheque(
            codigoDoBanco: "001", agencia: "076", contaCorrente: "12345", numeroCheque: "1234",
            controle: "110000",
            envioManual: false, codigoCheque: 0, valor: 1500.50M);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, cheques: new List<ContaPagarCheque> { cheque });

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        // The cheque block is sent but without a cheque number, because `envioManual` is false.
        Assert.Contains("PaymentChecks", corpoJson);
        Assert.DoesNotContain("CheckNumber", corpoJson);
    }

    [Fact]
    public void Incluir_deve_incluir_numero_do_cheque_quando_cheque_e_manual()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // Manual cheque with a non-zero code. Only the flags are given; other fields take the
        // helper's defaults.
        var cheque = DadosDeContaPagarParaTeste.ObterCheque(envioManual: true, codigoCheque: 123);
                
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, cheques: new List<ContaPagarCheque> { cheque });

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        // For a manual cheque the body is expected to include "CheckNumber".
        Assert.Contains("CheckNumber", corpoJson);
    }

    /// <summary>
    /// Calls the private `PreencherCheque` on an empty `JsonObject` and returns it. Exceptions
    /// thrown inside reach the caller wrapped in `TargetInvocationException`, as with any
    /// reflective `Invoke`.
    /// </summary>
    private JsonObject InvocarPreencherCheque(ContaPagar? contaPagar, ContaPagar? contaPagarBd)
    {
        var json = new JsonObject();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("PreencherCheque", flags);
        metodo!.Invoke(_todosOsContaPagarDoSapSl, new object?[] { json, contaPagar, contaPagarBd });
        return json;
    }

    /// <summary>
    /// Expects `PreencherCheque` to have written a "PaymentChecks" array with at least one element,
    /// and returns the first element. The casts fail if the key holds another type.
    /// </summary>
    private JsonObject InvocarPreencherChequeEObterPrimeiroCheque(ContaPagar? contaPagar, ContaPagar? contaPagarBd)
    {
        var json = InvocarPreencherCheque(contaPagar, contaPagarBd);
        var paymentChecks = (JsonArray) json["PaymentChecks"]!;
        return (JsonObject) paymentChecks[0]!;
    }

    [Fact]
    public void PreencherCheque_nao_deve_adicionar_paymentChecks_quando_contaPagar_e_nula()
    {
        // A null payment is expected to leave the JSON untouched rather than throw.
        const ContaPagar? contaPagar = null;
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar();

        var json = InvocarPreencherCheque(contaPagar, contaPagarBd);

        Assert.Equal(0, json.Count);
    }

    [Fact]
    public void PreencherCheque_nao_deve_adicionar_paymentChecks_quando_lista_de_cheques_e_nula()
    {
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar();
        // A payment whose cheque list is null must also add nothing.
        contaPagar.Cheques = null;
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar();

        var json = InvocarPreencherCheque(contaPagar, contaPagarBd);

        Assert.Equal(0, json.Count);
    }

    [Fact]
    public void PreencherCheque_nao_deve_adicionar_paymentChecks_quando_lista_de_cheques_esta_vazia()
    {
        // An empty cheque list gives the same result as a null list: no "PaymentChecks" key.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque>());
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar();

        var json = InvocarPreencherCheque(contaPagar, contaPagarBd);

        Assert.Equal(0, json.Count);
    }

    [Fact]
    public void PreencherCheque_deve_usar_o_cheque_do_banco_quando_todas_as_chaves_correspondem()
    {
        // Every key field is equal between the two cheques.
        var ChequeBanco = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345", numeroCheque: "1234", controle: "110000", envioManual: false);
        var chequeContaPagar = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345", numeroCheque: "1234", controle: "110000", envioManual: false);

       
        
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { ChequeBanco });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { chequeContaPagar });

        var json = InvocarPreencherCheque(contaPagar, contaPagarBd);

        // When the cheque matches the stored one on all keys, the test expects no "PaymentChecks"
        // entry at all, so an unchanged cheque is not resent.
        Assert.Equal(0, json.Count);
    }

    [Fact]
    public void PreencherCheque_deve_usar_cheque_padrao_quando_codigoDoBanco_diverge()
    {
        var ChequeBanco = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345");
        // Only the bank code differs from the stored cheque.
        var chequeContaPagar = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "999", agencia: "076", contaCorrente: "12345");
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { ChequeBanco });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { chequeContaPagar });

        var json = InvocarPreencherChequeEObterPrimeiroCheque(contaPagar, contaPagarBd);

        // A differing cheque is written out as a full entry; "CheckSum" being present is the sign
        // that the entry was filled from the new cheque.
        Assert.True(json.ContainsKey("CheckSum"));
    }

    [Fact]
    public void PreencherCheque_deve_usar_cheque_padrao_quando_contaCorrente_diverge()
    {
        var ChequeBanco = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345");
        // Only the account differs here.
        var chequeContaPagar = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "99999");
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { ChequeBanco });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { chequeContaPagar });

        var json = InvocarPreencherChequeEObterPrimeiroCheque(contaPagar, contaPagarBd);

        Assert.True(json.ContainsKey("CheckSum"));
    }

    [Fact]
    public void PreencherCheque_deve_usar_cheque_padrao_quando_agencia_diverge()
    {
        var ChequeBanco = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345");
        // The two cheques differ here in `numeroCheque`. Branch, bank and account are equal.
        var chequeContaPagar = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345", numeroCheque: "9999");
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { ChequeBanco });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { chequeContaPagar });

        var json = InvocarPreencherChequeEObterPrimeiroCheque(contaPagar, contaPagarBd);

        Assert.True(json.ContainsKey("CheckSum"));
    }

    [Fact]
    public void PreencherCheque_deve_usar_cheque_padrao_quando_contaContabil_diverge()
    {
        var ChequeBanco = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345", numeroCheque: "1234", controle: "110000", envioManual: false);
        // Only `controle` differs. All other key fields match the stored cheque.
        var chequeContaPagar = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001", agencia: "076", contaCorrente: "12345", numeroCheque: "1234", controle: "990000", envioManual: false);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { ChequeBanco });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: new List<ContaPagarCheque> { chequeContaPagar });

        var json = InvocarPreencherChequeEObterPrimeiroCheque(contaPagar, contaPagarBd);

        Assert.True(json.ContainsKey("CheckSum"));
    }

    [Fact]
    public void Incluir_deve_preencher_dados_da_transferencia_quando_informada()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // Transfer with account, reference, amount, currency and an exchange rate of 1.
        var transferencia = DadosDeContaPagarParaTeste.ObterTransferencia(
            contaTransferencia: "110000", codigoTransferencia: "REF-001", valor: 1500.50M, moedaDoValor: "BRL", taxaDeCambio: 1.0M);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, transferencia: transferencia);
        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");
        // Only the field names are checked, not the amounts.
        Assert.Contains("TransferAccount", corpoJson);
        Assert.Contains("TransferSum", corpoJson);
    }

    [Fact]
    public void Incluir_deve_preencher_pagamento_por_conta_quando_tipo_de_objeto_e_conta()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // An account-type payment (`ContaPagarConta`) with a cash value and a cash account. The
        // test expects a "PaymentAccounts" block in the body.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            tipoDeObjeto: ContaPagarTipoEnum.ContaPagarConta, dataDocumento: dataDocumento, valorDinheiro: 500.00m, contaDeCaixa: "110000");

        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");
        Assert.Contains("PaymentAccounts", corpoJson);
    }

    /// <summary>
    /// Each document-type id is paired with the invoice-type string the body is expected to
    /// contain. The last row, an id with no such pairing, expects only that "PaymentInvoices" is
    /// present.
    /// </summary>
    [Theory]
    [InlineData(18, "it_PurchaseInvoice")]
    [InlineData(14, "it_CredItnote")]
    [InlineData(19, "it_PurchaseCreditNote")]
    [InlineData(204, "it_PurchaseDownPayment")]
    [InlineData(30, "it_JournalEntry")]
    [InlineData(999, "")]
    public void Incluir_deve_definir_o_tipo_de_nota_conforme_o_tipo_de_documento_da_parcela(int tipoDocumentoId, string tipoDeNotaEsperado)
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        // One installment with value and processed amount equal and no discount, so the test
        // depends only on `tipoDocumentoId`.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: tipoDocumentoId, linhaDoDocumento: 1,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, parcelas: new List<ContaPagarParcela> { parcela });
        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");

        Assert.Contains("PaymentInvoices", corpoJson);
        // An empty expected string would pass `Assert.Contains` anyway, so the type check is
        // skipped for that row.
        if (!string.IsNullOrEmpty(tipoDeNotaEsperado))
            Assert.Contains(tipoDeNotaEsperado, corpoJson);
    }

    [Fact]
    public void Incluir_deve_usar_a_linha_do_documento_quando_e_lancamento_contabil_manual()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) contaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        var parcela = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: 30, linhaDoDocumento: 7,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento, parcelas: new List<ContaPagarParcela> { parcela });
        _todosOsContaPagarDoSapSl.Incluir(contaPagar);

        var corpoJson = ObterCorpoDaUltimaRequisicao("POST", "VendorPayments");
        // The quoted key makes sure "DocLine" appears as a JSON property name.
        Assert.Contains("\"DocLine\"", corpoJson);
        // Checks only that the characters "7" appear somewhere in the body, not that they are the
        // `DocLine` value.
        Assert.Contains(7.ToString(), corpoJson);
    }

    /// <summary>
    /// Calls the private `PreencherNotas` on an empty `JsonObject` and returns the first
    /// "PaymentInvoices" element. It expects that array to exist with at least one entry.
    /// </summary>
    private JsonObject InvocarPreencherNotasEObterPrimeiraParcela(ContaPagar? contaPagar, ContaPagar? contaPagarBd)
    {
        var json = new JsonObject();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("PreencherNotas", flags);
        metodo!.Invoke(_todosOsContaPagarDoSapSl, new object?[] { json, contaPagar, contaPagarBd });

        var paymentInvoices = (JsonArray) json["PaymentInvoices"]!;
        return (JsonObject) paymentInvoices[0]!;
    }

    [Fact]
    public void PreencherNotas_deve_usar_a_parcela_do_banco_quando_documentoId_e_parcelaId_correspondem()
    {
        // Both installments share id, document type, line and amounts.
        var parcelaBd = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: 18, linhaDoDocumento: 1,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m);
        var parcelaContaPagar = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: 18, linhaDoDocumento: 1,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaBd });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaContaPagar });

        var json = InvocarPreencherNotasEObterPrimeiraParcela(contaPagar, contaPagarBd);

        // For an installment equal to the stored one, the invoice entry is still written but
        // without "SumApplied" and "InstallmentId".
        Assert.False(json.ContainsKey("SumApplied"));
        Assert.False(json.ContainsKey("InstallmentId"));
    }

    [Fact]
    public void PreencherNotas_deve_usar_parcela_padrao_quando_parcelaId_diverge_mesmo_com_documentoId_igual()
    {
        var parcelaBd = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: 18, linhaDoDocumento: 1,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m);
        var parcelaContaPagar = DadosDeContaPagarParaTeste.ObterParcela(id: 100, tipoDocumentoId: 18, linhaDoDocumento: 2, valorParcela: 500m, valorProcessado: 500m);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaBd });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaContaPagar });

        var json = InvocarPreencherNotasEObterPrimeiraParcela(contaPagar, contaPagarBd);

        // Any difference makes the repository write the full installment, including "SumApplied"
        // and "InstallmentId".
        Assert.True(json.ContainsKey("SumApplied"));
        Assert.True(json.ContainsKey("InstallmentId"));
    }

    [Fact]
    public void PreencherNotas_deve_usar_parcela_padrao_quando_documentoId_diverge_mesmo_com_parcelaId_igual()
    {
        var parcelaBd = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: 18, linhaDoDocumento: 1,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m);
        // Installment id 200 instead of 100. Type, line and amounts are equal to the stored one.
        var parcelaContaPagar = DadosDeContaPagarParaTeste.ObterParcela(id: 200, tipoDocumentoId: 18, linhaDoDocumento: 1, valorParcela: 500m, valorProcessado: 500m);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaBd });
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaContaPagar });

        var json = InvocarPreencherNotasEObterPrimeiraParcela(contaPagar, contaPagarBd);

        Assert.True(json.ContainsKey("SumApplied"));
        Assert.True(json.ContainsKey("InstallmentId"));
    }

    [Fact]
    public void PreencherNotas_deve_incluir_os_campos_de_usuario_da_parcela_no_json()
    {
        // User-defined fields go in as a dictionary keyed by field name.
        var camposDeUsuario = new Dictionary<string, object> { ["U_CampoPersonalizado"] = "ValorTeste" };
        var parcelaContaPagar = DadosDeContaPagarParaTeste.ObterParcela(
            id: 100, tipoDocumentoId: 18, linhaDoDocumento: 1,
            valorParcela: 500m, valorProcessado: 500m, valorDescontoAplicado: 0m, descontoParaAplicar: 0m, camposDeUsuario: camposDeUsuario);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: new List<ContaPagarParcela> { parcelaContaPagar });
        // The stored payment has no matching installment, so the full entry, user fields included,
        // is expected.
        var contaPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar();

        var json = InvocarPreencherNotasEObterPrimeiraParcela(contaPagar, contaPagarBd);

        Assert.True(json.ContainsKey("U_CampoPersonalizado"));
        // Each dictionary entry becomes a property of the invoice element with the same name and
        // value.
        Assert.Equal("ValorTeste", json["U_CampoPersonalizado"]);
    }

    [Fact]
    public void Incluir_deve_cancelar_o_pagamento_quando_falha_ao_atualizar_item_de_formulario_apos_incluir()
    {
        // The seed row supplies the DocEntry for the cancel URL, the DocNum for the POST reply,
        // the TransId for the journal lookup and the date for the re-read.
        var craContaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var docEntry = (int) craContaPagarParaTeste["DocEntry"];
        var codigoExterno = (int) craContaPagarParaTeste["DocNum"];
        var transacaoId = (int) craContaPagarParaTeste["TransId"];
        var dataDocumento = (DateTime) craContaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, craContaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });
        // The cancel endpoint is addressed by DocEntry and answers 204 with no body.
        _mockServer.ConfigurarResposta("POST", $"VendorPayments({docEntry})/Cancel", 204);

        // The mock throws only for this TransId, `true` and any company. Calls with other
        // arguments still return the Moq default.
        _todosOsLancamentoContabilDoSap
            .Setup(x => x.ObterPor(transacaoId, true, It.IsAny<EmpresaLocal>()))
            .Throws(new Exception("Falha ao obter lançamento contábil"));

        // Positional call to the test-data helper: a supplier-type payment carrying the seed
        // TaxDate. The test relies on this setup driving `Incluir` into the journal-entry lookup
        // after the re-read succeeds.
        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(0, 0, null, ContaPagarTipoEnum.ContaPagarFornecedor,
            "F0001", "Fornecedor Um", 1, null, dataDocumento, null, null, null, 0m, 0m, null, 0, 5);

        // The failure after creation must still reach the caller: the test expects an exception,
        // not a silent recovery.
        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Incluir(contaAPagar));
        Assert.NotNull(exception);

        var logRequisicaoCancelamento = _mockServer.Server.LogEntries
            .Where(l => l.RequestMessage.Path == $"/b1s/v1/VendorPayments({docEntry})/Cancel" && l.RequestMessage.Method == "POST");
        // Exactly one cancel request for the created DocEntry, so the posted payment is reversed
        // once when the follow-up step fails.
        Assert.Single(logRequisicaoCancelamento);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_service_layer_retorna_erro()
    {
        // A 400 reply with a Service Layer style error body. No seeding is needed because the POST
        // fails before any re-read.
        _mockServer.ConfigurarResposta("POST", "VendorPayments", 400, new
        {
            error = new { code = 10, message = new { value = "Parceiro inválido" } }
        });
        
        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Incluir(contaAPagar));
        // Only that an exception surfaces is checked; its type and message are not inspected here.
        Assert.NotNull(exception);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_documento_incluido_nao_e_encontrado_ao_reler()
    {
        // The reply carries a DocNum that the test expects not to exist in the emptied table.
        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = 999999 });

        _banco.LimparTabela(TabelaContaPagar);
        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

        // With the table empty the re-read finds no row, and `Incluir` is expected to throw rather
        // than leave the keys unset.
        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Incluir(contaAPagar));
        Assert.NotNull(exception);
    }

    [Fact]
    public void Incluir_deve_reler_o_documento_incluido_informando_a_empresaLocal()
    {
        var craContaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var docEntry = (int) craContaPagarParaTeste["DocEntry"];
        var codigoExterno = (int) craContaPagarParaTeste["DocNum"];
        var dataDocumento = (DateTime) craContaPagarParaTeste["TaxDate"];

        var empresaLocal = new EmpresaLocal { BancoDeDados = _bancoDeDados };

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, craContaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento);

        // Company-aware overload. The re-read must use this company to find the seed row and fill
        // in its DocEntry.
        _todosOsContaPagarDoSapSl.Incluir(contaAPagar, empresaLocal);

        Assert.Equal(docEntry, contaAPagar.NumeroInterno);
        Assert.Equal(docEntry, contaAPagar.NumeroDocumento);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_docNum_corresponde_mas_data_do_documento_diverge()
    {
        // A document date chosen to differ from the seed's TaxDate, while the POST reply below
        // returns the seed's DocNum.
        var dataDocumento = new DateTime(2026, 6, 6);
        var craContaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoExterno = (int) craContaPagarParaTeste["DocNum"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, craContaPagarParaTeste);

        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = codigoExterno });

        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento);

        // A DocNum match alone is not enough: the re-read also requires the date, so no row is
        // found and an exception is expected.
        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Incluir(contaAPagar));
        Assert.NotNull(exception);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_data_do_documento_corresponde_mas_docNum_diverge()
    {
        var contaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var dataDocumento = (DateTime) contaPagarParaTeste["TaxDate"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, contaPagarParaTeste);

        // The date matches the seed, but the returned DocNum is expected not to, so the lookup
        // again fails.
        _mockServer.ConfigurarResposta("POST", "VendorPayments", 201, new { DocNum = 500000 });

        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(dataDocumento: dataDocumento);

        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Incluir(contaAPagar));
        Assert.NotNull(exception);
    }
        
    [Fact]
    public void Atualizar_deve_lancar_excecao_quando_documento_nao_encontrado()
    {
        _banco.LimparTabela(TabelaContaPagar);

        // The tests pass the document key through `empresaId`, as the PATCH and cancel URLs built
        // from it below show. Here -1 on an empty table has no stored row.
        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(empresaId: -1);

        // Updating a payment with no stored counterpart is expected to throw.
        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Atualizar(contaAPagar));
        Assert.NotNull(exception);
    }

    [Fact]
    public void Atualizar_deve_enviar_a_requisicao_de_atualizacao_quando_ha_alteracao()
    {
        var craContaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var docEntry = (int) craContaPagarParaTeste["DocEntry"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, craContaPagarParaTeste);

        // PATCH on the document's entity path answered with 204.
        _mockServer.ConfigurarResposta("PATCH", $"VendorPayments({docEntry})", 204);

        // Same DocEntry as the seed but a different observation, so there is a change to send.
        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            empresaId: docEntry,
            observacao: "Observação alterada");

        _todosOsContaPagarDoSapSl.Atualizar(contaAPagar);

        var requisicoesPatch = _mockServer.Server.LogEntries
            .Where(l => l.RequestMessage.Path == $"/b1s/v1/VendorPayments({docEntry})" && l.RequestMessage.Method == "PATCH");
        // Exactly one PATCH to the document path.
        Assert.Single(requisicoesPatch);
    }

    [Fact]
    public void Atualizar_deve_lancar_excecao_quando_service_layer_retorna_erro()
    {
        var craContaPagarParaTeste = DadosDeSboContaPagarParaTeste.ObterContasPagarParaTeste().First();
        var codigoDoContaPagar = (int) craContaPagarParaTeste["DocEntry"];

        _banco.LimparTabela(TabelaContaPagar);
        _banco.Inserir(TabelaContaPagar, craContaPagarParaTeste);

        // The PATCH fails with 400, and the error is expected to reach the caller.
        _mockServer.ConfigurarResposta("PATCH", $"VendorPayments({codigoDoContaPagar})", 400, new
        {
            error = new { code = 10, message = new { value = "Documento já cancelado" } }
        });

        var contaAPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            empresaId: codigoDoContaPagar,
            observacao: "Observação alterada");

        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Atualizar(contaAPagar));
        Assert.NotNull(exception);
    }

    [Fact]
    public void Cancelar_nao_deve_lancar_excecao_quando_service_layer_retorna_sucesso()
    {
        var contaCodigoParaTeste = 10;
        // `Cancelar` is expected to POST to the cancel action of the entity with the same key
        // passed through `empresaId`.
        _mockServer.ConfigurarResposta("POST", $"VendorPayments({contaCodigoParaTeste})/Cancel", 204);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(empresaId: contaCodigoParaTeste);
        var exception = Record.Exception(() => _todosOsContaPagarDoSapSl.Cancelar(contaPagar));
        // A 204 reply must not be treated as an error.
        Assert.Null(exception);
    }

    [Fact]
    public void Cancelar_deve_enviar_a_requisicao_para_o_recurso_de_cancelamento()
    {
        var contaPagarParaTeste = 10;
        _mockServer.ConfigurarResposta("POST", $"VendorPayments({contaPagarParaTeste})/Cancel", 204);

        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(empresaId: contaPagarParaTeste);

        _todosOsContaPagarDoSapSl.Cancelar(contaPagar);

        var requisicoesCancelamento = _mockServer.Server.LogEntries
            .Where(l => l.RequestMessage.Path == $"/b1s/v1/VendorPayments({contaPagarParaTeste})/Cancel" && l.RequestMessage.Method == "POST");
        // Exactly one POST to the cancel path of document 10.
        Assert.Single(requisicoesCancelamento);
    }

    [Fact]
    public void ObterMensagemExcessao_deve_retornar_o_valor_da_mensagem_quando_excecao_e_slException_direta()
    {
        // Error details in the shape B1SLayer uses for Service Layer errors: code plus a message
        // value.
        var detalhesErro = new SLErrorDetails
        {
            Code = "10",
            Message = new SLErrorMessage { Value = "Parceiro inválido" }
        };
        // This `SLException` constructor is non-public, so reflection is the only way to build one
        // with details attached. If the library changes that signature, `GetConstructor` returns
        // null and this test breaks.
        var construtor = typeof(SLException).GetConstructor(
            BindingFlags.Instance | BindingFlags.NonPublic,
            null,
            new[] { typeof(string), typeof(SLErrorDetails), typeof(Exception) },
            null);
        var excecao = (SLException) construtor!.Invoke(new object?[] { "mensagem interna", detalhesErro, null });

        const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("ObterMensagemExcessao", flags);
        // `ObterMensagemExcessao` is static and private, so it is invoked with a null target. The
        // test expects the error detail's message value, not the outer exception message.
        var mensagem = (string?) metodo!.Invoke(null, new object[] { excecao });

        Assert.Equal("Parceiro inválido", mensagem);
    }

    [Fact]
    public void ObterMensagemExcessao_deve_retornar_a_mensagem_da_primeira_excecao_interna_quando_excecao_e_AggregateException()
    {
        var excecaoInterna = new Exception("Falha ao processar requisição");
        // An `AggregateException` wrapping one inner exception, as thrown by a blocked
        // asynchronous call.
        var agregada = new AggregateException(excecaoInterna);

        const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("ObterMensagemExcessao", flags);
        var mensagem = (string?) metodo!.Invoke(null, new object[] { agregada });

        // Expects the first inner exception's message, not the aggregate's own message text.
        Assert.Equal("Falha ao processar requisição", mensagem);
    }

    [Fact]
    public void ObterMensagemExcessao_deve_retornar_nulo_quando_AggregateException_nao_possui_excecoes_internas()
    {
        // An aggregate with no inner exceptions.
        var agregada = new AggregateException();

        const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("ObterMensagemExcessao", flags);
        var mensagem = (string?) metodo!.Invoke(null, new object[] { agregada });

        // With nothing inside, the helper is expected to return null instead of throwing.
        Assert.Null(mensagem);
    }

    [Fact]
    public void ObterTipoDocumento_deve_retornar_rCustomer_quando_tipo_de_objeto_e_cliente()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var metodoObterTipoDocumento = typeof(TodosOsContaPagarDoSapSl).GetMethod("ObterTipoDocumento", flags);

        // Maps the client payment type to the Service Layer string "rCustomer".
        var resultado = (string) metodoObterTipoDocumento!.Invoke(_todosOsContaPagarDoSapSl, new object[] { ContaPagarTipoEnum.ContaPagarCliente })!;

        Assert.Equal("rCustomer", resultado);
    }

    [Fact]
    public void ObterTipoDocumento_deve_lancar_excecao_quando_tipo_de_objeto_e_invalido()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var metodoObterTipoDocumento = typeof(TodosOsContaPagarDoSapSl).GetMethod("ObterTipoDocumento", flags);

        // 99 is not a declared member of `ContaPagarTipoEnum`. Reflection wraps whatever the
        // method throws in `TargetInvocationException`, which is why the inner exception is
        // checked.
        var exception = Record.Exception(() => metodoObterTipoDocumento!.Invoke(_todosOsContaPagarDoSapSl, new object[] { (ContaPagarTipoEnum) 99 }));

        // The unwrapped exception must be exactly `ArgumentOutOfRangeException`, not a subclass.
        Assert.IsType<ArgumentOutOfRangeException>(exception!.InnerException);
    }

    /// <summary>
    /// Calls the private `AtualizarItemFormularioLcmCasoNecessario` with a stored payment and
    /// company. Both are nullable so edge cases can be tested.
    /// </summary>
    private void InvocarAtualizarItemFormularioLcmCasoNecessario(ContaPagar? contaAPagarBd, EmpresaLocal? empresaLocal)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var metodo = typeof(TodosOsContaPagarDoSapSl).GetMethod("AtualizarItemFormularioLcmCasoNecessario", flags);
        metodo!.Invoke(_todosOsContaPagarDoSapSl, new object?[] { contaAPagarBd, empresaLocal });
    }

    [Fact]
    public void AtualizarItemFormularioLcmCasoNecessario_nao_deve_buscar_lancamento_contabil_quando_contaAPagarBd_e_nula()
    {
        // With no stored payment there is nothing to update, and the journal repository must not
        // be queried.
        InvocarAtualizarItemFormularioLcmCasoNecessario(null, null);

        _todosOsLancamentoContabilDoSap.Verify(x => x.ObterPor(It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<EmpresaLocal>()), Times.Never);
    }

    [Fact]
    public void AtualizarItemFormularioLcmCasoNecessario_nao_deve_buscar_lancamento_contabil_quando_item_de_formulario_e_menor_ou_igual_a_zero()
    {
        // A stored payment built with no detail object. The test expects that to be enough to skip
        // the journal lookup.
        var contaAPagarBd = DadosDeContaPagarParaTeste.ObterContaPagar(detalheContaPagar: null);

        InvocarAtualizarItemFormularioLcmCasoNecessario(contaAPagarBd, null);

        // `Times.Never` over any arguments: no journal-entry query may happen at all.
        _todosOsLancamentoContabilDoSap.Verify(x => x.ObterPor(It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<EmpresaLocal>()), Times.Never);
    }
}
