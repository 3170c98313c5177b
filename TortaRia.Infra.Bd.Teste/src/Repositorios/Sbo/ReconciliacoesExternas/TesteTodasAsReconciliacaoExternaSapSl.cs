/*
 * Tests the external reconciliation service against a test database and a mock HTTP server that
 * answers as the SAP Service Layer. Each test creates its own environment with CriarAmbiente; it
 * holds the service, the mock server and a mocked bank-statement lookup. Read tests clear OMTH,
 * insert rows and call ObterPor. Write tests first give the mock server a response for a POST
 * resource, then call Incluir or Apagar, then check the JSON body that
 * ObterCorpoDaUltimaRequisicao takes from the mock server's request log.
 */
using System.Text;
using System.Text.Json;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using Microsoft.Extensions.DependencyInjection;
using Moq;


namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesExternas;

/// <summary>
/// Joining the TestesMigracoesERepositorios collection shares its fixture, and xUnit runs these
/// tests one after another with the collection's other classes, never in parallel.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsReconciliacaoExternaSapSl
{
    /// <summary>
    /// Requests are found in the log by this prefix plus the resource name, so the service must
    /// call the resources under /b1s/v1/.
    /// </summary>
    private const string CaminhoBaseDoServiceLayer = "/b1s/v1/";
    private const string RecursoReconciliar = "ExternalReconciliationsService_Reconcile";
    private const string RecursoCancelar = "ExternalReconciliationsService_CancelReconciliation";
    private const string MetodoPost = "POST";
    /// <summary>
    /// 200 answers a reconciliation, 204 answers a cancellation, and 400 makes the service see a
    /// refusal.
    /// </summary>
    private const int StatusCodeOk = 200;
    private const int StatusCodeBadRequest = 400;
    private const int StatusCodeNoContent = 204;

    // Valores esperados no JSON do Service Layer
    private const string NoObjetoReconciliacao = "ExternalReconciliation";
    /// <summary>
    /// The root node of cancel bodies; reconcile bodies are wrapped in NoObjetoReconciliacao.
    /// </summary>
    private const string NoObjetoReconciliacaoParams = "ExternalReconciliationParams";
    private const string CampoTipoDeConta = "ReconciliationAccountType";
    private const string CampoLinhasDeExtrato = "ReconciliationBankStatementLines";
    private const string CampoLinhasContabeis = "ReconciliationJournalEntryLines";
    private const string CampoContaDoExtrato = "BankStatementAccountCode";
    private const string CampoSequencia = "Sequence";
    private const string CampoTransacao = "TransactionNumber";
    private const string CampoLinha = "LineNumber";
    private const string CampoAccountCode = "AccountCode";
    private const string CampoReconciliationNo = "ReconciliationNo";
    /// <summary>
    /// The tests expect the GL account type for ContaContabil and for an undefined enum value, and
    /// the business partner type for Parceiro.
    /// </summary>
    private const string TipoServiceLayerContaContabil = "rat_GLAccount";
    private const string TipoServiceLayerParceiro = "rat_BusinessPartner";

    // Valores de domínio usados nos testes
    private const string ContaContabilTeste1 = "111000";
    private const string ContaContabilTeste2 = "222000";
    private const string ContaContabilTeste5 = "555000";
    private const string ContaContabilTeste6 = "666000";
    /// <summary>
    /// The mocked statement returns this value, so a matching result from Incluir proves the code
    /// was read from the statement.
    /// </summary>
    private const int CodigoDaConciliacaoNoExtrato = 8888;

    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly MapeamentoCache _mapeamentoCache;

    /// <summary>
    /// Resolves the services from the fixture's provider. _banco writes rows directly; the other
    /// three are passed to each new environment.
    /// </summary>
    public TesteTodasAsReconciliacaoExternaSapSl(TesteFixture fixture)
    {
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _controleDeTransacao = fixture.Provider.GetRequiredService<IControleDeTransacao>();
        _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
    }

    /// <summary>
    /// Each test wraps the result in using, so every environment is disposed when its test ends.
    /// </summary>
    private AmbienteDeTesteReconciliacaoExternaSapSl CriarAmbiente()
        => AmbienteDeTesteReconciliacaoExternaSapSl.Criar(
            _controleDeTransacao,
            _empresaDoSapConectada,
            _mapeamentoCache);

    // Último POST registrado para o recurso.
    private static JsonElement ObterCorpoDaUltimaRequisicao(
        AmbienteDeTesteReconciliacaoExternaSapSl ambiente, string recurso)
    {
        // Last takes the newest matching entry, because the log keeps every request. If no POST
        // reached the resource, it throws, and the test fails before any property is checked.
        var ultimaRequisicao = ambiente.MockServer.Server.LogEntries.Last(l =>
            l.RequestMessage.Path == CaminhoBaseDoServiceLayer + recurso &&
            l.RequestMessage.Method == MetodoPost);
        // The null-forgiving operator assumes the POST had a body; the tests read their assertions
        // from its root element.
        return JsonDocument.Parse(ultimaRequisicao.RequestMessage.Body!).RootElement;
    }

    private void LimparTabela()
    {
        // Only OMTH is cleared, and only the ObterPor tests call this; Incluir and Apagar tests
        // work against the mock server.
        _banco.LimparTabela("OMTH");
    }

    // --- ObterPor ---

    [Fact]
    public void ObterPor_deve_retornar_lista_vazia_quando_nao_ha_reconciliacao_correspondente()
    {
        LimparTabela();

        using var ambiente = CriarAmbiente();

        // With an empty table the result must be an empty list; Assert.Empty would throw on null.
        var resultado = ambiente.Servico.ObterPor(new List<int> { 1 }, new List<string> { ContaContabilTeste1 });

        Assert.Empty(resultado);
    }

    [Fact]
    public void ObterPor_deve_retornar_a_reconciliacao_quando_sequencia_e_conta_correspondem()
    {
        LimparTabela();
        // The first argument comes back as ReconciliacaoId, and the sequence list passed to
        // ObterPor matches against it.
        _banco.Inserir("OMTH", DadosDeReconciliacaoExternaParaTeste.ObterLinhaOmth(501, ContaContabilTeste1));

        using var ambiente = CriarAmbiente();

        var resultado = ambiente.Servico.ObterPor(new List<int> { 501 }, new List<string> { ContaContabilTeste1 });

        Assert.Single(resultado);
        Assert.Equal(501, resultado[0].ReconciliacaoId);
        Assert.Equal(ContaContabilTeste1, resultado[0].ContaContabil);
    }

    [Fact]
    public void ObterPor_nao_deve_retornar_reconciliacao_de_conta_contabil_diferente()
    {
        LimparTabela();
        _banco.Inserir("OMTH", DadosDeReconciliacaoExternaParaTeste.ObterLinhaOmth(502, ContaContabilTeste2));

        using var ambiente = CriarAmbiente();

        // The sequence 502 matches, but the row holds 222000 while 111000 is asked for, so the
        // account filter alone must exclude the row.
        var resultado = ambiente.Servico.ObterPor(new List<int> { 502 }, new List<string> { ContaContabilTeste1 });

        Assert.Empty(resultado);
    }

    [Fact]
    public void ObterPor_nao_deve_retornar_reconciliacao_de_sequencia_diferente()
    {
        LimparTabela();
        _banco.Inserir("OMTH", DadosDeReconciliacaoExternaParaTeste.ObterLinhaOmth(503, ContaContabilTeste1));

        using var ambiente = CriarAmbiente();

        // The account matches but sequence 999 does not, which shows that both lists must match
        // for a row to come back.
        var resultado = ambiente.Servico.ObterPor(new List<int> { 999 }, new List<string> { ContaContabilTeste1 });

        Assert.Empty(resultado);
    }

    // --- Incluir (Post de ReconciliationAccountType) ---

    [Fact]
    public void Incluir_por_conta_contabil_deve_enviar_reconciliationaccounttype_rat_glaccount()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoReconciliar, StatusCodeOk);
        // The arguments are, in order: type, reconciliation number, account, partner code,
        // statement sequence, transaction, line and reference.
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 0, ContaContabilTeste1, "F000001", 1, 500, 1, "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        var corpo = ObterCorpoDaUltimaRequisicao(ambiente, RecursoReconciliar);
        // Only ExternalReconciliation.ReconciliationAccountType is checked here; the line contents
        // are covered by other tests.
        Assert.Equal(
            TipoServiceLayerContaContabil,
            corpo.GetProperty(NoObjetoReconciliacao).GetProperty(CampoTipoDeConta).GetString());
    }

    [Fact]
    public void Incluir_por_parceiro_deve_enviar_reconciliationaccounttype_rat_businesspartner_e_o_codigo_do_parceiro()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoReconciliar, StatusCodeOk);
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.Parceiro, 0, ContaContabilTeste1, "C000123", 1, 500, 1, "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        var reconciliacao = ObterCorpoDaUltimaRequisicao(ambiente, RecursoReconciliar)
            .GetProperty(NoObjetoReconciliacao);
        Assert.Equal(TipoServiceLayerParceiro, reconciliacao.GetProperty(CampoTipoDeConta).GetString());
        // For Parceiro, the first statement line's BankStatementAccountCode carries the partner
        // code C000123, not the account 111000.
        Assert.Equal(
            "C000123",
            reconciliacao.GetProperty(CampoLinhasDeExtrato).EnumerateArray().First()
                .GetProperty(CampoContaDoExtrato).GetString());
    }

    [Fact]
    public void Incluir_com_tipo_desconhecido_deve_enviar_reconciliationaccounttype_rat_glaccount_como_padrao()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoReconciliar, StatusCodeOk);
        // -1 is not a defined enum value; the test expects the service to fall back to the GL
        // account type.
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            (TipoReconcilicaoExternaEnum)(-1), 0, ContaContabilTeste6, "F000001", 1, 500, 1, "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        var reconciliacao = ObterCorpoDaUltimaRequisicao(ambiente, RecursoReconciliar)
            .GetProperty(NoObjetoReconciliacao);
        Assert.Equal(TipoServiceLayerContaContabil, reconciliacao.GetProperty(CampoTipoDeConta).GetString());
        // With that fallback, the account 666000 goes into BankStatementAccountCode, as it does
        // for a normal GL reconciliation.
        Assert.Equal(
            ContaContabilTeste6,
            reconciliacao.GetProperty(CampoLinhasDeExtrato).EnumerateArray().First()
                .GetProperty(CampoContaDoExtrato).GetString());
    }

    // --- Incluir (Sequence do extrato e TransactionNumber / LineNumber da linha contábil) ---

    [Fact]
    public void Incluir_deve_enviar_a_sequencia_do_extrato_e_a_transacao_contabil()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoReconciliar, StatusCodeOk);
        // 21, 501 and 2 all differ, so each field checked below can only have come from its own
        // argument: sequence, transaction and line.
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 0, ContaContabilTeste1, "F000001", 21, 501, 2, "REF-001");

        ambiente.Servico.Incluir(reconciliacaoExterna);

        var reconciliacao = ObterCorpoDaUltimaRequisicao(ambiente, RecursoReconciliar)
            .GetProperty(NoObjetoReconciliacao);
        Assert.Equal(21, reconciliacao.GetProperty(CampoLinhasDeExtrato).EnumerateArray().First()
            .GetProperty(CampoSequencia).GetInt32());
        // Only the first journal entry line is read; the builder is given a single transaction and
        // line.
        var linhaContabil = reconciliacao.GetProperty(CampoLinhasContabeis).EnumerateArray().First();
        Assert.Equal(501, linhaContabil.GetProperty(CampoTransacao).GetInt32());
        Assert.Equal(2, linhaContabil.GetProperty(CampoLinha).GetInt32());
    }

    [Fact]
    public void Incluir_deve_retornar_o_codigo_de_conciliacao_do_extrato_apos_reconciliar()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoReconciliar, StatusCodeOk);
        // Any statement lookup returns ConciliacaoCodigo 8888, whatever its arguments, so
        // Incluir's result must come from this statement after the POST.
        ambiente.ExtratoBancario
            .Setup(x => x.ObterPor(It.IsAny<int>(), It.IsAny<string>()))
            .Returns(new ExtratoBancario { ConciliacaoCodigo = CodigoDaConciliacaoNoExtrato });
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 0, ContaContabilTeste1, "F000001", 1, 500, 1, "REF-001");

        var codigoDaConciliacao = ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(CodigoDaConciliacaoNoExtrato, codigoDaConciliacao);
    }

    [Fact]
    public void Incluir_deve_retornar_zero_quando_extrato_nao_e_encontrado_apos_reconciliar()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoReconciliar, StatusCodeOk);
        // When the lookup returns null, Incluir must return 0 instead of throwing.
        ambiente.ExtratoBancario
            .Setup(x => x.ObterPor(It.IsAny<int>(), It.IsAny<string>()))
            .Returns((ExtratoBancario?)null);
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 0, ContaContabilTeste1, "F000001", 1, 500, 1, "REF-001");

        var codigoDaConciliacao = ambiente.Servico.Incluir(reconciliacaoExterna);

        Assert.Equal(0, codigoDaConciliacao);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_service_layer_recusa_a_reconciliacao()
    {
        using var ambiente = CriarAmbiente();
        // The mock answers 400 with an error body in the Service Layer shape: code, then
        // message.value.
        ambiente.MockServer.ConfigurarResposta(
            MetodoPost,
            RecursoReconciliar,
            StatusCodeBadRequest,
            new { error = new { code = 10, message = new { value = "Conta contábil inválida" } } });
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 0, ContaContabilTeste1, "F000001", 1, 500, 1, "REF-001");

        // Record.Exception only checks that some exception escapes; its type and message are not
        // pinned.
        var excecao = Record.Exception(() => ambiente.Servico.Incluir(reconciliacaoExterna));

        Assert.NotNull(excecao);
    }

    // --- Apagar (CancelReconciliation) ---

    [Fact]
    public void Apagar_deve_enviar_a_conta_contabil_e_o_numero_da_reconciliacao_para_cancelamento()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoCancelar, StatusCodeNoContent);
        // 321 must come back as ReconciliationNo in the cancel body, with 555000 as AccountCode.
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 321, ContaContabilTeste5, "F000001", 1, 500, 1, "REF-001");

        ambiente.Servico.Apagar(reconciliacaoExterna);

        var parametros = ObterCorpoDaUltimaRequisicao(ambiente, RecursoCancelar)
            .GetProperty(NoObjetoReconciliacaoParams);
        Assert.Equal(ContaContabilTeste5, parametros.GetProperty(CampoAccountCode).GetString());
        Assert.Equal(321, parametros.GetProperty(CampoReconciliationNo).GetInt32());
    }

    [Fact]
    public void Apagar_deve_enviar_a_requisicao_para_o_recurso_de_cancelamento()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(MetodoPost, RecursoCancelar, StatusCodeNoContent);
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 10, ContaContabilTeste1, "F000001", 1, 500, 1, "REF-001");

        ambiente.Servico.Apagar(reconciliacaoExterna);

        // The log is filtered here instead of using ObterCorpoDaUltimaRequisicao, so that every
        // POST is counted; one call to Apagar must produce exactly one POST to the cancel
        // resource.
        var requisicoes = ambiente.MockServer.Server.LogEntries
            .Where(l => l.RequestMessage.Path == CaminhoBaseDoServiceLayer + RecursoCancelar &&
                        l.RequestMessage.Method == MetodoPost)
            .ToList();
        Assert.Single(requisicoes);
    }

    [Fact]
    public void Apagar_deve_lancar_excecao_quando_service_layer_recusa_o_cancelamento()
    {
        using var ambiente = CriarAmbiente();
        // A 400 on the cancel resource must make Apagar throw, just as the reconcile refusal makes
        // Incluir throw.
        ambiente.MockServer.ConfigurarResposta(
            MetodoPost,
            RecursoCancelar,
            StatusCodeBadRequest,
            new { error = new { code = 20, message = new { value = "Reconciliação já cancelada" } } });
        var reconciliacaoExterna = DadosDeReconciliacaoExternaParaTeste.ObterReconciliacaoExternaSap(
            TipoReconcilicaoExternaEnum.ContaContabil, 10, ContaContabilTeste1, "F000001", 1, 500, 1, "REF-001");

        var excecao = Record.Exception(() => ambiente.Servico.Apagar(reconciliacaoExterna));

        Assert.NotNull(excecao);
    }
}
