/*
 * Unit-tests TodasAsReconciliacaoInternaSapSl against a simulated Service Layer built with Flurl's
 * HttpTest, which intercepts outgoing HTTP calls while it is alive. Each test queues a login
 * response and then a resource response. It calls Incluir or Cancelar and reads the JSON body from
 * the call log to check field names and value mappings. Failure tests queue a 400 response and
 * expect the error to surface wrapped in an AggregateException. The mocked IServiceLayerApi is the
 * only dependency, and its call count is also checked.
 */
using System.Text.Json;
using B1SLayer;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Flurl.Http.Testing;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesInterna;

public class TestesTodasAsReconciliacaoInternaSapSl
{
    /// <summary>
    /// URL assertions compare against this root joined with the resource name, so it must match the
    /// root given to SLConnection in the constructor.
    /// </summary>
    private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
    private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
    private const string UsuarioDaServiceLayer = "manager";
    private const string SenhaDaServiceLayer = "senha-de-teste";
    private const string SessaoDaServiceLayer = "SessaoDeTeste";
    private const int TempoDaSessaoEmMinutos = 30;
    /// <summary>
    /// Used as the status of the queued response so the resource request fails and Flurl raises a
    /// FlurlHttpException.
    /// </summary>
    private const int StatusDeRequisicaoInvalida = 400;
    /// <summary>
    /// Returned as ReconciliationNo by the simulated creation response; the inclusion test expects
    /// it copied into reconciliacao.Numero.
    /// </summary>
    private const int NumeroDaReconciliacaoCriadaNaServiceLayer = 7070;
    /// <summary>
    /// Preset before a failing call so the test can detect whether Numero was overwritten.
    /// </summary>
    private const int NumeroSentinelaDaReconciliacao = -999;
    private const string RecursoDeReconciliacoesInternas = "InternalReconciliations";
    private const string RecursoDeCancelamentoDeReconciliacaoInterna = "InternalReconciliationsService_Cancel";
    private const string CampoTipoDaReconciliacao = "CardOrAccount";
    private const string CampoDataDaReconciliacao = "ReconDate";
    private const string CampoLinhasDasTransacoesEmAberto = "InternalReconciliationOpenTransRows";
    private const string CampoContaRazao = "ShortName";
    private const string CampoSelecionado = "Selected";
    private const string CampoCreditoOuDebito = "CreditOrDebit";
    private const string CampoNumeroDaTransacao = "TransId";
    private const string CampoValorDaConciliacao = "ReconcileAmount";
    private const string CampoIdDaLinhaDaTransacao = "TransRowId";
    private const string CampoParametrosDaReconciliacao = "InternalReconciliationParams";
    private const string CampoNumeroDaReconciliacao = "ReconNum";
    private const string TipoPorParceiroNaServiceLayer = "coaCard";
    private const string TipoPorContaNaServiceLayer = "coaAccount";
    private const string DebitoNaServiceLayer = "codDebit";
    private const string CreditoNaServiceLayer = "codCredit";
    private const string SelecionadoNaServiceLayer = "tYES";
    private const string DataDaReconciliacaoNoFormatoDaServiceLayer = "2026-09-28";
    /// <summary>
    /// Casting 99 yields a value outside the enum's defined members, letting a theory case check
    /// how an unmapped side is serialized; the test expects an empty string.
    /// </summary>
    private const TipoDebitoCreditoEnum TipoDebitoCreditoDesconhecido = (TipoDebitoCreditoEnum)99;

    private readonly TodasAsReconciliacaoInternaSapSl _todasAsReconciliacoesInternas;
    private readonly Mock<IServiceLayerApi> _serviceLayerApi = new();

    /// <summary>
    /// xUnit builds a new instance for each test, so the mock's call count starts at zero in every
    /// test.
    /// </summary>
    public TestesTodasAsReconciliacaoInternaSapSl()
    {
        // The lambda in Returns builds a new SLConnection on each call instead of reusing one.
        _serviceLayerApi
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(() => new SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer,
                UsuarioDaServiceLayer, SenhaDaServiceLayer));

