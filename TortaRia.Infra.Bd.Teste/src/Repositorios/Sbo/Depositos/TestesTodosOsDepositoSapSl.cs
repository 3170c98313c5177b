/*
 * Tests the deposit repository in two ways: reads are checked against rows seeded into the ODPS
 * table of the test database, and writes are checked by capturing the HTTP requests sent to a
 * simulated Service Layer. For reads, SemearDepositos clears and refills the table from the
 * test-data dictionaries, ObterDepositoEsperado turns those same dictionaries into expected
 * objects, and ValidarDeposito compares them property by property. For writes, every test that
 * includes or cancels first opens an HttpTest through ConfigurarServiceLayerSimulada, then calls
 * the repository, then inspects the captured calls. ObterDepositoEnviado parses the body that was
 * sent. The two truncation tests also set the version mock before calling Incluir.
 */
using System.Text.Json;
using B1SLayer;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Sbo.DepositosCheque;
using Flurl.Http.Testing;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Depositos;

/// <summary>
/// Shares a fixture with the other migration and repository tests, so these tests run serially
/// against the same database and mocks.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsDepositoSapSl
{
    /// <summary>
    /// Table name passed to both LimparTabela and Inserir, so the clearing and the seeding always
    /// act on the same table.
    /// </summary>
    private const string TabelaDeposito = "ODPS";
    /// <summary>
    /// Root given to the SLConnection. The cancel test rebuilds the expected URL from this same
    /// value, so both must stay in step.
    /// </summary>
    private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
    private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
    private const string UsuarioDaServiceLayer = "manager";
    private const string SenhaDaServiceLayer = "sap@123";
    /// <summary>
    /// Session values returned in the first queued response, which is shaped like a Service Layer
    /// login reply.
    /// </summary>
    private const string SessaoDaServiceLayer = "SessaoDeTeste";
    private const int TempoDaSessaoEmMinutos = 30;
    /// <summary>
    /// Sent back as AbsEntry in the second queued response and expected as the return value of
    /// Incluir. The two uses tie the creation test to that queued body.
    /// </summary>
    private const int AbsEntryDoDepositoCriado = 4242;
    /// <summary>
    /// JSON property names checked in the request body. JsonElement.GetProperty matches names
    /// case-sensitively, so any difference in spelling or case throws KeyNotFoundException instead
    /// of failing an assertion.
    /// </summary>
    private const string RecursoDeDepositos = "Deposits";
    private const string CampoTipoDoDeposito = "DepositType";
    private const string CampoTipoDaContaDoDeposito = "DepositAccountType";
    private const string CampoContaDoDeposito = "DepositAccount";
    private const string CampoHistorico = "JournalRemarks";
    private const string CampoFilial = "BPLID";
    private const string CampoDataDoDeposito = "DepositDate";
    private const string CampoContaDoComprovante = "VoucherAccount";
    private const string CampoContaDeComissao = "CommissionAccount";
    private const string CampoDataDaComissao = "CommissionDate";
    private const string CampoLinhasDeCredito = "CreditLines";
    private const string CampoIdDoComprovante = "AbsId";
    private const string CampoComissao = "Commission";
    private const string TipoDeDepositoDeCredito = "dtCredit";
    private const string TipoDeContaBancaria = "datBankAccount";
    /// <summary>
    /// Expected history lengths for the two branches of EhSap10OuSuperior. Each test cuts the long
    /// observation with a range of this size.
    /// </summary>
    private const int LimiteDoHistoricoNoSap10 = 254;
    private const int LimiteDoHistoricoNoSap9 = 50;
    private const bool EhSap10OuSuperior = true;
    private const bool EhAnteriorAoSap10 = false;
    private const string DataDoDepositoNoFormatoDaServiceLayer = "2026-09-08";
    private const string DataDaComissaoNoFormatoDaServiceLayer = "2026-09-09";
    /// <summary>
    /// Expected total of the card commissions carried to the JSON as is; with three decimals, any
    /// rounding to two places before sending would make the comparison fail.
    /// </summary>
    private static readonly decimal ComissaoTotalSemArredondamento = 12.626m;

    /// <summary>
    /// These two services are passed to Mock.Get, which throws unless they are Moq mock objects.
    /// The fixture must therefore register them as mocks.
    /// </summary>
    private readonly TodosOsDepositoSapSl _todosOsDepositosSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodosSboVersion _todosSboVersion;

    public TestesTodosOsDepositoSapSl(TesteFixture fixture)
    {
        // xUnit builds a new instance of the class for every test, so all migrations run again
        // before each test runs.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsDepositosSap = fixture.Provider.GetRequiredService<TodosOsDepositoSapSl>() 
                          ?? throw new Exception("Serviço TodosOsDepositoSapSl não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
                                ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");
        _serviceLayerApi = fixture.Provider.GetRequiredService<IServiceLayerApi>();
        _todosSboVersion = fixture.Provider.GetRequiredService<ITodosSboVersion>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_deposito_via_codigo()
    {
        SemearDepositos();
        
        var depositoParaTeste = DadosDeDepositoParaTeste.ObterDepositoParaTeste().First();
        
        // The direct cast unboxes the value, so the seed data must hold a boxed int here; any
        // other numeric type throws InvalidCastException.
        var codigoDoDeposito = (int)depositoParaTeste["DeposId"];
        
        var depositoEsperado = ObterDepositoEsperado(depositoParaTeste);
        
        // This overload takes a single code and is expected to return the seeded row whose DeposId
        // matches it.
        var resultado = _todosOsDepositosSap.ObterPor(codigoDoDeposito);
        
        Assert.NotNull(resultado);

        this.ValidarDeposito(depositoEsperado, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_via_lista_codigo()
    {
        SemearDepositos();
        
        var depositosParaTeste = DadosDeDepositoParaTeste.ObterDepositoParaTeste();
        
        // The codes follow the order of the seed list. The indexed checks below rely on the list
        // overload returning rows in that same order.
        var codigosDosDepositos = depositosParaTeste.Select(d=>(int)d["DeposId"]).ToList();
        
        var depositoEsperadoUm = ObterDepositoEsperado(depositosParaTeste[0]);
        
        var depositoEsperadoDois = ObterDepositoEsperado(depositosParaTeste[1]);
        
        var resultado = _todosOsDepositosSap.ObterPor(codigosDosDepositos);
        
        Assert.NotNull(resultado);
        
        // Indexing assumes at least two results. If fewer come back, the test fails with
        // ArgumentOutOfRangeException rather than an assertion message.
        this.ValidarDeposito(depositoEsperadoUm, resultado[0]);
        
        this.ValidarDeposito(depositoEsperadoDois, resultado[1]);
    }

    [Fact]
    public void Deve_montar_o_deposito_com_os_dados_basicos_no_sap()
    {
        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: null);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        var depositoEnviado = ObterDepositoEnviado(http);
        // Type fields and accounts are compared as exact strings, so the repository must send
        // these enumeration names as text, not as numbers.
        Assert.Equal(TipoDeDepositoDeCredito, depositoEnviado.GetProperty(CampoTipoDoDeposito).GetString());
        Assert.Equal(TipoDeContaBancaria, depositoEnviado.GetProperty(CampoTipoDaContaDoDeposito).GetString());
        Assert.Equal("1.01.01.01",
            depositoEnviado.GetProperty(CampoContaDoDeposito).GetString());
        Assert.Equal("1.01.01.01",
            depositoEnviado.GetProperty(CampoContaDoComprovante).GetString());
        Assert.Equal("1.02.05.02.01",
            depositoEnviado.GetProperty(CampoContaDeComissao).GetString());
        // Dates are compared as text, so the serializer must write only the year-month-day form; a
        // time part would break the equality.
        Assert.Equal(DataDoDepositoNoFormatoDaServiceLayer,
            depositoEnviado.GetProperty(CampoDataDoDeposito).GetString());
        Assert.Equal(DataDaComissaoNoFormatoDaServiceLayer,
            depositoEnviado.GetProperty(CampoDataDaComissao).GetString());
    }

    [Fact]
    public void Deve_cortar_o_historico_do_deposito_no_limite_do_sap_10()
    {
        // The version mock is shared, so the setup stays in force for later tests that do not
        // redefine it.
        Mock.Get(_todosSboVersion)
             .Setup(x => x.EhSap10OuSuperior())
             .Returns(EhSap10OuSuperior);

        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        // ObservacaoLongaDoDeposito has 300 characters, so the range keeps the first 254.
        var historicoEsperado = DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito[..LimiteDoHistoricoNoSap10];
        var depositoEnviado = ObterDepositoEnviado(http);
        Assert.Equal(historicoEsperado, depositoEnviado.GetProperty(CampoHistorico).GetString());
    }

    [Fact]
    public void Deve_cortar_o_historico_do_deposito_no_limite_do_sap_9()
    {
        Mock.Get(_todosSboVersion)
             .Setup(x => x.EhSap10OuSuperior())
             .Returns(EhAnteriorAoSap10);

        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        // Of the 300 characters, only the first 50 are expected, the limit of versions before 10.
        var historicoEsperado = DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito[..LimiteDoHistoricoNoSap9];
        var depositoEnviado = ObterDepositoEnviado(http);
        Assert.Equal(historicoEsperado, depositoEnviado.GetProperty(CampoHistorico).GetString());
    }

    [Fact]
    public void Deve_manter_o_historico_quando_couber_no_limite_do_sap()
    {
        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: "Deposito de cartao do dia");

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        var depositoEnviado = ObterDepositoEnviado(http);
        Assert.Equal("Deposito de cartao do dia",
            depositoEnviado.GetProperty(CampoHistorico).GetString());
    }

    [Fact]
    public void Deve_informar_a_filial_quando_o_deposito_tiver_filial()
    {
        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: null);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        var depositoEnviado = ObterDepositoEnviado(http);
        // GetInt32 requires BPLID to be a JSON number. A quoted value would throw
        // InvalidOperationException.
        Assert.Equal(DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
            depositoEnviado.GetProperty(CampoFilial).GetInt32());
    }

    [Fact]
    public void Nao_deve_informar_a_filial_quando_o_deposito_nao_tiver_filial()
    {
        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialNaoInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: null);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        var depositoEnviado = ObterDepositoEnviado(http);
        // A zero branch must leave the BPLID field out of the JSON altogether, not send it with
        // the value zero.
        Assert.False(depositoEnviado.TryGetProperty(CampoFilial, out _));
    }

    [Fact]
    public void Deve_enviar_uma_linha_de_credito_para_cada_comprovante_informado()
    {
        using var http = ConfigurarServiceLayerSimulada();
        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: null);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        // Assert.Equal on two sequences compares them element by element. A missing, extra or
        // reordered credit line makes it fail.
        var comprovantesInformados = depositoASerCriado.DepositoCartoes.Select(c => c.ComprovanteId);
        var depositoEnviado = ObterDepositoEnviado(http);
        var linhasDeCred = depositoEnviado.GetProperty(CampoLinhasDeCredito);
        var comprovantesEnviados = linhasDeCred
                                  .EnumerateArray()
                                  .Select(linha => linha.GetProperty(CampoIdDoComprovante).GetInt32());
        // Compares in order: each credit line must carry the AbsId of the matching receipt, in the
        // same sequence as DepositoCartoes.
        Assert.Equal(comprovantesInformados, comprovantesEnviados);
    }

    [Fact]
    public void Nao_deve_enviar_linha_de_credito_quando_nao_houver_comprovante()
    {
        using var http = ConfigurarServiceLayerSimulada();

        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoSemComprovantes(
             DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        var depositoEnviado = ObterDepositoEnviado(http);
        // GetProperty throws if CreditLines is missing, so this also checks that the property is
        // present.
        Assert.Empty(depositoEnviado.GetProperty(CampoLinhasDeCredito).EnumerateArray());
        // Without receipts, the commission sent is zero and the credit lines array still exists,
        // empty.
        Assert.Equal(0, depositoEnviado.GetProperty(CampoComissao).GetDouble());
    }

    [Fact]
    public void Deve_calcular_a_comissao_total_sem_arredondamento()
    {
        using var http = ConfigurarServiceLayerSimulada();

        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: null);

        _todosOsDepositosSap.Incluir(depositoASerCriado);

        var depositoEnviado = ObterDepositoEnviado(http);
        // GetDouble reads the JSON number as a double, so the decimal is converted to double for
        // the comparison. A body written as 12.626 parses to the same double, whereas 12.63 would
        // not.
        Assert.Equal((double)ComissaoTotalSemArredondamento,
            depositoEnviado.GetProperty(CampoComissao).GetDouble());
    }

    [Fact]
    public void Deve_retornar_o_id_do_deposito_criado_na_service_layer()
    {
        using var http = ConfigurarServiceLayerSimulada();

        var depositoASerCriado = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(
             filialId: DadosDeDepositoChequeParaTeste.FilialInformadaNoDeposito,
             habilitarCentrosDeCustos: false,
             historico: null);

        var idCriado = _todosOsDepositosSap.Incluir(depositoASerCriado);

        // The value 4242 comes from the AbsEntry in the second queued response. This shows that
        // Incluir returns the id parsed from the creation reply.
        Assert.Equal(AbsEntryDoDepositoCriado, idCriado);
    }

    [Fact]
    public void Deve_cancelar_na_service_layer_o_deposito_informado()
    {
        using var http = ConfigurarServiceLayerSimulada();

        var depositoASerCancelado = DadosDeDepositoParaTeste.ObterDepositoParaCancelar();

        _todosOsDepositosSap.Cancelar(depositoASerCancelado);

        // The deposit's AbsEntry goes inside the key parentheses; the 88 must match the id of the
        // deposit built by ObterDepositoParaCancelar.
        http.ShouldHaveCalled($"{RaizDaServiceLayer}/{RecursoDeDepositos}({88})/CancelDeposit")
             .WithVerb(HttpMethod.Post);
    }

    /// <summary>
    /// Flurl's HttpTest answers calls in order: the first response serves the Service Layer login,
    /// the second the deposit POST. Changing the number or order of calls before the POST would
    /// hand the wrong body to the repository.
    /// </summary>
    private HttpTest ConfigurarServiceLayerSimulada()
    {
        // HttpTest intercepts Flurl calls while it is alive. The callers hold it in a using block
        // so that interception ends when each test finishes.
        var http = new HttpTest();
        
        // The anonymous object is serialized with these exact property names, which is the form
        // the login reply is read in.
        http.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
        
        http.RespondWithJson(new { AbsEntry = AbsEntryDoDepositoCriado });
        
        // The Service Layer factory is a mock shared through the fixture; each test reconfigures
        // it so that the SLConnection points at the simulated root captured by HttpTest.
        Mock.Get(_serviceLayerApi)
             .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
             .Returns(new SLConnection(RaizDaServiceLayer,
                                       BancoDaEmpresaNaServiceLayer,
                                       UsuarioDaServiceLayer,
                                       SenhaDaServiceLayer));

        return http;
    }

    /// <summary>
    /// Takes the last call whose path ends in the deposits resource, skipping the login call; if no
    /// such call was made, Last throws and the test fails.
    /// </summary>
    private static JsonElement ObterDepositoEnviado(HttpTest requisicoesSimuladas)
    {
        // CallLog keeps calls in the order they were made, so Last picks the most recent deposit
        // request. Login paths and the CancelDeposit path do not end in Deposits and are skipped.
        var ultimaRequisicao = requisicoesSimuladas.CallLog
                                                  .Last(chamada => chamada.Request.Url.Path.EndsWith(RecursoDeDepositos));
        // Parses the raw body sent by the repository, so the assertions check the JSON field names
        // and formats the Service Layer receives, not the domain object.
        return JsonDocument.Parse(ultimaRequisicao.RequestBody).RootElement;
    }

    /// <summary>
    /// Clears the table before inserting so that repeated runs and other tests on the shared
    /// database leave no extra deposits behind.
    /// </summary>
    private void SemearDepositos()
    {
        // Clearing must come before Inserir; otherwise seeding again would add duplicate DeposId
        // rows to the shared database.
        _banco.LimparTabela(TabelaDeposito);
        
        _banco.Inserir(TabelaDeposito, DadosDeDepositoParaTeste.ObterDepositoParaTeste());
    }

    /// <summary>
    /// Builds the expected object from the same dictionary used for seeding, so that the column
    /// names here follow the table's own names, including BanckAcct and Comission.
    /// </summary>
    private static DepositoSap ObterDepositoEsperado(Dictionary<string, object> depositoParaTeste)
    {
        // Direct casts unbox the values, so each seeded value must have exactly the cast type. The
        // ToString calls throw NullReferenceException if a column value is null, so every text
        // column and cost center must be seeded with a value. Convert.ToDecimal accepts any
        // convertible numeric type for the commission.
        return new DepositoSap
        {
            DepositoId = (int)depositoParaTeste["DeposId"],
            Tipo = depositoParaTeste["DeposType"].ToString(),
            Numero = (int)depositoParaTeste["DeposNum"],
            Data = (DateTime)depositoParaTeste["DeposDate"],
            ContaContabilBanco = depositoParaTeste["BanckAcct"].ToString(),
            Historico = depositoParaTeste["Memo"].ToString(),
            TransacaoId = (int)depositoParaTeste["TransAbs"],
            ContaContabilComissao = depositoParaTeste["ComissAct"].ToString(),
            ValorComissao = Convert.ToDecimal(depositoParaTeste["Comission"]),
            DataComissao = (DateTime)depositoParaTeste["ComissDate"],
            FilialId = (int)depositoParaTeste["BPLId"],
            CentroDeCustos1 = depositoParaTeste["OcrCode"].ToString(),
            CentroDeCustos2 = depositoParaTeste["OcrCode2"].ToString(),
            CentroDeCustos3 = depositoParaTeste["OcrCode3"].ToString(),
            CentroDeCustos4 = depositoParaTeste["OcrCode4"].ToString(),
            CentroDeCustos5 = depositoParaTeste["OcrCode5"].ToString()
        };
    }

    /// <summary>
    /// Compares the 16 properties one by one, so a failure names the field that differs. A property
    /// added to DepositoSap later is not checked until an assertion for it is added here.
    /// </summary>
    private void ValidarDeposito(DepositoSap depositoEsperado, DepositoSap resultado)
    {
        Assert.Equal(depositoEsperado.DepositoId, resultado.DepositoId);
        Assert.Equal(depositoEsperado.Tipo, resultado.Tipo);
        Assert.Equal(depositoEsperado.Numero, resultado.Numero);
        Assert.Equal(depositoEsperado.Data, resultado.Data);
        Assert.Equal(depositoEsperado.ContaContabilBanco, resultado.ContaContabilBanco);
        Assert.Equal(depositoEsperado.Historico, resultado.Historico);
        Assert.Equal(depositoEsperado.TransacaoId, resultado.TransacaoId);
        Assert.Equal(depositoEsperado.ContaContabilComissao, resultado.ContaContabilComissao);
        Assert.Equal(depositoEsperado.ValorComissao, resultado.ValorComissao);
        Assert.Equal(depositoEsperado.DataComissao, resultado.DataComissao);
        Assert.Equal(depositoEsperado.FilialId, resultado.FilialId);
        Assert.Equal(depositoEsperado.CentroDeCustos1, resultado.CentroDeCustos1);
        Assert.Equal(depositoEsperado.CentroDeCustos2, resultado.CentroDeCustos2);
        Assert.Equal(depositoEsperado.CentroDeCustos3, resultado.CentroDeCustos3);
        Assert.Equal(depositoEsperado.CentroDeCustos4, resultado.CentroDeCustos4);
        Assert.Equal(depositoEsperado.CentroDeCustos5, resultado.CentroDeCustos5);
    }
}
