using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using B1SLayer;
using Flurl.Http.Testing;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PreLancamentosContabil;

/// <summary>
/// xUnit runs classes in the same collection one after another, which matters here because every
/// test clears and reseeds shared tables.
/// </summary>
[Xunit.Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsPreLancamentoContabilSapSl
{
    #region Constantes

    /// <summary>
    /// Table names handed to the test database helper; the lines table is always cleared before the
    /// header table.
    /// </summary>
    private const string TabelaPreLancamento = "OBTF";
    private const string TabelaLinhaDoPreLancamento = "BTF1";
    /// <summary>
    /// These connection values only ever reach the HttpTest interceptor, which answers every Flurl
    /// call while it is alive, so nothing leaves the process.
    /// </summary>
    private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
    private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
    private const string UsuarioDaServiceLayer = "manager";
    private const string SenhaDaServiceLayer = "SenhaDeTeste";
    private const string SessaoDaServiceLayer = "SessaoDeTeste";
    private const int TempoDaSessaoEmMinutos = 30;
    /// <summary>
    /// Path segment of the POST that Incluir sends; tests find the call-log entry by URL path
    /// ending with it.
    /// </summary>
    private const string RecursoDeInclusaoDoPreLancamento = "JournalVouchersService_Add";
    /// <summary>
    /// The posted body nests as root, then JournalVoucher, then JournalEntry, and
    /// ObterLancamentoEnviado walks exactly this path.
    /// </summary>
    private const string EnvelopeDoPreLancamento = "JournalVoucher";
    private const string EnvelopeDoLancamento = "JournalEntry";
    private const string CampoLinhasDoLancamento = "JournalEntryLines";
    private const string CampoReferencia = "Reference";
    private const string CampoDataDeVencimento = "DueDate";
    private const string CampoDataDeLancamento = "TaxDate";
    private const string CampoDataDeReferencia = "ReferenceDate";
    private const string CampoDataDoImposto = "VatDate";
    private const string CampoHistorico = "Memo";
    private const string CampoReferencia3 = "Reference3";
    private const string CampoProjeto = "ProjectCode";
    private const string CampoContaContabilDaLinha = "AccountCode";
    private const string CampoReferencia1DaLinha = "Reference1";
    private const string CampoHistoricoDaLinha = "LineMemo";
    private const string CampoDebito = "Debit";
    private const string CampoCredito = "Credit";
    private const string CampoDataDeReferencia1DaLinha = "ReferenceDate1";
    private const string CampoDataDeReferencia2DaLinha = "ReferenceDate2";
    private const string CampoFilial = "BPLID";
    private const string CampoCentroDeCusto = "CostingCode";
    private const string CampoCentroDeCusto2 = "CostingCode2";
    private const string CampoCentroDeCusto3 = "CostingCode3";
    private const string CampoCentroDeCusto4 = "CostingCode4";
    private const string CampoCentroDeCusto5 = "CostingCode5";
    /// <summary>
    /// Value Incluir is expected to return when it cannot find a lot for the included entry.
    /// </summary>
    private const int LoteNaoEncontrado = 0;
    /// <summary>
    /// These counts are tied to the rows SemearPreLancamentos seeds, so changing the seed data
    /// means revisiting them.
    /// </summary>
    private const int QuantidadeDeLotesComAsMesmasReferencias = 5;
    private const int QuantidadeDeLotesAbertosDaContaContabil = 2;
    private const int QuantidadeDeLinhasEnviadas = 2;
    /// <summary>
    /// An empty project passed to the line builder; the matching test expects ProjectCode to be
    /// absent from the posted line.
    /// </summary>
    private const string ProjetoNaoInformadoNaLinha = "";

    #endregion

    #region Construtor

    /// <summary>
    /// Typed as the interface but resolved from the container as the concrete Service Layer class.
    /// </summary>
    private readonly ITodosOsPreLancamentoContabilSap _todosOsPreLancamentoContabilSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IServiceLayerApi _serviceLayerApi;

    public TesteTodosOsPreLancamentoContabilSapSl(TesteFixture fixture)
    {
        // xUnit builds a new instance for every test, so migrations run before each test.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsPreLancamentoContabilSap = fixture.Provider.GetRequiredService<TodosOsPreLancamentoContabilSapSl>()
                                           ?? throw new Exception("Serviço ITodosOsPreLancamentoContabilSap não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // SimularServiceLayer calls Mock.Get on this instance, which works only if the container
        // registered a Moq mock for IServiceLayerApi.
        _serviceLayerApi = fixture.Provider.GetRequiredService<IServiceLayerApi>();
    }

    #endregion

    #region Obter

    [Xunit.Fact]
    public void Deve_obter_o_pre_lancamento_pelo_numero_do_lote()
    {
        SemearPreLancamentos();
        var preLancamentoEsperado = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoEsperadoDoBanco();
        // Lot 101 is the seeded lot that ObterPreLancamentoEsperadoDoBanco describes, and
        // ValidarPreLancamentoContabil compares it field by field.
        var preLancamento = _todosOsPreLancamentoContabilSap.ObterPor(101);

        ValidarPreLancamentoContabil(preLancamentoEsperado, preLancamento);
    }

    [Xunit.Fact]
    public void Nao_deve_obter_o_pre_lancamento_quando_o_lote_nao_existir()
    {
        SemearPreLancamentos();
        // No seeded lot has number 999, so the lookup must yield null rather than throw.
        var preLancamento = _todosOsPreLancamentoContabilSap.ObterPor(999);

        Xunit.Assert.Null(preLancamento);
    }

    [Xunit.Fact]
    public void Deve_obter_todos_os_pre_lancamentos_das_referencias_independente_do_status()
    {
        SemearPreLancamentos();
        // The two-reference overload takes reference 1 and reference 3 with no status filter, and
        // lot 106 must be left out of the five results.
        var preLancamentosEncontrados = _todosOsPreLancamentoContabilSap
            .ObterPor("REF1-TORTARIA", "REF3-TORTARIA");

        Xunit.Assert.Equal(QuantidadeDeLotesComAsMesmasReferencias, preLancamentosEncontrados.Count);
        Xunit.Assert.DoesNotContain(preLancamentosEncontrados, p => p.NumeroLote == 106);
    }

    [Xunit.Fact]
    public void Nao_deve_obter_pre_lancamentos_quando_as_referencias_nao_existirem()
    {
        SemearPreLancamentos();
        var preLancamentosEncontrados = _todosOsPreLancamentoContabilSap
            .ObterPor("REF-INEXISTENTE", "REF3-TORTARIA");

        Xunit.Assert.Empty(preLancamentosEncontrados);
    }

    [Xunit.Fact]
    public void Deve_obter_apenas_os_pre_lancamentos_abertos_da_conta_contabil()
    {
        SemearPreLancamentos();
        // The four-argument overload adds an account and a status; with status "O" only lots 101
        // and 102 qualify, while 103 and 104 share the references but must be excluded.
        var preLancamentosEncontrados = _todosOsPreLancamentoContabilSap
            .ObterPor("11201", "REF1-TORTARIA", "REF3-TORTARIA", "O");

        Xunit.Assert.Equal(QuantidadeDeLotesAbertosDaContaContabil, preLancamentosEncontrados.Count);
        Xunit.Assert.Contains(preLancamentosEncontrados, p => p.NumeroLote == 101);
        Xunit.Assert.Contains(preLancamentosEncontrados, p => p.NumeroLote == 102);
        Xunit.Assert.DoesNotContain(preLancamentosEncontrados, p => p.NumeroLote == 103);
        Xunit.Assert.DoesNotContain(preLancamentosEncontrados, p => p.NumeroLote == 104);
    }

    [Xunit.Fact]
    public void Nao_deve_obter_pre_lancamentos_de_uma_conta_contabil_sem_linhas()
    {
        SemearPreLancamentos();
        var preLancamentosEncontrados = _todosOsPreLancamentoContabilSap
            .ObterPor("00000", "REF1-TORTARIA", "REF3-TORTARIA", "O");

        Xunit.Assert.Empty(preLancamentosEncontrados);
    }

    #endregion

    #region Incluir

    [Xunit.Fact]
    public void Deve_retornar_o_maior_lote_aberto_apos_incluir_o_pre_lancamento()
    {
        SemearPreLancamentos();
        // Disposing the HttpTest at the end of the test stops interception, so faked replies never
        // leak into later tests.
        using var requisicoesSimuladas = SimularServiceLayer();

        // The builder arguments are reference 3, branch and line project.
        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao("REF3-TORTARIA", 3, "PROJ02");
        var numeroLoteEncontrado = _todosOsPreLancamentoContabilSap.Incluir(preLancamento);

        // The faked POST answers with an empty object and adds no row, so 102 comes from the
        // seeded data: the largest open lot matching the included references.
        Xunit.Assert.Equal(102, numeroLoteEncontrado);
        requisicoesSimuladas.ShouldHaveCalled($"{RaizDaServiceLayer}/{RecursoDeInclusaoDoPreLancamento}")
                            .WithVerb(HttpMethod.Post);
    }

    [Xunit.Fact]
    public void Nao_deve_encontrar_o_lote_quando_a_linha_nao_tiver_referencia3()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        // A null reference 3 leaves nothing to match lots against, so Incluir returns 0.
        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao(null, 3, "PROJ02");
        var numeroLoteEncontrado = _todosOsPreLancamentoContabilSap.Incluir(preLancamento);

        Xunit.Assert.Equal(LoteNaoEncontrado, numeroLoteEncontrado);
    }

    [Xunit.Fact]
    public void Deve_enviar_o_pre_lancamento_sem_linhas_a_service_layer_e_retornar_lote_nao_encontrado()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        // Even with no lines the entry is still posted, and the lot lookup afterwards returns 0.
        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoSemLinhas();
        var numeroLoteEncontrado = _todosOsPreLancamentoContabilSap.Incluir(preLancamento);

        Xunit.Assert.Equal(LoteNaoEncontrado, numeroLoteEncontrado);
        requisicoesSimuladas.ShouldHaveCalled($"{RaizDaServiceLayer}/{RecursoDeInclusaoDoPreLancamento}")
                            .WithVerb(HttpMethod.Post);
    }

    [Xunit.Fact]
    public void Deve_enviar_o_cabecalho_do_pre_lancamento_a_service_layer()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoParaInclusao("REF3-TORTARIA", 3, "PROJ02");
        _todosOsPreLancamentoContabilSap.Incluir(preLancamento);
        var lancamentoEnviado = ObterLancamentoEnviado(requisicoesSimuladas);

        // The header carries reference 1 and its own project PROJ01, not the PROJ02 passed for the
        // line, so header and line projects come from different sources.
        Xunit.Assert.Equal("REF1-TORTARIA", lancamentoEnviado.GetProperty(CampoReferencia).GetString());
        Xunit.Assert.Equal("2026-09-20", lancamentoEnviado.GetProperty(CampoDataDeVencimento).GetString());
        Xunit.Assert.Equal("2026-09-10", lancamentoEnviado.GetProperty(CampoDataDeLancamento).GetString());
        Xunit.Assert.Equal("2026-09-15", lancamentoEnviado.GetProperty(CampoDataDeReferencia).GetString());
        Xunit.Assert.Equal("2026-09-15", lancamentoEnviado.GetProperty(CampoDataDoImposto).GetString());
        Xunit.Assert.Equal("Pre-lancamento contabil do TortaRia", lancamentoEnviado.GetProperty(CampoHistorico).GetString());
        Xunit.Assert.Equal("REF3-TORTARIA", lancamentoEnviado.GetProperty(CampoReferencia3).GetString());
        Xunit.Assert.Equal("PROJ01", lancamentoEnviado.GetProperty(CampoProjeto).GetString());
        // The inclusion builder produces two lines, and all of them go into JournalEntryLines.
        Xunit.Assert.Equal(QuantidadeDeLinhasEnviadas, lancamentoEnviado.GetProperty(CampoLinhasDoLancamento).GetArrayLength());
    }

    [Xunit.Fact]
    public void Deve_enviar_a_linha_do_pre_lancamento_a_service_layer()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao("REF3-TORTARIA", 3, "PROJ02");
        _todosOsPreLancamentoContabilSap.Incluir(preLancamento);
        var linhaEnviada = ObterPrimeiraLinhaEnviada(requisicoesSimuladas);

        Xunit.Assert.Equal("11201", linhaEnviada.GetProperty(CampoContaContabilDaLinha).GetString());
        Xunit.Assert.Equal("REF1-TORTARIA", linhaEnviada.GetProperty(CampoReferencia1DaLinha).GetString());
        Xunit.Assert.Equal("Linha de debito do pre-lancamento", linhaEnviada.GetProperty(CampoHistoricoDaLinha).GetString());
        // The decimal amount goes through double because JsonElement only exposes GetDouble, and
        // exact equality holds because both sides use the same conversion.
        Xunit.Assert.Equal(Convert.ToDouble(1500.55m), linhaEnviada.GetProperty(CampoDebito).GetDouble());
        Xunit.Assert.Equal(Convert.ToDouble(0m), linhaEnviada.GetProperty(CampoCredito).GetDouble());
        Xunit.Assert.Equal("2026-09-15", linhaEnviada.GetProperty(CampoDataDeReferencia1DaLinha).GetString());
        Xunit.Assert.Equal("2026-09-15", linhaEnviada.GetProperty(CampoDataDeReferencia2DaLinha).GetString());
        Xunit.Assert.Equal("2026-09-15", linhaEnviada.GetProperty(CampoDataDoImposto).GetString());
        Xunit.Assert.Equal("2026-09-20", linhaEnviada.GetProperty(CampoDataDeVencimento).GetString());
        Xunit.Assert.Equal("2026-09-10", linhaEnviada.GetProperty(CampoDataDeLancamento).GetString());
        // The branch passed to the builder is written as the integer BPLID.
        Xunit.Assert.Equal(3, linhaEnviada.GetProperty(CampoFilial).GetInt32());
        Xunit.Assert.Equal("PROJ02", linhaEnviada.GetProperty(CampoProjeto).GetString());
    }

    [Xunit.Fact]
    public void Deve_enviar_os_centros_de_custo_da_linha_a_service_layer()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao("REF3-TORTARIA", 3, "PROJ02");
        _todosOsPreLancamentoContabilSap.Incluir(preLancamento);
        var linhaEnviada = ObterPrimeiraLinhaEnviada(requisicoesSimuladas);

        Xunit.Assert.Equal("CC01", linhaEnviada.GetProperty(CampoCentroDeCusto).GetString());
        Xunit.Assert.Equal("CC02", linhaEnviada.GetProperty(CampoCentroDeCusto2).GetString());
        Xunit.Assert.Equal("CC03", linhaEnviada.GetProperty(CampoCentroDeCusto3).GetString());
        Xunit.Assert.Equal("CC04", linhaEnviada.GetProperty(CampoCentroDeCusto4).GetString());
        Xunit.Assert.Equal("CC05", linhaEnviada.GetProperty(CampoCentroDeCusto5).GetString());
    }

    [Xunit.Fact]
    public void Nao_deve_enviar_os_centros_de_custo_quando_a_linha_nao_os_tiver()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        // The false flag makes the builder omit cost centres, and TryGetProperty returning false
        // means the properties are absent altogether rather than sent as null.
        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao("REF3-TORTARIA", 3, "PROJ02", false);
        _todosOsPreLancamentoContabilSap.Incluir(preLancamento);
        var linhaEnviada = ObterPrimeiraLinhaEnviada(requisicoesSimuladas);

        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoCentroDeCusto, out _));
        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoCentroDeCusto2, out _));
        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoCentroDeCusto3, out _));
        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoCentroDeCusto4, out _));
        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoCentroDeCusto5, out _));
    }

    [Xunit.Fact]
    public void Nao_deve_enviar_a_filial_quando_a_linha_nao_tiver_filial()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        // Branch 0 stands for no branch, so BPLID must be left out of the line.
        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao("REF3-TORTARIA", 0, "PROJ02");
        _todosOsPreLancamentoContabilSap.Incluir(preLancamento);
        var linhaEnviada = ObterPrimeiraLinhaEnviada(requisicoesSimuladas);

        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoFilial, out _));
    }

    [Xunit.Fact]
    public void Nao_deve_enviar_o_projeto_quando_a_linha_nao_tiver_projeto()
    {
        SemearPreLancamentos();
        using var requisicoesSimuladas = SimularServiceLayer();

        var preLancamento = DadosDePreLancamentoContabilParaTeste.ObterPreLancamentoComUmaLinhaParaInclusao("REF3-TORTARIA", 3, ProjetoNaoInformadoNaLinha);
        _todosOsPreLancamentoContabilSap.Incluir(preLancamento);
        var linhaEnviada = ObterPrimeiraLinhaEnviada(requisicoesSimuladas);

        Xunit.Assert.False(linhaEnviada.TryGetProperty(CampoProjeto, out _));
    }

    #endregion

    #region Auxiliares

    /// <summary>
    /// HttpTest hands out queued replies in order: the session reply answers the login the
    /// connection makes before its first request, and the empty object answers the POST. The mock
    /// returns a new SLConnection to the fake root for any connection-string argument.
    /// </summary>
    private HttpTest SimularServiceLayer()
    {
        var requisicoesSimuladas = new HttpTest();
        requisicoesSimuladas.RespondWithJson(new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
        requisicoesSimuladas.RespondWithJson(new { });
        Mock.Get(_serviceLayerApi)
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer, SenhaDaServiceLayer));

        return requisicoesSimuladas;
    }

    private static System.Text.Json.JsonElement ObterLancamentoEnviado(HttpTest requisicoesSimuladas)
    {
        // Last() picks the most recent call to the add resource and skips the login call; it
        // throws if no inclusion was posted.
        var chamadaDeInclusao = requisicoesSimuladas.CallLog.Last(chamada => chamada.Request.Url.Path.EndsWith(RecursoDeInclusaoDoPreLancamento));
        var corpoDaChamada = System.Text.Json.JsonDocument.Parse(chamadaDeInclusao.RequestBody).RootElement
            .GetProperty(EnvelopeDoPreLancamento)
            .GetProperty(EnvelopeDoLancamento);

        return corpoDaChamada;
    }

    /// <summary>
    /// First() throws on an empty JournalEntryLines, so this is only used with builders that
    /// produce lines.
    /// </summary>
    private static System.Text.Json.JsonElement ObterPrimeiraLinhaEnviada(HttpTest requisicoesSimuladas)
    {
        var lancamentoEnviado = ObterLancamentoEnviado(requisicoesSimuladas);
        var linhaEnviada = lancamentoEnviado.GetProperty(CampoLinhasDoLancamento).EnumerateArray().First();

        return linhaEnviada;
    }

    /// <summary>
    /// NotNull comes first so a missing lot fails there rather than in a field comparison, and
    /// comparing each field separately makes a failure name the differing property.
    /// </summary>
    private void ValidarPreLancamentoContabil(PreLancamentoContabil? objetoEsperado, PreLancamentoContabil? objetoDoBanco)
    {
        Xunit.Assert.NotNull(objetoDoBanco);
        Xunit.Assert.Equal(objetoEsperado.NumeroLote, objetoDoBanco.NumeroLote);
        Xunit.Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
        Xunit.Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
        Xunit.Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
        Xunit.Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Xunit.Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Xunit.Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
        Xunit.Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
        Xunit.Assert.Equal(objetoEsperado.Ref1Lancamento, objetoDoBanco.Ref1Lancamento);
        Xunit.Assert.Equal(objetoEsperado.Ref2Lancamento, objetoDoBanco.Ref2Lancamento);
        Xunit.Assert.Equal(objetoEsperado.Ref3Lancamento, objetoDoBanco.Ref3Lancamento);
        Xunit.Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
        Xunit.Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Xunit.Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Xunit.Assert.Equal(objetoEsperado.Total, objetoDoBanco.Total);
        Xunit.Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Xunit.Assert.Equal(objetoEsperado.MoedaCodigo, objetoDoBanco.MoedaCodigo);
        Xunit.Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Xunit.Assert.Equal(objetoEsperado.DataSource, objetoDoBanco.DataSource);
    }

    /// <summary>
    /// Lines are cleared before headers and headers inserted before lines, so at no point between
    /// the steps do line rows exist without their header rows.
    /// </summary>
    private void SemearPreLancamentos()
    {
        _banco.LimparTabela(TabelaLinhaDoPreLancamento);
        _banco.LimparTabela(TabelaPreLancamento);

        _banco.Inserir(TabelaPreLancamento, DadosDePreLancamentoContabilParaTeste.ObterPreLancamentosParaTeste());
        _banco.Inserir(TabelaLinhaDoPreLancamento, DadosDePreLancamentoContabilParaTeste.ObterLinhasParaTeste());
    }

    #endregion
}