        _todasAsReconciliacoesInternas = new TodasAsReconciliacaoInternaSapSl(_serviceLayerApi.Object);
    }

    /// <summary>
    /// Checks both the URL and the verb, and that exactly one POST reached the resource, not
    /// counting the login call.
    /// </summary>
    [Fact]
    public void Deve_enviar_a_reconciliacao_para_o_recurso_de_reconciliacoes_internas_da_service_layer()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2);

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        requisicoesSimuladas
            .ShouldHaveCalled($"{RaizDaServiceLayer}/{RecursoDeReconciliacoesInternas}")
            .WithVerb(HttpMethod.Post)
            .Times(1);
    }

    [Fact]
    public void Deve_enviar_a_data_da_reconciliacao_no_formato_da_service_layer()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2);

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        var corpoEnviado = ObterCorpoEnviado(requisicoesSimuladas, RecursoDeReconciliacoesInternas);
        Assert.Equal(DataDaReconciliacaoNoFormatoDaServiceLayer,
            corpoEnviado.GetProperty(CampoDataDaReconciliacao).GetString());
    }

    /// <summary>
    /// The third case casts -1 to an undefined type; the test expects it to be sent as coaAccount,
    /// the same as PorConta.
    /// </summary>
    [Theory]
    [InlineData(TipoReconcilicaoInternaEnum.PorParceiro, TipoPorParceiroNaServiceLayer)]
    [InlineData(TipoReconcilicaoInternaEnum.PorConta, TipoPorContaNaServiceLayer)]
    [InlineData((TipoReconcilicaoInternaEnum)(-1), TipoPorContaNaServiceLayer)]
    public void Deve_converter_o_tipo_da_reconciliacao_para_o_tipo_da_service_layer(
        TipoReconcilicaoInternaEnum tipoDaReconciliacao, string tipoEsperadoNaServiceLayer)
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            tipoDaReconciliacao, 2);

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        var corpoEnviado = ObterCorpoEnviado(requisicoesSimuladas, RecursoDeReconciliacoesInternas);
        Assert.Equal(tipoEsperadoNaServiceLayer,
            corpoEnviado.GetProperty(CampoTipoDaReconciliacao).GetString());
    }

    /// <summary>
    /// The line count must match one-to-one. The checks then expect both sent lines under the same
    /// account, the first as codDebit and the last as codCredit, each marked tYES.
    /// </summary>
    [Fact]
    public void Deve_enviar_uma_transacao_em_aberto_selecionada_para_cada_linha_da_reconciliacao()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2);
        var primeiraLinha = reconciliacao.Linhas.First();
        var ultimaLinha = reconciliacao.Linhas.Last();

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        var linhasDasTransacoesEmAberto = ObterLinhasEnviadas(requisicoesSimuladas);
        Assert.Equal(reconciliacao.Linhas.Count, linhasDasTransacoesEmAberto.Count);

        ValidarLinhaEnviada(primeiraLinha, "1.01.01.02.01", DebitoNaServiceLayer, linhasDasTransacoesEmAberto.First());
        ValidarLinhaEnviada(ultimaLinha, "1.01.01.02.01", CreditoNaServiceLayer, linhasDasTransacoesEmAberto.Last());
    }

    /// <summary>
    /// Replaces the fixture's lines with one line carrying the given side, so Assert.Single
    /// isolates the mapping of that value.
    /// </summary>
    [Theory]
    [InlineData(TipoDebitoCreditoEnum.Debito, DebitoNaServiceLayer)]
    [InlineData(TipoDebitoCreditoEnum.Credito, CreditoNaServiceLayer)]
    [InlineData(TipoDebitoCreditoDesconhecido, "")]
    public void Deve_converter_o_debito_ou_credito_da_linha_para_o_tipo_da_service_layer(
        TipoDebitoCreditoEnum debitoCredito, string debitoCreditoEsperadoNaServiceLayer)
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2,
            new List<ReconciliacaoInternaSapLinha> { DadosDeReconciliacaoInternaSapParaTeste.ObterLinhaDaReconciliacao(debitoCredito) });

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        var linhasDasTransacoesEmAberto = ObterLinhasEnviadas(requisicoesSimuladas);
        Assert.Single(linhasDasTransacoesEmAberto);
        Assert.Equal(debitoCreditoEsperadoNaServiceLayer,
            linhasDasTransacoesEmAberto.First().GetProperty(CampoCreditoOuDebito).GetString());
    }

    /// <summary>
    /// Expects the ShortName property to be absent from every line, not present as null;
    /// TryGetProperty returning false is what distinguishes the two.
    /// </summary>
    [Fact]
    public void Nao_deve_enviar_a_conta_razao_nas_linhas_quando_a_reconciliacao_nao_tiver_conta_razao()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2, contaRazao: null);

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        var linhasDasTransacoesEmAberto = ObterLinhasEnviadas(requisicoesSimuladas);
        Assert.NotEmpty(linhasDasTransacoesEmAberto);
        Assert.All(linhasDasTransacoesEmAberto, linha =>
            Assert.False(linha.TryGetProperty(CampoContaRazao, out _)));
    }

    /// <summary>
    /// ObterLinhasEnviadas calls GetProperty, which throws if the property is missing, so passing
    /// here means the array was sent empty rather than omitted.
    /// </summary>
    [Fact]
    public void Deve_enviar_a_lista_de_transacoes_em_aberto_vazia_quando_a_reconciliacao_nao_tiver_linhas()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2, new List<ReconciliacaoInternaSapLinha>());

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        Assert.Empty(ObterLinhasEnviadas(requisicoesSimuladas));
    }

    /// <summary>
    /// Besides the assigned number, verifies that one Incluir asks IServiceLayerApi for a
    /// connection exactly once.
    /// </summary>
    [Fact]
    public void Deve_atribuir_o_numero_da_reconciliacao_criada_na_service_layer()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaInclusao();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2);

        _todasAsReconciliacoesInternas.Incluir(reconciliacao);

        Assert.Equal(NumeroDaReconciliacaoCriadaNaServiceLayer, reconciliacao.Numero);
        _serviceLayerApi.Verify(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()), Times.Once);
    }

    /// <summary>
    /// The synchronous Incluir surfaces the HTTP failure as an AggregateException whose inner
    /// exception is Flurl's.
    /// </summary>
    [Fact]
    public void Deve_propagar_a_excecao_e_nao_atribuir_o_numero_quando_a_service_layer_recusar_a_inclusao()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaComFalha();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaIncluir(
            TipoReconcilicaoInternaEnum.PorConta, 2);
        reconciliacao.Numero = NumeroSentinelaDaReconciliacao;

        var ocorrencia = Assert.Throws<AggregateException>(() =>
            _todasAsReconciliacoesInternas.Incluir(reconciliacao));

        Assert.IsAssignableFrom<Flurl.Http.FlurlHttpException>(ocorrencia.InnerException);
        Assert.Equal(NumeroSentinelaDaReconciliacao, reconciliacao.Numero);
    }

    /// <summary>
    /// The value 3131 is what the test expects ObterReconciliacaoParaCancelar to carry; the body
    /// nests it as InternalReconciliationParams.ReconNum.
    /// </summary>
    [Fact]
    public void Deve_cancelar_na_service_layer_a_reconciliacao_pelo_numero()
    {
        const int numeroDaReconciliacaoCancelada = 3131;
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaParaCancelamento();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaCancelar();

        _todasAsReconciliacoesInternas.Cancelar(reconciliacao);

        requisicoesSimuladas
            .ShouldHaveCalled($"{RaizDaServiceLayer}/{RecursoDeCancelamentoDeReconciliacaoInterna}")
            .WithVerb(HttpMethod.Post)
            .Times(1);

        var corpoEnviado = ObterCorpoEnviado(requisicoesSimuladas, RecursoDeCancelamentoDeReconciliacaoInterna);
        Assert.Equal(numeroDaReconciliacaoCancelada, corpoEnviado.GetProperty(CampoParametrosDaReconciliacao)
            .GetProperty(CampoNumeroDaReconciliacao).GetInt32());
    }

    /// <summary>
    /// The failure setup queues a 400 after the login response, so the cancel request is the one
    /// that fails.
    /// </summary>
    [Fact]
    public void Deve_propagar_a_excecao_quando_a_service_layer_recusar_o_cancelamento()
    {
        using var requisicoesSimuladas = ConfigurarServiceLayerSimuladaComFalha();
        var reconciliacao = DadosDeReconciliacaoInternaSapParaTeste.ObterReconciliacaoParaCancelar();

        var ocorrencia = Assert.Throws<AggregateException>(() =>
            _todasAsReconciliacoesInternas.Cancelar(reconciliacao));

        Assert.IsAssignableFrom<Flurl.Http.FlurlHttpException>(ocorrencia.InnerException);
    }

    // Valida os campos serializados para uma linha de transação em aberto da service layer.
    private static void ValidarLinhaEnviada(
        ReconciliacaoInternaSapLinha linhaEsperada,
        string contaRazaoEsperada,
        string debitoCreditoEsperado,
        JsonElement linhaEnviada)
    {
        Assert.Equal(contaRazaoEsperada, linhaEnviada.GetProperty(CampoContaRazao).GetString());
        Assert.Equal(SelecionadoNaServiceLayer, linhaEnviada.GetProperty(CampoSelecionado).GetString());
        Assert.Equal(debitoCreditoEsperado, linhaEnviada.GetProperty(CampoCreditoOuDebito).GetString());
        // TrasacaoIdLinha keeps the model's spelling; GetInt32 and GetDouble throw if the JSON
        // value has the wrong kind, which also fails the test.
        Assert.Equal(linhaEsperada.NumeroTransacao, linhaEnviada.GetProperty(CampoNumeroDaTransacao).GetInt32());
        Assert.Equal(linhaEsperada.ValorConciliacao, linhaEnviada.GetProperty(CampoValorDaConciliacao).GetDouble());
        Assert.Equal(linhaEsperada.TrasacaoIdLinha, linhaEnviada.GetProperty(CampoIdDaLinhaDaTransacao).GetInt32());
    }

    /// <summary>
    /// Always reads the inclusion request's body; it throws if no such call was made or the body
    /// lacks the open-transactions array.
    /// </summary>
    private static List<JsonElement> ObterLinhasEnviadas(HttpTest requisicoesSimuladas)
    {
        var corpoEnviado = ObterCorpoEnviado(requisicoesSimuladas, RecursoDeReconciliacoesInternas);
        return corpoEnviado.GetProperty(CampoLinhasDasTransacoesEmAberto)
            .EnumerateArray().ToList();
    }

    /// <summary>
    /// The call log also holds the login request, so calls are filtered by path suffix, and Last
    /// picks the most recent match. Last throws InvalidOperationException when nothing matches.
    /// "InternalReconciliationsService_Cancel" does not end with "InternalReconciliations", so the
    /// two resources never collide.
    /// </summary>
    private static JsonElement ObterCorpoEnviado(HttpTest requisicoesSimuladas, string recurso)
    {
        var chamada = requisicoesSimuladas.CallLog
            .Last(chamada => chamada.Request.Url.Path.EndsWith(recurso));
        return JsonDocument.Parse(chamada.RequestBody).RootElement;
    }

    /// <summary>
    /// The creation response carries only ReconciliationNo, which is enough for Incluir to assign
    /// the number.
    /// </summary>
    private static HttpTest ConfigurarServiceLayerSimuladaParaInclusao()
    {
        var requisicoesSimuladas = CriarServiceLayerSimuladaComLogin();
        requisicoesSimuladas.RespondWithJson(
            new { ReconciliationNo = NumeroDaReconciliacaoCriadaNaServiceLayer });
        return requisicoesSimuladas;
    }

    /// <summary>
    /// An empty 200 body is queued, since the cancel test only inspects the request.
    /// </summary>
    private static HttpTest ConfigurarServiceLayerSimuladaParaCancelamento()
    {
        var requisicoesSimuladas = CriarServiceLayerSimuladaComLogin();
        requisicoesSimuladas.RespondWith(string.Empty);
        return requisicoesSimuladas;
    }

    /// <summary>
    /// Only the second response fails; login still succeeds, so the error comes from the resource
    /// call itself.
    /// </summary>
    private static HttpTest ConfigurarServiceLayerSimuladaComFalha()
    {
        var requisicoesSimuladas = CriarServiceLayerSimuladaComLogin();
        requisicoesSimuladas.RespondWith(string.Empty, StatusDeRequisicaoInvalida);
        return requisicoesSimuladas;
    }

    /// <summary>
    /// HttpTest answers calls with queued responses in order, so this session response is queued
    /// first to answer the login that precedes the resource request. Callers must dispose the
    /// returned HttpTest, which they do with using, to stop intercepting HTTP.
    /// </summary>
    private static HttpTest CriarServiceLayerSimuladaComLogin()
    {
        var requisicoesSimuladas = new HttpTest();
        requisicoesSimuladas.RespondWithJson(
            new { SessionId = SessaoDaServiceLayer, SessionTimeout = TempoDaSessaoEmMinutos });
        return requisicoesSimuladas;
    }
}
