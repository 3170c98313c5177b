/*
 * Integration tests for a repository that reads incoming payments from the ORCT table and writes
 * or cancels them through the SAP Business One Service Layer, which is served here by a local mock
 * HTTP server. Each test instance runs every migration and seeds or clears the ORCT table through
 * the shared fixture. It then wires Moq doubles for the SAP version, card lookup, general
 * parameters, journal entries and accounting accounts into a repository built by
 * ActivatorUtilities. Inclusion tests capture the JSON body the repository POSTs to
 * IncomingPayments and compare it, field by field and in order, with lists of expected name/value
 * pairs. Private payload builders are reached by reflection, so their names and parameter shapes
 * are pinned down too.
 */
using System.Data;
using System.Linq.Expressions;
using System.Text.Json;
using System.Reflection;

using static TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers.DadosDeContaReceberDaServiceLayerParaTeste;

using B1SLayer;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Moq;
using Xunit;

using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers;

/// <summary>
/// The xUnit collection makes every class in TestesMigracoesERepositorios share one fixture and run
/// one after another. That matters because each test clears and refills the ORCT table in the
/// shared database.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsContasAReceberDoSapSl
{
    /// <summary>
    /// Table the seed helper clears and fills. Inclusion reads the stored payment back from it, so
    /// emptying it without reseeding makes that read-back fail, as the test expecting a
    /// null-reference exception shows.
    /// </summary>
    private const string TabelaContaAReceber = "ORCT";
    /// <summary>
    /// Root path and resource combine into the request path the mock server logs,
    /// /b1s/v1/IncomingPayments. The cancel tests append (DocNumero) and /Cancel to the resource.
    /// </summary>
    private const string RecursoDeContasAReceber = "IncomingPayments";
    private const string CaminhoDaServiceLayer = "/b1s/v1/";
    private const string MetodoPost = "POST";
    private const string SufixoDoCancelamento = "/Cancel";

    private const bool ComLinhas = true;

    /// <summary>
    /// Status codes the mock server answers with: 201 for a created payment, 204 for an accepted
    /// cancel and 400 for a Service Layer refusal.
    /// </summary>
    private const int CodigoDeCriado = 201;
    private const int CodigoDeSucessoSemConteudo = 204;
    private const int CodigoDeRequisicaoInvalida = 400;

    /// <summary>
    /// Connection values for the SLConnection built in IniciarServiceLayer. They are sent to the
    /// local mock server, not to a real company database.
    /// </summary>
    private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
    private const string UsuarioDaServiceLayer = "manager";
    private const string SenhaDaServiceLayer = "SENHA_DA_SERVICE_LAYER";

    /// <summary>
    /// Names of private repository methods called by reflection. If one is renamed, GetMethod
    /// returns null and the null-forgiving Invoke throws NullReferenceException instead of failing
    /// an assertion.
    /// </summary>
    private const string MetodoQueMontaOJson = "ObterJson";
    private const string MetodoQueAtualizaOItemDeFormulario = "AtualizarItemFormularioLcmCasoNecessario";
    private const string MetodoQuePreencheOsCheques = "PreencherDadosDeCheques";
    private const string MetodoQuePreencheAsNotas = "PreencherDadosNotas";

    private const bool EhAtualizacao = true;

    /// <summary>
    /// The version mock answers true by default. The SAP 9 test sets it up again with false on the
    /// same mock object the repository already holds, so the change reaches _repositorio without
    /// rebuilding it.
    /// </summary>
    private const bool EhSap10OuSuperior = true;
    private const bool EhAnteriorAoSap10 = false;

    private const bool EnviaParcela = true;
    private const bool NaoEnviaParcela = false;

    /// <summary>
    /// Both flags are passed to ObterParametroGeral. The constructor passes false, so _repositorio
    /// does not ignore the budget warning; tests that need the opposite build their own repository
    /// with true.
    /// </summary>
    private const bool NaoGeraComprovantes = false;
    private const bool IgnoraAvisoDeOrcamento = true;

    /// <summary>
    /// Null and empty both count as an absent account in the theory that expects no cash fields.
    /// </summary>
    private const string ContaContabilVazia = "";
    private const string? ContaContabilNaoInformada = null;
    private static readonly decimal ValorZerado = decimal.Zero;
    /// <summary>
    /// Enum values forced from 99. The type value makes inclusion throw the unsupported-type
    /// exception, and the capture value makes the payload carry no card-type field.
    /// </summary>
    private const ContaReceberTipoEnum TipoDeContaAReceberInexistente = (ContaReceberTipoEnum)99;
    private const TipoRecebimentoCartaoEnum MeioDeCapturaInexistente = (TipoRecebimentoCartaoEnum)99;

    private const string CampoDeUsuarioDeTexto = "U_Texto";
    private const string ValorDoCampoDeUsuarioDeTexto = "Valor";
    private const string CampoDeUsuarioNumerico = "U_Numero";
    /// <summary>
    /// The numeric user field is given as the double 1.5, but the JSON is expected to hold the
    /// string "1.5". ValidarJson therefore compares it against a quoted value, and U_Nulo, set to
    /// null, is expected to be left out.
    /// </summary>
    private const double ValorDoCampoDeUsuarioNumerico = 1.5;
    private const string ValorDoCampoDeUsuarioNumericoEnviado = "1.5";
    private const string CampoDeUsuarioNulo = "U_Nulo";

    private readonly IServiceProvider _provider;
    private readonly TortaRia.Infra.Bd.Teste.EstruturaParaTestes.IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Each mock is created per test instance and handed to the repository by reference. Setup
    /// calls made after construction therefore still change what the repository sees.
    /// </summary>
    private readonly Mock<IServiceLayerApi> _serviceLayerApi = new();
    private readonly Mock<ITodosSboVersion> _versaoDoSap = new();
    private readonly Mock<ITodosOsSboCartaoDeCredito> _cartoesDeCredito = new();
    private readonly Mock<ITodosOsLancamentoContabilDoSap> _lancamentosContabeis = new();
    private readonly Mock<ITodasAsContaContabilDoSap> _contasContabeis = new();
    /// <summary>
    /// Company database name read from the connection string. ObterEmpresaLocal uses it to build
    /// the local company passed to ObterPor and Incluir.
    /// </summary>
    private readonly string _companyDb;
    private readonly TodosOsContasAReceberDoSapSl _repositorio;

    public TesteTodosOsContasAReceberDoSapSl(TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _provider = fixture.Provider;
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _companyDb = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        _versaoDoSap.Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<SboCartaoDeCredito>
        {
            DadosDeContaReceberDaServiceLayerParaTeste.ObterCartaoDoSap(4, "1.01.05.01"),
            DadosDeContaReceberDaServiceLayerParaTeste.ObterCartaoDoSap(5, "1.01.05.02")
        });
        _repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral(NaoGeraComprovantes));
    }

    [Fact]
    public void Deve_obter_a_conta_a_receber_pelo_numero_interno()
    {
        // The seeded row carries internal number 7801, the number the reads below ask for.
        SemearContaGravadaNoSap(DadosDeContaReceberParaTeste.DataDoDocumento);

        // This read passes a null local company and the next test passes one built from
        // _companyDb; both expect the same seeded row.
        var contaDoBanco = _repositorio.ObterPor(7801, null);

        ValidarContaReceber(DadosDeContaReceberDaServiceLayerParaTeste.ObterContaEsperadaDoSap(), contaDoBanco);
    }

    [Fact]
    public void Deve_obter_a_conta_a_receber_no_banco_da_empresa_local_informada()
    {
        SemearContaGravadaNoSap(DadosDeContaReceberParaTeste.DataDoDocumento);
        var empresaLocal = DadosDeContaReceberDaServiceLayerParaTeste.ObterEmpresaLocal(_companyDb);

        var contaDoBanco = _repositorio.ObterPor(7801, empresaLocal);

        ValidarContaReceber(DadosDeContaReceberDaServiceLayerParaTeste.ObterContaEsperadaDoSap(), contaDoBanco);
    }

    [Fact]
    public void Nao_deve_obter_conta_a_receber_quando_o_numero_interno_nao_existe()
    {
        SemearContaGravadaNoSap(DadosDeContaReceberParaTeste.DataDoDocumento);
        // -1 matches no seeded row, and the repository is expected to return null rather than
        // throw.
        var numeroInternoInexistente = -1;

        var contaDoBanco = _repositorio.ObterPor(numeroInternoInexistente, null);

        Assert.Null(contaDoBanco);
    }

    [Fact]
    public void Deve_atualizar_os_numeros_da_conta_com_os_da_conta_gravada_no_sap()
    {
        // The mock answers the POST with DocEntry 3501, yet the account is expected to carry 7801
        // afterwards. The numbers therefore come from the ORCT row seeded by the helper, not from
        // the response body.
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);

        _repositorio.Incluir(conta, null);

        Assert.Equal(7801, conta.NumeroInterno);
        Assert.Equal(7801, conta.DocNumero);
        // Form item 0, error code 0 and a null message mark an inclusion without error.
        // VerifyNoOtherCalls shows the journal-entry repository is not touched when
        // ItemDeFormulario is 0.
        Assert.Equal(0, conta.ItemDeFormulario);
        Assert.Equal(0, conta.CodigoDoErro);
        Assert.Null(conta.MensagemExcessao);
        _lancamentosContabeis.VerifyNoOtherCalls();
    }

    [Fact]
    public void Deve_obter_a_conta_incluida_no_banco_da_empresa_local_informada()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        var empresaLocal = DadosDeContaReceberDaServiceLayerParaTeste.ObterEmpresaLocal(_companyDb);

        _repositorio.Incluir(conta, empresaLocal);

        Assert.Equal(7801, conta.NumeroInterno);
        Assert.Equal(7801, conta.DocNumero);
    }

    [Fact]
    public void Deve_enviar_o_pagamento_uma_unica_vez_para_o_recurso_de_contas_a_receber()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);

        _repositorio.Incluir(conta, null);

        // Filters the request log by full path and method. Assert.Single requires exactly one
        // POST, so a second submission of the same payment would fail here.
        var chamadas = serviceLayer.Server.LogEntries.Where(l => l.RequestMessage.Path == CaminhoDaServiceLayer + RecursoDeContasAReceber && l.RequestMessage.Method == MetodoPost);
        Assert.Single(chamadas);
    }

    [Fact]
    public void Deve_enviar_o_cabecalho_e_o_parceiro_do_cliente()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = ObterContaSemFormasDePagamento(ContaReceberTipoEnum.Cliente);

        _repositorio.Incluir(conta, null);

        // ObterCamposIniciais gives the header and partner fields expected for a customer. With no
        // means of payment nothing may follow, because ValidarJson also rejects extra properties.
        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_enviar_o_cabecalho_com_o_parceiro_quando_a_conta_e_de_fornecedor()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = ObterContaSemFormasDePagamento(ContaReceberTipoEnum.Fornecedor);

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        // Supplier accounts keep the same header shape and differ only in DocType, which is
        // rSupplier.
        ValidarJson(ObterCamposIniciais(conta, "rSupplier"), json);
    }

    [Fact]
    public void Deve_enviar_o_numero_do_documento_quando_o_numero_interno_e_informado()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = ObterContaSemFormasDePagamento(ContaReceberTipoEnum.Cliente);
        conta.NumeroInterno = 999;
        // The document-number field is expected first, ahead of the header, because ValidarJson
        // compares names in order. The list is built before Incluir, with NumeroInterno already
        // set to 999.
        var camposEsperados = new List<(string, object)> { ObterCampoDoNumeroDoDocumento(999) }.Concat(ObterCamposIniciais(conta, "rCustomer")).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_omitir_os_campos_nao_informados_do_cabecalho_do_parceiro_e_das_notas()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = ObterContaSemCamposOpcionais();
        var nota = conta.Notas.First();
        // With optional fields absent, only DocType, the three dates, the fixed fields, CardCode
        // and the note are expected. The note keeps its installment field but has no cost-centre
        // or user fields.
        var camposEsperados = new List<(string, object)>
            {
                ("DocType", "rCustomer"),
                ("DueDate", FormatarData(conta.DataVencimento)),
                ("DocDate", FormatarData(conta.DataLancamento)),
                ("TaxDate", FormatarData(conta.DataDocumento))
            }
            .Concat(ObterCamposFixos())
            .Append(("CardCode", conta.ParceiroCodigo))
            .Append(ObterCampoDasNotas(ObterCamposDaNota(nota, "it_Invoice", EnviaParcela, [], [])))
            .ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_cortar_o_historico_no_limite_do_sap_10()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = ObterContaSemFormasDePagamento(ContaReceberTipoEnum.Cliente);
        conta.ObservacaoDiario = DadosDeContaReceberDaServiceLayerParaTeste.ObservacaoLongaDoDiario;

        _repositorio.Incluir(conta, null);

        // With the version mock saying SAP 10 or later, Incluir shortens ObservacaoDiario on the
        // account itself to 254 characters. The expected fields are built after the call, so they
        // hold the shortened text.
        Assert.Equal(DadosDeContaReceberDaServiceLayerParaTeste.ObservacaoLongaDoDiario[..254], conta.ObservacaoDiario);
        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_cortar_o_historico_no_limite_do_sap_9()
    {
        _versaoDoSap.Setup(x => x.EhSap10OuSuperior()).Returns(EhAnteriorAoSap10);
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = ObterContaSemFormasDePagamento(ContaReceberTipoEnum.Cliente);
        conta.ObservacaoDiario = DadosDeContaReceberDaServiceLayerParaTeste.ObservacaoLongaDoDiario;

        _repositorio.Incluir(conta, null);

        // The version mock is set to false before the call, so the limit becomes 50 characters.
        Assert.Equal(DadosDeContaReceberDaServiceLayerParaTeste.ObservacaoLongaDoDiario[..50], conta.ObservacaoDiario);
        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_enviar_o_dinheiro_com_a_conta_contabil_sem_espacos_e_o_valor_pago()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // The spaces around the account are expected to be trimmed in the cash fields.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "  1.01.01.01  ", new decimal(150.75), null, ValorZerado, null, null, null, null);
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Concat(ObterCamposDoDinheiro("1.01.01.01", new decimal(150.75))).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_enviar_a_conta_e_o_valor_do_dinheiro_quando_informados()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), "1.01.01.02", new decimal(80.25), null, null, null, null);
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Concat(ObterCamposDoDinheiro("1.01.01.02", new decimal(80.25))).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [InlineData(ContaContabilNaoInformada)]
    [InlineData(ContaContabilVazia)]
    public void Nao_deve_enviar_o_dinheiro_quando_a_conta_contabil_nao_e_informada(string? contaContabil)
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // Whether the account is null or empty, no cash fields are expected, leaving only the
        // header.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, contaContabil, new decimal(150.75), null, ValorZerado, null, null, null, null);

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Nao_deve_enviar_o_dinheiro_quando_o_valor_pago_e_zero()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // A paid value of zero also means no cash fields, even with an account set.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", ValorZerado, null, ValorZerado, null, null, null, null);

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_enviar_a_transferencia_quando_o_valor_e_maior_que_zero()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var transferencia = DadosDeContaReceberParaTeste.ObterTransferencia(new decimal(150.5));
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, transferencia, null, null, null);
        // A transfer of 150.5 adds the transfer fields after the header; the next test shows that
        // a transfer of zero adds nothing.
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Concat(ObterCamposDaTransferencia(transferencia)).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Nao_deve_enviar_a_transferencia_quando_o_valor_e_zero()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, DadosDeContaReceberParaTeste.ObterTransferencia(ValorZerado), null, null, null);

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_enviar_os_cartoes_com_a_conta_contabil_do_cartao_no_sap()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var cartaoDaContaAReceber1 = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true);
        var cartaoDaContaAReceber2 = ObterCartao(5, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber1, cartaoDaContaAReceber2], null, null);
        var tipoDoCartao = ObterCampoDoTipoDoCartao("cr_Regular");
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Append(ObterCampoDosCartoes(
        [
            ObterCamposDoCartao(cartaoDaContaAReceber1, "1.01.05.01", tipoDoCartao),
            ObterCamposDoCartao(cartaoDaContaAReceber2, "1.01.05.02", tipoDoCartao)
        ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_atribuir_as_linhas_e_a_conta_contabil_do_sap_aos_cartoes()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null,
        [
            ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true),
            ObterCartao(5, TipoRecebimentoCartaoEnum.Regular, true)
        ], null, null);

        _repositorio.Incluir(conta, null);

        // After inclusion the cards are expected to be numbered 0 and 1 in list order and to carry
        // the SAP accounts in CreditAcct.
        Assert.Equal(
        [
            0,
            1
        ], conta.CartoesCredito.Select(c => c.LinhaId));
        Assert.Equal(
        [
            "1.01.05.01",
            "1.01.05.02"
        ], conta.CartoesCredito.Select(c => c.CreditAcct));
    }

    [Fact]
    public void Nao_deve_consultar_os_cartoes_do_sap_quando_a_conta_nao_tem_cartoes()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);

        _repositorio.Incluir(conta, null);

        // With no cards, the SAP card lookup must never run.
        _cartoesDeCredito.Verify(x => x.ObterPor(It.IsAny<List<int>>()), Times.Never);
    }

    /// <summary>
    /// Capture modes map to card types: Regular to cr_Regular, ChipAndPin to cr_Telephone and
    /// Digitado to cr_InternetTransaction.
    /// </summary>
    [Theory]
    [InlineData(TipoRecebimentoCartaoEnum.Regular, "cr_Regular")]
    [InlineData(TipoRecebimentoCartaoEnum.ChipAndPin, "cr_Telephone")]
    [InlineData(TipoRecebimentoCartaoEnum.Digitado, "cr_InternetTransaction")]
    public void Deve_enviar_o_tipo_do_cartao_conforme_o_meio_de_captura(
        TipoRecebimentoCartaoEnum meioDeCaptura,
        string tipoDoCartao)
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var cartaoDaContaAReceber = ObterCartao(4, meioDeCaptura, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Append(ObterCampoDosCartoes(
        [
            ObterCamposDoCartao(cartaoDaContaAReceber, "1.01.05.01", ObterCampoDoTipoDoCartao(tipoDoCartao))
        ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Nao_deve_enviar_o_tipo_do_cartao_quando_o_meio_de_captura_nao_e_identificado()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var cartaoDaContaAReceber = ObterCartao(4, MeioDeCapturaInexistente, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        // An unmapped capture mode is expected to give the card fields with an empty extra list,
        // meaning no card-type field at all.
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Append(ObterCampoDosCartoes(
        [
            ObterCamposDoCartao(cartaoDaContaAReceber, "1.01.05.01", [])
        ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Nao_deve_enviar_a_divisao_de_pagamentos_quando_o_cartao_nao_gera_comprovantes()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // The card is built with the receipts flag off. The payload is expected to hold only the
        // fields ObterCamposDoCartao lists with the cr_Regular type, with no payment-split entry.
        var cartaoDaContaAReceber = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, NaoGeraComprovantes);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Append(ObterCampoDosCartoes(
        [
            ObterCamposDoCartao(cartaoDaContaAReceber, "1.01.05.01", ObterCampoDoTipoDoCartao("cr_Regular"))
        ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_lancar_excecao_quando_o_cartao_nao_existe_no_sap()
    {
        var codigoDoCartao = 77;
        var cartaoDaContaAReceber = ObterCartao(codigoDoCartao, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        // Card 77 is not among the cards the mock returns, so inclusion is expected to fail with
        // the default error code and a not-found message naming 77. The same text is also recorded
        // on the account.
        var mensagemEsperada = ObterMensagemComCodigoDoErro(CodigoDoErroPadrao, ObterMensagemDeCartaoNaoEncontrado(codigoDoCartao));

        var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, CodigoDoErroPadrao, excecao, conta);
    }

    [Fact]
    public void Deve_enviar_os_cheques_com_a_conta_do_cheque_e_os_campos_de_usuario()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var cheque = DadosDeContaReceberParaTeste.ObterCheque(true, new decimal(200.5), "Cheque de teste", "001", "12345", "0001", "1.01.01.03",
            DadosDeContaReceberParaTeste.ObterCamposDeUsuario(
            [
                (CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto),
                (CampoDeUsuarioNumerico, ValorDoCampoDeUsuarioNumerico),
                (CampoDeUsuarioNulo, null)
            ]));
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, null, [cheque], null);
        // Expected order is header, then the cheque account field, then the cheque list. Of the
        // three user fields only text and number appear, the number as "1.5", and the null one is
        // dropped.
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer")
            .Append(ObterCampoDaContaDoCheque(conta))
            .Append(ObterCampoDosCheques(
            [
                ObterCamposDoCheque(cheque,
                [
                    (CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto),
                    (CampoDeUsuarioNumerico, ValorDoCampoDeUsuarioNumericoEnviado)
                ])
            ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Nao_deve_enviar_o_indicador_de_cheque_manual_quando_o_cheque_nao_e_manual()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // The cheque is built with the manual flag off. ObterCamposDoCheque receives that same
        // cheque, so the expected fields follow that flag.
        var cheque = DadosDeContaReceberParaTeste.ObterCheque(false, new decimal(200.5), "Cheque de teste", "001", "12345", "0001", "1.01.01.03", null);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, null, [cheque], null);
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer")
            .Append(ObterCampoDaContaDoCheque(conta))
            .Append(ObterCampoDosCheques(
            [
                ObterCamposDoCheque(cheque)
            ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Nao_deve_enviar_o_cheque_sem_informacoes()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var cheque = DadosDeContaReceberParaTeste.ObterCheque(true, new decimal(200.5), "Cheque de teste", "001", "12345", "0001", "1.01.01.03", null);
        // The empty cheque is dropped from the list while the filled one is sent, and the cheque
        // account field still comes first.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, null,
        [
            ObterChequeSemInformacoes(),
            cheque
        ], null);
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer")
            .Append(ObterCampoDaContaDoCheque(conta))
            .Append(ObterCampoDosCheques(
            [
                ObterCamposDoCheque(cheque)
            ])).ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_enviar_apenas_a_conta_do_cheque_quando_nenhum_cheque_tem_informacoes()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, null,
            [ObterChequeSemInformacoes()], null);
        // Even when every cheque is empty, the cheque account field is still expected, with no
        // cheque list after it.
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer")
            .Append(ObterCampoDaContaDoCheque(conta))
            .ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterContasSemCheques), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
    public void Nao_deve_enviar_os_cheques_quando_nao_sao_informados(ContaReceber conta)
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // ContaContabil is cleared so that no cash fields appear and only the header remains.
        conta.ContaContabil = null;

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_enviar_o_pagamento_por_conta_com_o_valor_pago()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Conta, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        // For an account-type payment, the cash fields are followed by an account line whose
        // amount equals the paid value, 150.75.
        var camposEsperados = ObterCamposIniciais(conta, "rAccount")
            .Concat(ObterCamposDoDinheiro("1.01.01.01", new decimal(150.75)))
            .Append(ObterCampoDasContas(conta, new decimal(150.75)))
            .ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_enviar_o_pagamento_por_conta_com_a_soma_dos_valores_dos_cartoes()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var cartaoDaContaAReceber1 = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true);
        var cartaoDaContaAReceber2 = ObterCartao(5, TipoRecebimentoCartaoEnum.Regular, true);
        // The paid value is zero here, so there are no cash fields. The account line amount is the
        // sum of the two cards' received amounts.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Conta, "1.01.01.01", ValorZerado, null, ValorZerado, null, [cartaoDaContaAReceber1, cartaoDaContaAReceber2], null, null);
        var tipoDoCartao = ObterCampoDoTipoDoCartao("cr_Regular");
        var camposEsperados = ObterCamposIniciais(conta, "rAccount")
            .Append(ObterCampoDosCartoes(
            [
                ObterCamposDoCartao(cartaoDaContaAReceber1, "1.01.05.01", tipoDoCartao),
                ObterCamposDoCartao(cartaoDaContaAReceber2, "1.01.05.02", tipoDoCartao)
            ]))
            .Append(ObterCampoDasContas(conta, cartaoDaContaAReceber1.ValorRecebido + cartaoDaContaAReceber2.ValorRecebido))
            .ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Nao_deve_enviar_o_pagamento_por_conta_sem_conta_contabil_e_sem_valor_pago()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        // With no means of payment, no account line is sent either.
        var conta = ObterContaSemFormasDePagamento(ContaReceberTipoEnum.Conta);

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rAccount"), json);
    }

    /// <summary>
    /// Document object maps to invoice type. Invoices, down payments and journal entries send the
    /// installment. Credit notes (it_CredItnote) do not, nor do received payments, which also map
    /// to it_JournalEntry.
    /// </summary>
    [Theory]
    [InlineData(ObjetoDeDocumentoEnum.Fatura, "it_Invoice", EnviaParcela)]
    [InlineData(ObjetoDeDocumentoEnum.Adiantamento, "it_DownPayment", EnviaParcela)]
    [InlineData(ObjetoDeDocumentoEnum.LancamentoContabil, "it_JournalEntry", EnviaParcela)]
    [InlineData(ObjetoDeDocumentoEnum.NotaCredito, "it_CredItnote", NaoEnviaParcela)]
    [InlineData(ObjetoDeDocumentoEnum.RecebimentoEfetuado, "it_JournalEntry", NaoEnviaParcela)]
    public void Deve_enviar_as_notas_conforme_o_tipo_do_documento(
        ObjetoDeDocumentoEnum tipoDoDocumento,
        string tipoDaNota,
        bool enviaParcela)
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var nota = DadosDeContaReceberParaTeste.ObterNota(tipoDoDocumento, 500, 2, null);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, null, null, [nota]);
        // Cost-centre fields for the note come from the account and follow the note's own fields.
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer")
            .Append(ObterCampoDasNotas(ObterCamposDaNota(nota, tipoDaNota, enviaParcela, ObterCamposDosCentrosDeCusto(conta))))
            .ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Fact]
    public void Deve_enviar_os_campos_de_usuario_das_notas()
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        var nota = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Fatura, 500, 2, DadosDeContaReceberParaTeste.ObterCamposDeUsuario(
        [
            (CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto),
            (CampoDeUsuarioNumerico, ValorDoCampoDeUsuarioNumerico),
            (CampoDeUsuarioNulo, null)
        ]));
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, null, new decimal(150.75), null, ValorZerado, null, null, null, [nota]);
        // Same user-field rule as for cheques: text is kept, the number is sent as "1.5" and the
        // null field is dropped. They come after the cost-centre fields.
        var camposEsperados = ObterCamposIniciais(conta, "rCustomer").Append(ObterCampoDasNotas(ObterCamposDaNota(nota, "it_Invoice", EnviaParcela,
                                                                                                     ObterCamposDosCentrosDeCusto(conta),
                                                                                                     [
                                                                                                           (CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto),
                                                                                                           (CampoDeUsuarioNumerico, ValorDoCampoDeUsuarioNumericoEnviado)
                                                                                                     ])))
        .ToList();

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterContasSemNotas), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
    public void Nao_deve_enviar_as_notas_quando_nao_sao_informadas(ContaReceber conta)
    {
        using var serviceLayer = IniciarServiceLayerComInclusaoBemSucedida();
        conta.ContaContabil = null;

        _repositorio.Incluir(conta, null);

        var json = ObterPagamentoEnviado(serviceLayer);
        ValidarJson(ObterCamposIniciais(conta, "rCustomer"), json);
    }

    [Fact]
    public void Deve_lancar_excecao_com_a_mensagem_da_service_layer_quando_a_inclusao_falha()
    {
        using var serviceLayer = IniciarServiceLayer();
        // The mock answers 400 with a Service Layer error body. The expected message is that text
        // combined with the default code by ObterMensagemComCodigoDoErro.
        serviceLayer.ConfigurarResposta(MetodoPost, RecursoDeContasAReceber, CodigoDeRequisicaoInvalida, ObterRespostaDeErroDaServiceLayer("Parceiro invalido"));
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        var mensagemEsperada = ObterMensagemComCodigoDoErro(CodigoDoErroPadrao, "Parceiro invalido");

        var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, CodigoDoErroPadrao, excecao, conta);
    }

    [Fact]
    public void Deve_lancar_excecao_quando_o_tipo_da_conta_nao_e_suportado()
    {
        // Type 99 is expected to fail, and this test starts no mock server. The expected message
        // and code are the message and HResult of the exception ObterExcecaoDeTipoNaoSuportado
        // builds.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(TipoDeContaAReceberInexistente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        var excecaoEsperada = ObterExcecaoDeTipoNaoSuportado(TipoDeContaAReceberInexistente);
        var mensagemEsperada = ObterMensagemComCodigoDoErro(excecaoEsperada.HResult, excecaoEsperada.Message);

        var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, excecaoEsperada.HResult, excecao, conta);
    }

    [Fact]
    public void Deve_lancar_excecao_quando_a_conta_incluida_nao_e_encontrada_no_sap()
    {
        // The table is emptied and nothing is seeded. After the POST succeeds the created payment
        // cannot be found, and the null-reference exception's code and message are expected on the
        // account.
        _banco.LimparTabela(TabelaContaAReceber);
        using var serviceLayer = IniciarServiceLayer();
        serviceLayer.ConfigurarResposta(MetodoPost, RecursoDeContasAReceber, CodigoDeCriado, new { DocEntry = 3501 });
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        var excecaoEsperada = DadosDeContaReceberDaServiceLayerParaTeste.ObterExcecaoDeReferenciaNula();
        var mensagemEsperada = ObterMensagemComCodigoDoErro(excecaoEsperada.HResult, excecaoEsperada.Message);

        var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, excecaoEsperada.HResult, excecao, conta);
    }

    [Fact]
    public void Deve_ignorar_o_aviso_de_orcamento_quando_o_parametro_permite()
    {
        var repositorio = CriarRepositorio(ObterParametroGeral(IgnoraAvisoDeOrcamento));
        // The card lookup throws the budget exception and no mock server is started. Because the
        // parameter allows it, Incluir returns normally.
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Throws(DadosDeContaReceberDaServiceLayerParaTeste.ObterExcecaoDeOrcamento());
        var conta = DadosDeContaReceberDaServiceLayerParaTeste.ObterContaIgualAoBanco();

        repositorio.Incluir(conta, null);

        ValidarAvisoDeOrcamentoIgnorado(conta);
    }

    [Fact]
    public void Deve_ignorar_o_aviso_de_orcamento_da_excecao_agregada_quando_o_parametro_permite()
    {
        var repositorio = CriarRepositorio(ObterParametroGeral(IgnoraAvisoDeOrcamento));
        // Same outcome when the budget exception arrives wrapped in an AggregateException.
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Throws(DadosDeContaReceberDaServiceLayerParaTeste.ObterExcecaoAgregadaDeOrcamento());
        var conta = DadosDeContaReceberDaServiceLayerParaTeste.ObterContaIgualAoBanco();

        repositorio.Incluir(conta, null);

        ValidarAvisoDeOrcamentoIgnorado(conta);
    }

    [Fact]
    public void Deve_lancar_excecao_de_orcamento_quando_o_parametro_nao_permite()
    {
        // _repositorio was built with false, so the same budget exception comes out as Exception.
        // The account holds code -10 and the message.
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Throws(DadosDeContaReceberDaServiceLayerParaTeste.ObterExcecaoDeOrcamento());
        var cartaoDaContaAReceber = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        var mensagemEsperada = ObterMensagemComCodigoDoErro(-10, "O valor excede o orçamento anual para a conta");

        var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, -10, excecao, conta);
    }

    [Fact]
    public void Deve_lancar_excecao_de_orcamento_quando_os_parametros_gerais_nao_existem()
    {
        // A null ParametroGeral behaves like the disallowing parameter.
        var repositorio = CriarRepositorio(null);
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Throws(DadosDeContaReceberDaServiceLayerParaTeste.ObterExcecaoDeOrcamento());
        var cartaoDaContaAReceber = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        var mensagemEsperada = ObterMensagemComCodigoDoErro(-10, "O valor excede o orçamento anual para a conta");

        var excecao = Record.Exception(() => repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, -10, excecao, conta);
    }

    [Fact]
    public void Nao_deve_reconhecer_o_aviso_de_orcamento_da_excecao_da_service_layer_porque_usa_o_tipo_da_mensagem()
    {
        var repositorio = CriarRepositorio(ObterParametroGeral(IgnoraAvisoDeOrcamento));
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Throws(DadosDeContaReceberDaServiceLayerParaTeste.ObterExcecaoDaServiceLayerDeOrcamento());
        var cartaoDaContaAReceber = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);
        // The expected message is the full type name of SLErrorMessage, not the budget text. The
        // budget check therefore does not match, and the exception propagates even though the
        // parameter allows ignoring it.
        var mensagemEsperada = ObterMensagemComCodigoDoErro(-10, typeof(SLErrorMessage).FullName!);

        var excecao = Record.Exception(() => repositorio.Incluir(conta, null));

        ValidarExcecaoDaInclusao(mensagemEsperada, -10, excecao, conta);
    }

    [Fact]
    public void Deve_lancar_excecao_de_argumento_nulo_quando_a_excecao_agregada_nao_tem_excecao_interna()
    {
        _cartoesDeCredito.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Throws(ObterExcecaoAgregadaSemExcecaoInterna());
        var cartaoDaContaAReceber = ObterCartao(4, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartaoDaContaAReceber], null, null);

        var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

        // An AggregateException without an inner exception is expected to surface as
        // ArgumentNullException. The account's error code and message stay untouched.
        Assert.IsType<ArgumentNullException>(excecao);
        Assert.Equal(0, conta.CodigoDoErro);
        Assert.Null(conta.MensagemExcessao);
    }

    [Fact]
    public void Deve_cancelar_na_service_layer_o_pagamento_pelo_numero_do_documento()
    {
        // The cancel resource embeds DocNumero, giving IncomingPayments(3502)/Cancel.
        var recursoDeCancelamento = $"{RecursoDeContasAReceber}(3502){SufixoDoCancelamento}";
        using var serviceLayer = IniciarServiceLayer();
        serviceLayer.ConfigurarResposta(MetodoPost, recursoDeCancelamento, CodigoDeSucessoSemConteudo);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        conta.DocNumero = 3502;

        _repositorio.Cancelar(conta, null);

        var chamadas = serviceLayer.Server.LogEntries.Where(l => l.RequestMessage.Path == $"{CaminhoDaServiceLayer}{recursoDeCancelamento}" && l.RequestMessage.Method == MetodoPost);
        Assert.Single(chamadas);
    }

    [Fact]
    public void Deve_lancar_excecao_quando_a_service_layer_recusa_o_cancelamento()
    {
        var recursoDeCancelamento = $"{RecursoDeContasAReceber}(3502){SufixoDoCancelamento}";
        using var serviceLayer = IniciarServiceLayer();
        serviceLayer.ConfigurarResposta(MetodoPost, recursoDeCancelamento, CodigoDeRequisicaoInvalida, ObterRespostaDeErroDaServiceLayer("Parceiro invalido"));
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        conta.DocNumero = 3502;

        var excecao = Record.Exception(() => _repositorio.Cancelar(conta, null));

        // Unlike inclusion failures, a refused cancel is expected as an AggregateException
        // wrapping the SLException that carries the Service Layer's text. No error fields are
        // checked on the account.
        Assert.IsType<AggregateException>(excecao);
        Assert.IsType<SLException>(excecao.InnerException);
        Assert.Equal("Parceiro invalido", excecao.InnerException.Message);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterMensagensDeOrcamento), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
    public void Deve_reconhecer_a_mensagem_de_orcamento_quando_o_parametro_permite(string mensagemDeOrcamento)
    {
        var repositorio = CriarRepositorio(ObterParametroGeral(IgnoraAvisoDeOrcamento));
        // The message passed in already holds the code added by ObterMensagemComCodigoDoErro. The
        // budget wording is therefore expected to be found inside a longer string.
        var mensagem = ObterMensagemComCodigoDoErro(-10, mensagemDeOrcamento);

        var validacao = repositorio.ValidaMensagemOrcamento(mensagem);

        Assert.True(validacao);
    }

    [Fact]
    public void Nao_deve_reconhecer_mensagem_que_nao_e_de_orcamento()
    {
        var repositorio = CriarRepositorio(ObterParametroGeral(IgnoraAvisoDeOrcamento));

        var validacao = repositorio.ValidaMensagemOrcamento("Parceiro invalido");

        Assert.False(validacao);
    }

    [Fact]
    public void Nao_deve_reconhecer_a_mensagem_de_orcamento_quando_o_parametro_nao_permite()
    {
        // _repositorio was built with false, so even the exact budget wording is rejected.
        var validacao = _repositorio.ValidaMensagemOrcamento("O valor excede o orçamento anual para a conta");

        Assert.False(validacao);
    }

    [Fact]
    public void Nao_deve_reconhecer_a_mensagem_de_orcamento_quando_os_parametros_gerais_nao_existem()
    {
        var repositorio = CriarRepositorio(null);

        var validacao = repositorio.ValidaMensagemOrcamento("O valor excede o orçamento anual para a conta");

        Assert.False(validacao);
    }

    [Fact]
    public void Deve_enviar_apenas_os_campos_sempre_enviados_na_atualizacao_de_conta_igual_ao_banco()
    {
        // Update path: ObterJson gets the account, its database copy and true. With equal copies,
        // only DocType, the cash account, the always-sent card fields and each note's InvoiceType
        // are expected.
        var conta = DadosDeContaReceberDaServiceLayerParaTeste.ObterContaIgualAoBanco();
        var contaDoBanco = DadosDeContaReceberDaServiceLayerParaTeste.ObterContaIgualAoBanco();
        var cartao = conta.CartoesCredito.First();
        var camposEsperados = new List<(string, object)>
        {
            ("DocType", "rCustomer"),
            ObterCampoDaContaDoDinheiro("1.01.01.01"),
            ObterCampoDosCartoes(
            [
                ObterCamposSempreEnviadosDoCartao(cartao, "cr_Regular")
            ]),
            ObterCampoDasNotas(
            [
                [("InvoiceType", "it_Invoice")]
            ])
        };

        var json = InvocarObterJson(conta, contaDoBanco, EhAtualizacao);

        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterChequesDoBancoComUmaChaveDiferente), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Deve_enviar_todos_os_campos_do_cheque_quando_a_chave_difere_da_do_banco(ContaAReceberCheque chequeDoBanco)
    {
        // Each data row changes one key field of the stored cheque, making it a different cheque.
        // All of its fields are then expected, as on insertion.
        var cheque = DadosDeContaReceberParaTeste.ObterCheque(true, new decimal(200.5), "Cheque de teste", "001", "12345", "0001", "1.01.01.03", null);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, [cheque], null);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, [chequeDoBanco], null);
        var camposEsperados = new List<(string, object)>
        {
            ("DocType", "rCustomer"),
            ObterCampoDaContaDoDinheiro("1.01.01.01"),
            ObterCampoDosCheques(
            [
                ObterCamposDoCheque(cheque)
            ])
        };

        var json = InvocarObterJson(conta, contaDoBanco, EhAtualizacao);

        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterCartoesDoBancoComUmaChaveDiferente), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Deve_enviar_todos_os_campos_do_cartao_quando_a_chave_difere_da_do_banco(ContaReceberCartao cartaoDoBanco)
    {
        var conta1Numero = 1;
        var cartao = DadosDeContaReceberParaTeste.ObterCartao(conta1Numero, TipoRecebimentoCartaoEnum.Regular, true, "COMP001");
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartao], null, null);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, [cartaoDoBanco], null, null);
        var camposEsperados = new List<(string, object)>
        {
            ("DocType", "rCustomer"),
            ObterCampoDaContaDoDinheiro("1.01.01.01"),
            ObterCampoDosCartoes(
            [
                ObterCamposDoCartao(cartao, "1.01.03.01", ObterCampoDoTipoDoCartao("cr_Regular"))
            ])
        };

        var json = InvocarObterJson(conta, contaDoBanco, EhAtualizacao);

        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterNotasDoBancoComUmaChaveDiferente), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Deve_enviar_todos_os_campos_da_nota_quando_a_chave_difere_da_do_banco(ContaReceberNota notaDoBanco)
    {
        var nota = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Fatura, 500, 2, null);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, [nota]);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, [notaDoBanco]);
        // The note is expected with all of its fields and an empty cost-centre list.
        var camposEsperados = new List<(string, object)>
        {
            ("DocType", "rCustomer"),
            ObterCampoDaContaDoDinheiro("1.01.01.01"),
            ObterCampoDasNotas(
            [
                ObterCamposDaNota(nota, "it_Invoice", EnviaParcela, [])
            ])
        };

        var json = InvocarObterJson(conta, contaDoBanco, EhAtualizacao);

        ValidarJson(camposEsperados, json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterContasNulasOuSemCheques), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
    public void Nao_deve_preencher_os_cheques_quando_a_conta_ou_os_cheques_nao_sao_informados(ContaReceber? conta)
    {
        // conta! only silences the nullable warning, and null really is passed through reflection.
        // The payment object filled by the method is expected to serialize to an empty JSON
        // object.
        var json = InvocarPreenchimento(MetodoQuePreencheOsCheques, conta!);

        ValidarJson([], json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterContasNulasOuSemNotas), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
    public void Nao_deve_preencher_as_notas_quando_a_conta_ou_as_notas_nao_sao_informadas(ContaReceber? conta)
    {
        var json = InvocarPreenchimento(MetodoQuePreencheAsNotas, conta!);

        ValidarJson([], json);
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterContasSemItemDeFormulario), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
    public void Nao_deve_atualizar_o_lancamento_quando_a_conta_ou_o_item_de_formulario_nao_sao_informados(ContaReceber? conta)
    {
        var empresaLocal = DadosDeContaReceberDaServiceLayerParaTeste.ObterEmpresaLocal(_companyDb);

        // When the account or its form item is missing, neither journal entries nor accounting
        // accounts may be touched.
        InvocarAtualizarItemDeFormulario(conta!, empresaLocal);

        _lancamentosContabeis.VerifyNoOtherCalls();
        _contasContabeis.VerifyNoOtherCalls();
    }

    /// <summary>
    /// Uses the shared mocks plus a fresh general-parameters mock returning the given value, which
    /// may be null. ActivatorUtilities fills constructor parameters from these arguments by type
    /// and resolves any others from the fixture's provider.
    /// </summary>
    private TodosOsContasAReceberDoSapSl CriarRepositorio(ParametroGeral? parametroGeral)
    {
        var todosOsParametrosGerais = new Mock<ITodosOsParametrosGerais>();
        todosOsParametrosGerais.Setup(x => x.Obter()).Returns(parametroGeral);
        return ActivatorUtilities.CreateInstance<TodosOsContasAReceberDoSapSl>(
            _provider,
            _serviceLayerApi.Object,
            _versaoDoSap.Object,
            _cartoesDeCredito.Object,
            todosOsParametrosGerais.Object,
            _lancamentosContabeis.Object,
            _contasContabeis.Object);
    }

    private ServiceLayerMockServer IniciarServiceLayer()
    {
        // Each call starts a new mock server and sets up the API mock to return a connection to it
        // for any connection-string argument. The caller disposes the server with using.
        var serviceLayer = new ServiceLayerMockServer();
        _serviceLayerApi.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>())).Returns(new SLConnection(
            serviceLayer.ServiceLayerRoot,
            BancoDaEmpresaNaServiceLayer,
            UsuarioDaServiceLayer,
            SenhaDaServiceLayer));
        return serviceLayer;
    }

    private ServiceLayerMockServer IniciarServiceLayerComInclusaoBemSucedida()
    {
        // Seeding first provides the ORCT row the repository reads back after the POST. DocEntry
        // 3501 in the response differs from the seeded 7801, which lets tests tell where the
        // numbers come from.
        SemearContaGravadaNoSap(DadosDeContaReceberParaTeste.DataDoDocumento);
        var serviceLayer = IniciarServiceLayer();
        serviceLayer.ConfigurarResposta(MetodoPost, RecursoDeContasAReceber, CodigoDeCriado, new { DocEntry = 3501 });
        return serviceLayer;
    }

    private void SemearContaGravadaNoSap(DateTime dataDoDocumento)
    {
        // Clearing first leaves exactly one row in the table, whatever earlier tests stored.
        _banco.LimparTabela(TabelaContaAReceber);
        _banco.Inserir(TabelaContaAReceber, ObterContaGravadaNoSap(dataDoDocumento));
    }

    private static JsonElement ObterPagamentoEnviado(ServiceLayerMockServer serviceLayer)
    {
        // Takes the last logged request whose path ends with the resource name, which is the
        // create POST. A cancel path ends with /Cancel and is not picked.
        var chamada = serviceLayer.Server.LogEntries.Last(chamada => chamada.RequestMessage.Path.EndsWith(RecursoDeContasAReceber));
        return JsonDocument.Parse(chamada.RequestMessage.Body!).RootElement;
    }

    private JsonElement InvocarObterJson(ContaReceber conta, ContaReceber contaDoBanco, bool ehAtualizacao)
    {
        // ObterJson returns the payment object, serialized here with default JsonSerializer
        // options so ValidarJson can compare it like an HTTP body.
        var metodo = typeof(TodosOsContasAReceberDoSapSl).GetMethod(MetodoQueMontaOJson, BindingFlags.Instance | BindingFlags.NonPublic)!;
        var pagamento = metodo.Invoke(_repositorio, [conta, contaDoBanco, ehAtualizacao])!;
        return JsonSerializer.SerializeToElement(pagamento);
    }

    private JsonElement InvocarPreenchimento(string nomeDoMetodo, ContaReceber conta)
    {
        var metodo = typeof(TodosOsContasAReceberDoSapSl).GetMethod(nomeDoMetodo, BindingFlags.Instance | BindingFlags.NonPublic)!;
        // The payment instance is created from the type of the method's first parameter, which
        // needs a public parameterless constructor. The other arguments are the account under test
        // and a fixed database copy.
        var pagamento = Activator.CreateInstance(metodo.GetParameters().First().ParameterType)!;
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(ContaReceberTipoEnum.Cliente, "1.01.01.01", new decimal(150.75), null, ValorZerado, null, null, null, null);
        metodo.Invoke(_repositorio, [pagamento, conta, contaDoBanco]);
        return JsonSerializer.SerializeToElement(pagamento);
    }

    private void InvocarAtualizarItemDeFormulario(ContaReceber conta, EmpresaLocal empresaLocal)
    {
        var metodo = typeof(TodosOsContasAReceberDoSapSl).GetMethod(MetodoQueAtualizaOItemDeFormulario, BindingFlags.Instance | BindingFlags.NonPublic)!;
        metodo.Invoke(_repositorio, [conta, empresaLocal]);
    }

    private static void ValidarJson(
        List<(string, object)> camposEsperados,
        JsonElement json)
    {
        // Two ordered comparisons: names first, so a missing, extra or reordered field fails. Then
        // each value's raw JSON is compared with the expected value serialized by default options,
        // so 150.75 must appear as 150.75 and "1.5" as a quoted string.
        var campos = json.EnumerateObject().ToList();
        Assert.Equal(camposEsperados.Select(c => c.Item1), campos.Select(c => c.Name));
        Assert.Equal(camposEsperados.Select(c => JsonSerializer.Serialize(c.Item2)), campos.Select(c => c.Value.GetRawText()));
    }

    private static void ValidarExcecaoDaInclusao(
        string mensagemEsperada,
        int codigoDoErro,
        Exception excecao,
        ContaReceber conta)
    {
        // IsType requires exactly System.Exception, not a subclass. The same message must be on
        // the exception and on the account, and the error code is compared as text after
        // ObterCodigoDoErroSemSinal.
        Assert.IsType<Exception>(excecao);
        Assert.Equal(mensagemEsperada, excecao.Message);
        Assert.Equal(mensagemEsperada, conta.MensagemExcessao);
        Assert.Equal(ObterCodigoDoErroSemSinal(codigoDoErro), conta.CodigoDoErro.ToString());
    }

    private static void ValidarAvisoDeOrcamentoIgnorado(ContaReceber conta)
    {
        // Numbers stay 0 because nothing was created, the error code stays 0, and the budget
        // message with code -10 is stored.
        Assert.Equal(0, conta.DocNumero);
        Assert.Equal(0, conta.NumeroInterno);
        Assert.Equal(0, conta.CodigoDoErro);
        Assert.Equal(ObterMensagemComCodigoDoErro(-10, "O valor excede o orçamento anual para a conta"), conta.MensagemExcessao);
    }

    private static void ValidarContaReceber(ContaReceber contaEsperada, ContaReceber? contaDoBanco)
    {
        // Compares header fields one by one. The credit cards, cheques and notes of the two
        // accounts are not checked here.
        Assert.Equal(contaEsperada.NumeroInterno, contaDoBanco.NumeroInterno);
        Assert.Equal(contaEsperada.DocNumero, contaDoBanco.DocNumero);
        Assert.Equal(contaEsperada.TipoDocumento, contaDoBanco.TipoDocumento);
        Assert.Equal(contaEsperada.ContaContabil, contaDoBanco.ContaContabil);
        Assert.Equal(contaEsperada.ContaContabilDinheiro, contaDoBanco.ContaContabilDinheiro);
        Assert.Equal(contaEsperada.ParceiroCodigo, contaDoBanco.ParceiroCodigo);
        Assert.Equal(contaEsperada.ParceiroNome, contaDoBanco.ParceiroNome);
        Assert.Equal(contaEsperada.ValorPago, contaDoBanco.ValorPago);
        Assert.Equal(contaEsperada.ValorPagamentoDinheiro, contaDoBanco.ValorPagamentoDinheiro);
        Assert.Equal(contaEsperada.ValorTotal, contaDoBanco.ValorTotal);
        Assert.Equal(contaEsperada.DataVencimento, contaDoBanco.DataVencimento);
        Assert.Equal(contaEsperada.DataLancamento, contaDoBanco.DataLancamento);
        Assert.Equal(contaEsperada.DataDocumento, contaDoBanco.DataDocumento);
        Assert.Equal(contaEsperada.FilialCodigo, contaDoBanco.FilialCodigo);
        Assert.Equal(contaEsperada.Projeto, contaDoBanco.Projeto);
        Assert.Equal(contaEsperada.ObservacaoDiario, contaDoBanco.ObservacaoDiario);
        Assert.Equal(contaEsperada.TransacaoId, contaDoBanco.TransacaoId);
        Assert.Equal(contaEsperada.BoletoNumero, contaDoBanco.BoletoNumero);
        Assert.Equal(contaEsperada.ChaveBoleto, contaDoBanco.ChaveBoleto);
        Assert.Equal(contaEsperada.Moeda, contaDoBanco.Moeda);
    }
}
