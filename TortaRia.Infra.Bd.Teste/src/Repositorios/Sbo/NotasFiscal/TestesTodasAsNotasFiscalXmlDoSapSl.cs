using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using Flurl.Http.Testing;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NotasFiscal;

// Esta collection compartilha o mesmo banco logico de testes com TestesMigracoesERepositorios.
// Isso evita corrida de dados ou schema causada por xunit paralelo entre classes diferentes.
[Collection("TestesMigracoesERepositorios")]
public class TestesTodasAsNotasFiscalXmlDoSapSl
{
    // Constantes da service layer usadas para montar o caminho que sera simulado pelo Flurl.
    // O endereco fica local e deterministico, nunca chegando na rede.
    private const string RaizDaServiceLayer = "https://servicelayer.teste/b1s/v1";
    /// <summary>
    /// The bank, user and password only feed the SLConnection constructor. The login is answered by
    /// the fake response, so they are never validated.
    /// </summary>
    private const string BancoDaEmpresaNaServiceLayer = "BancoDeTeste";
    private const string UsuarioDaServiceLayer = "manager";
    private const string SenhaDaServiceLayer = "sap@123";
    private const string SessaoDaServiceLayer = "SessaoDeTeste";
    /// <summary>
    /// Session lifetime returned in the fake login, long enough that no test triggers a renewal.
    /// </summary>
    private const int TempoDaSessaoEmMinutos = 30;
    /// <summary>
    /// 400 is used instead of 401 so the library does not treat the error as an expired session and
    /// log in again.
    /// </summary>
    private const int StatusDeRequisicaoInvalida = 400;
    /// <summary>
    /// Error code and language only fill the envelope. The tests check only the description.
    /// </summary>
    private const int CodigoDoErroDaServiceLayer = -5002;
    private const string DescricaoDoErroDaServiceLayer = "Falha simulada na service layer";
    private const string IdiomaDoErroDaServiceLayer = "en-us";

    // Recurso de notas fiscais da service layer usado na comparacao do caminho.
    private const string RecursoDeNotasFiscais = "Invoices";

    // Formato de data esperado pelo odata da service layer (yyyy-MM-dd).
    private const string FormatoDeDataDaServiceLayer = "yyyy-MM-dd";

    // Valores esperados no json enviado a service layer.
    private const int ObjetoNotaFiscalDeSaida = 13;
    /// <summary>
    /// The service layer enum values are compared as text, so the payload must serialize enums as
    /// strings, not numbers.
    /// </summary>
    private const string TipoDeDocumentoDeItens = "dDocument_Items";
    private const string TipoDeDocumentoDeServico = "dDocument_Service";
    private const string SujeitoIrfSim = "tYES";

    // Tipos de referencia e tipo de operacao da extensao fiscal enviados como texto.
    private const string TipoDeImportacaoOuExportacao = "et_IpmortsOrExports";
    /// <summary>
    /// Reference object types are expected as enum names in text.
    /// </summary>
    private const string ReferenciaNotaFiscalDeSaida = "rot_SalesInvoice";
    private const string ReferenciaAdiantamentoDeCliente = "rot_DownPaymentIncoming";
    private const string ReferenciaLancamentoContabil = "rot_JournalEntry";
    private const string ReferenciaNotaDeCredito = "rot_SalesCreditNote";

    // Nomes dos campos do json enviado a service layer pelo repositorio.
    private const string CampoTipoDoObjeto = "ObjType";
    private const string CampoTipoDoDocumento = "DocType";
    private const string CampoDataDoDocumento = "DocDate";
    private const string CampoDataDeVencimento = "DocDueDate";
    private const string CampoCodigoDoParceiro = "CardCode";
    private const string CampoNomeDoParceiro = "CardName";
    private const string CampoComentarios = "Comments";
    private const string CampoDescontoPercentual = "DiscountPercent";
    private const string CampoObservacaoDoDiario = "JournalMemo";
    private const string CampoSequenciaCodigo = "SequenceCode";
    private const string CampoFilial = "BPL_IDAssignedToInvoice";
    private const string CampoCondicaoDePagamento = "PaymentGroupCode";
    private const string CampoFormaDePagamento = "PaymentMethod";
    private const string CampoContaControle = "ControlAccount";
    private const string CampoCodigoDoVendedor = "SalesPersonCode";
    private const string CampoMoeda = "DocCurrency";
    private const string CampoLinhas = "DocumentLines";
    private const string CampoDocumentoDaLinha = "DocEntry";
    private const string CampoNumeroDaLinha = "LineNum";
    private const string CampoCodigoDoItem = "ItemCode";
    private const string CampoDescricaoDoItem = "ItemDescription";
    private const string CampoQuantidade = "Quantity";
    private const string CampoPreco = "Price";
    private const string CampoContaRazao = "AccountCode";
    private const string CampoCodigoDoImposto = "TaxCode";
    private const string CampoUtilizacao = "Usage";
    private const string CampoTotalDaLinha = "LineTotal";
    private const string CampoSujeitoIrf = "WTLiable";
    private const string CampoExtensaoFiscal = "DocumentTaxExtension";
    private const string CampoUtilizacaoPrincipal = "MainUsage";
    /// <summary>
    /// Shares the name DocEntry with the line field, but it is read inside each
    /// DocumentTaxExtension element.
    /// </summary>
    private const string CampoDocumentoDaExtensaoFiscal = "DocEntry";
    private const string CampoTipoDeImportacaoOuExportacao = "ImportOrExportType";
    private const string CampoParcelas = "DocumentInstallments";
    private const string CampoVencimentoDaParcela = "DueDate";
    private const string CampoPercentualDaParcela = "Percentage";
    private const string CampoValorDaParcela = "Total";
    private const string CampoDespesas = "DocumentsAdditionalExpenses";
    private const string CampoCodigoDaDespesa = "ExpnsCode";
    /// <summary>
    /// Same JSON name as the line total, but it is read inside each expense element.
    /// </summary>
    private const string CampoTotalDaDespesa = "LineTotal";
    private const string CampoReferencias = "DocumentReferences";
    private const string CampoDocumentoDaReferencia = "RefDocEntr";
    private const string CampoTipoDaReferencia = "RefObjType";

    /// <summary>
    /// Resolved once per instance, so every test uses the same repository created with the
    /// fixture's provider.
    /// </summary>
    private readonly TodasAsNotasFiscalXmlDoSapSl _todasAsNotasFiscalXmlDoSapSl;
    private readonly MeldeVel.Dominio.ContextoDaAplicacao.IServiceLayerApi _serviceLayerApi;

    // Construtor injetado pelo Xunit a partir da fixture da collection.
    // Cria o Arrange comum de todos os testes: aplica as migracoes e resolve o sut e o mock da service layer.
    public TestesTodasAsNotasFiscalXmlDoSapSl(TesteFixture fixture)
    {
        // xUnit builds a new instance for each test, so the migrations run before every test. They
        // must therefore be safe to repeat on the same database.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        // The system under test and the service layer mock come from the same provider, so the
        // mock configured in the tests is the one the repository receives.
        _todasAsNotasFiscalXmlDoSapSl = fixture.Provider.GetRequiredService<TodasAsNotasFiscalXmlDoSapSl>();
        _serviceLayerApi = fixture.Provider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IServiceLayerApi>();
    }

    // Caminho feliz: valida que a service layer e chamada com a nota fiscal de saida e que o id do documento retornado e devolvido.
    [Fact]
    public void Deve_incluir_a_nota_fiscal_na_service_layer_e_retornar_o_documento_criado()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        var docEntryRetornado = _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        Assert.Equal(4321, docEntryRetornado);
        // Times(1) also catches a repeated POST, which would create the invoice twice.
        requisicoesSimuladas.ShouldHaveCalled($"{RaizDaServiceLayer}/{RecursoDeNotasFiscais}")
            .WithVerb(HttpMethod.Post)
            .Times(1);
    }

    // O objeto enviado como nota fiscal de saida deve ser o codigo do SAP para notas fiscais de saida (ObjType).
    [Fact]
    public void Deve_enviar_a_nota_fiscal_como_objeto_de_nota_fiscal_de_saida()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        Assert.Equal(ObjetoNotaFiscalDeSaida, notaFiscalEnviada.GetProperty(CampoTipoDoObjeto).GetInt32());
    }

    // Tipo de nota igual a itens deve ser enviado com o tipo de documento dos itens da service layer.
    [Fact]
    public void Deve_definir_o_tipo_do_documento_como_itens_quando_o_tipo_da_nota_for_itens()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
        // Zero is the value this test treats as the items note type.
        notaFiscalParaIncluir.TipoDeNota = 0;

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        Assert.Equal(TipoDeDocumentoDeItens, notaFiscalEnviada.GetProperty(CampoTipoDoDocumento).GetString());
    }

    // Qualquer tipo de nota diferente de itens deve ser enviado como documento de servico.
    [Fact]
    public void Deve_definir_o_tipo_do_documento_como_servico_para_qualquer_outro_tipo()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
        // 99 is an arbitrary value different from zero. It shows that any non-items type falls
        // into service, not just one specific code.
        notaFiscalParaIncluir.TipoDeNota = 99;

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        Assert.Equal(TipoDeDocumentoDeServico, notaFiscalEnviada.GetProperty(CampoTipoDoDocumento).GetString());
    }

    // Ao preencher o cabecalho, cada campo informado deve ser enviado com o nome e formato esperados.
    [Fact]
    public void Deve_enviar_todos_os_campos_do_cabecalho_informados()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalComCabecalhoCompleto(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        Assert.Equal(DadosDeNotaFiscalParaTeste.DataDoDocumento.ToString(FormatoDeDataDaServiceLayer),
            notaFiscalEnviada.GetProperty(CampoDataDoDocumento).GetString());
        Assert.Equal(DadosDeNotaFiscalParaTeste.DataDeVencimento.ToString(FormatoDeDataDaServiceLayer),
            notaFiscalEnviada.GetProperty(CampoDataDeVencimento).GetString());
        Assert.Equal("C000001", notaFiscalEnviada.GetProperty(CampoCodigoDoParceiro).GetString());
        Assert.Equal("Cliente Teste LTDA", notaFiscalEnviada.GetProperty(CampoNomeDoParceiro).GetString());
        Assert.Equal("Observacao de teste", notaFiscalEnviada.GetProperty(CampoComentarios).GetString());
        // Exact double comparison works because 5.50 round-trips through JSON without loss.
        Assert.Equal(5.50, notaFiscalEnviada.GetProperty(CampoDescontoPercentual).GetDouble());
        Assert.Equal("Diario de teste", notaFiscalEnviada.GetProperty(CampoObservacaoDoDiario).GetString());
        // SequenceCode, branch, payment group and salesperson are sent as JSON numbers. GetInt32
        // would throw on a string.
        Assert.Equal(55, notaFiscalEnviada.GetProperty(CampoSequenciaCodigo).GetInt32());
        Assert.Equal(3, notaFiscalEnviada.GetProperty(CampoFilial).GetInt32());
        Assert.Equal(7, notaFiscalEnviada.GetProperty(CampoCondicaoDePagamento).GetInt32());
        // The payment method goes out as a JSON string, even though it holds digits.
        Assert.Equal("30", notaFiscalEnviada.GetProperty(CampoFormaDePagamento).GetString());
        Assert.Equal("1.01.01", notaFiscalEnviada.GetProperty(CampoContaControle).GetString());
        Assert.Equal(12, notaFiscalEnviada.GetProperty(CampoCodigoDoVendedor).GetInt32());
    }

    // Regra: valor opcional nulo ou vazio nao deve ser enviado, para o sap nao assumir valor implicito.
    [Fact]
    public void Nao_deve_enviar_os_campos_do_cabecalho_nao_informados()
    {
        // Arrange - nota padrao so com o obrigatorio, sem comentario, desconto, condicao de pagamento, moeda ou vendedor.
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // Absence is checked with TryGetProperty because sending null or an empty value would
        // already count as informing the field.
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoComentarios, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoDescontoPercentual, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoObservacaoDoDiario, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoSequenciaCodigo, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoCondicaoDePagamento, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoFormaDePagamento, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoContaControle, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoCodigoDoVendedor, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoMoeda, out _));
    }

    // Cada linha da nota vira uma linha da service layer, na mesma ordem informada.
    [Fact]
    public void Deve_enviar_uma_linha_para_cada_item_na_ordem_informada()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
        notaFiscalParaIncluir.Linhas.AddRange(DadosDeNotaFiscalParaTeste.ObterLinhasParaTeste());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // EnumerateArray throws if DocumentLines is missing or is not an array.
        var linhasEnviadas = notaFiscalEnviada.GetProperty(CampoLinhas).EnumerateArray().ToList();
        // Checking the count first prevents an extra line or a missing line from going unnoticed
        // when only the first two are validated.
        Assert.Equal(notaFiscalParaIncluir.Linhas.Count, linhasEnviadas.Count);
        ValidarLinha(notaFiscalParaIncluir.Linhas[0], linhasEnviadas[0]);
        ValidarLinha(notaFiscalParaIncluir.Linhas[1], linhasEnviadas[1]);
    }

    // Documento e documento da extensao fiscal de um item so devem ir quando informados,
    // para permitir emitir sem referenciar um documento de devolucao.
    [Fact]
    public void Deve_enviar_o_documento_da_linha_e_da_extensao_fiscal_quando_informado()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
        notaFiscalParaIncluir.Linhas.Add(DadosDeNotaFiscalParaTeste.ObterLinhaComDocumento());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // The same document value 5678 must appear on the line and in the tax extension.
        Assert.Equal(5678,
            notaFiscalEnviada.GetProperty(CampoLinhas)[0].GetProperty(CampoDocumentoDaLinha).GetInt32());
        Assert.Equal(5678,
            notaFiscalEnviada.GetProperty(CampoExtensaoFiscal)[0].GetProperty(CampoDocumentoDaExtensaoFiscal)
                .GetInt32());
    }

    /// <summary>
    /// With no lines there is no first line to derive the tax extension from, so both arrays must
    /// be absent. The id is still returned.
    /// </summary>
    [Fact]
    public void Deve_incluir_nota_fiscal_sem_linhas_sem_enviar_linhas_nem_extensao_fiscal()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);

        // Act
        var docEntryRetornado = _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        Assert.Equal(4321, docEntryRetornado);
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoLinhas, out _));
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoExtensaoFiscal, out _));
    }

    // A extensao fiscal marca a utilizacao principal (primeira linha)
    // e o tipo de importacao ou exportacao, e so deve ir quando algo foi informado.
    [Fact]
    public void Deve_enviar_a_utilizacao_principal_a_partir_da_primeira_linha()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        var extensoesFiscaisEnviadas = notaFiscalEnviada.GetProperty(CampoExtensaoFiscal).EnumerateArray().ToList();
        // Only one tax extension is expected, built from the first line, even when the note has
        // more lines.
        Assert.Single(extensoesFiscaisEnviadas);
        var extensaoFiscalEnviada = extensoesFiscaisEnviadas.First();
        Assert.Equal("301",
            extensaoFiscalEnviada.GetProperty(CampoUtilizacaoPrincipal).GetString());
        Assert.Equal(TipoDeImportacaoOuExportacao,
            extensaoFiscalEnviada.GetProperty(CampoTipoDeImportacaoOuExportacao).GetString());
        // DocEntry is left out of the extension when the line has no document, even though
        // MainUsage is sent.
        Assert.False(extensaoFiscalEnviada.TryGetProperty(CampoDocumentoDaExtensaoFiscal, out _));
    }

    // A regra so dispara quando a primeira linha tiver utilizacao ou documento; sem nada informado nao ha extensao.
    [Fact]
    public void Nao_deve_enviar_a_extensao_fiscal_quando_a_primeira_linha_nao_tiver_utilizacao_nem_documento()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
        notaFiscalParaIncluir.Linhas.Add(DadosDeNotaFiscalParaTeste.ObterLinhaSemUtilizacaoNemDocumento());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // The default note has no lines, so only the line added here decides whether the extension
        // exists.
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoExtensaoFiscal, out _));
    }

    // Cada parcela vira uma parcela da service layer, mapeando vencimento, percentual e total,
    // sem enviar campos de usuario que a interface nao preenche nem usa.
    [Fact]
    public void Deve_enviar_uma_parcela_para_cada_item_sem_os_campos_de_usuario()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
        notaFiscalParaIncluir.Parcelas.AddRange(DadosDeNotaFiscalParaTeste.ObterParcelasParaTeste());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        var parcelasEnviadas = notaFiscalEnviada.GetProperty(CampoParcelas).EnumerateArray().ToList();
        Assert.Single(parcelasEnviadas);
        var parcelaEnviada = parcelasEnviadas.First();
        Assert.Equal(DadosDeNotaFiscalParaTeste.DataDeVencimentoDaParcela.ToString(FormatoDeDataDaServiceLayer),
            parcelaEnviada.GetProperty(CampoVencimentoDaParcela).GetString());
        // A single installment covering 100% with a total of 1000 is what ObterParcelasParaTeste
        // builds.
        Assert.Equal(100, parcelaEnviada.GetProperty(CampoPercentualDaParcela).GetDouble());
        Assert.Equal(1000, parcelaEnviada.GetProperty(CampoValorDaParcela).GetDouble());
        // The fixture's installment carries a user field that must not be serialized into the
        // installment.
        Assert.False(parcelaEnviada.TryGetProperty("U_Teste", out _));
    }

    // Nota sem parcelas nao tem documentinstallments em branco no payload.
    [Fact]
    public void Nao_deve_enviar_parcelas_quando_a_nota_nao_tiver_parcelas()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // A note without installments must not send DocumentInstallments, not even as an empty
        // array.
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoParcelas, out _));
    }

    // Cada despesa vira uma despesa da service layer, ordenada pelo codigo da despesa,
    // mapeando o codigo da despesa (expnscode) e o total (linetotal), sem campos de usuario.
    [Fact]
    public void Deve_enviar_uma_despesa_para_cada_item_ordenadas_pelo_codigo_da_despesa()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
        notaFiscalParaIncluir.Despesas.AddRange(DadosDeNotaFiscalParaTeste.ObterDespesasParaTeste());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        var despesasEnviadas = notaFiscalEnviada.GetProperty(CampoDespesas).EnumerateArray().ToList();
        // Expenses are compared against the input sorted by expense code, because the payload is
        // expected in that order and not in insertion order. OrderBy is stable, so equal codes
        // keep their input order.
        var despesasOrdenadas = notaFiscalParaIncluir.Despesas.OrderBy(despesa => despesa.DespesaCodigo).ToList();
        Assert.Equal(despesasOrdenadas.Count, despesasEnviadas.Count);
        ValidarDespesa(despesasOrdenadas[0], despesasEnviadas[0]);
        ValidarDespesa(despesasOrdenadas[1], despesasEnviadas[1]);
    }

    // Nota sem despesas nao tem documentsadditionalexpenses no payload.
    [Fact]
    public void Nao_deve_enviar_despesas_quando_a_nota_nao_tiver_despesas()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // The same rule applies to expenses: the field is absent, not an empty list.
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoDespesas, out _));
    }

    // Cada referencia vira o tipo de objeto da service layer equivalente ao codigo de negocio.
    // Tipos desconhecidos caem em nota de credito.
    [Fact]
    public void Deve_mapear_o_tipo_do_documento_de_referencia_para_cada_tipo_conhecido()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
        notaFiscalParaIncluir.NotasReferencia
            .AddRange(DadosDeNotaFiscalParaTeste.ObterReferenciasDeTodosOsTipos());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var referenciasEnviadas = ObterReferenciasEnviadas(requisicoesSimuladas);
        // Keys 1, 2 and 3 are RefDocEntr values from ObterReferenciasDeTodosOsTipos, each paired
        // with one known business type.
        Assert.Equal(ReferenciaNotaFiscalDeSaida,
            referenciasEnviadas[1].GetProperty(CampoTipoDaReferencia).GetString());
        Assert.Equal(ReferenciaAdiantamentoDeCliente,
            referenciasEnviadas[2].GetProperty(CampoTipoDaReferencia).GetString());
        Assert.Equal(ReferenciaLancamentoContabil,
            referenciasEnviadas[3].GetProperty(CampoTipoDaReferencia).GetString());
    }

    /// <summary>
    /// Same data as the mapping test, but here it checks the fallback: every unrecognised type is
    /// sent as a credit note.
    /// </summary>
    [Fact]
    public void Deve_enviar_o_tipo_nota_de_credito_para_referencia_de_nota_de_credito_ou_de_tipo_desconhecido()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
        notaFiscalParaIncluir.NotasReferencia
            .AddRange(DadosDeNotaFiscalParaTeste.ObterReferenciasDeTodosOsTipos());

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var referenciasEnviadas = ObterReferenciasEnviadas(requisicoesSimuladas);
        // Matching counts proves that references of unknown type are still sent as credit notes
        // and are not dropped.
        Assert.Equal(notaFiscalParaIncluir.NotasReferencia.Count, referenciasEnviadas.Count);
        // Keys 4 and 5 are the credit note reference and the reference of unknown type. Both must
        // come out as the credit note object type.
        Assert.Equal(ReferenciaNotaDeCredito,
            referenciasEnviadas[4].GetProperty(CampoTipoDaReferencia).GetString());
        Assert.Equal(ReferenciaNotaDeCredito,
            referenciasEnviadas[5].GetProperty(CampoTipoDaReferencia).GetString());
    }

    /// <summary>
    /// An empty list of references must not produce an empty DocumentReferences array.
    /// </summary>
    [Fact]
    public void Nao_deve_enviar_referencias_quando_a_nota_nao_tiver_notas_de_referencia()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        requisicoesSimuladas
            .RespondWithJson(new ResponseBody<int>(4321));
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir);

        // Assert
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        Assert.False(notaFiscalEnviada.TryGetProperty(CampoReferencias, out _));
    }

    // Quando a service layer recusa a inclusao, o erro nao pode ser engolido: deve propagar para o chamador saber que falhou.
    [Fact]
    public void Deve_propagar_excecao_quando_a_service_layer_recusar_a_inclusao()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        ResponderComErroDaServiceLayer(requisicoesSimuladas);
        var notaFiscalParaIncluir =
            DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

        // Act + Assert
        var excecao = Assert.ThrowsAny<Exception>(() =>
            _todasAsNotasFiscalXmlDoSapSl.Incluir(notaFiscalParaIncluir));
        Assert.Contains(DescricaoDoErroDaServiceLayer, ObterMensagensDaExcecao(excecao));
    }

    // Cancelamento no sap = POST em Cancel do documento da nota informada.
    [Fact]
    public void Deve_cancelar_na_service_layer_a_nota_fiscal_informada()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        var notaFiscalParaCancelar = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaCancelar();

        // Act
        _todasAsNotasFiscalXmlDoSapSl.Cancelar(notaFiscalParaCancelar);

        // Assert
        requisicoesSimuladas
            .ShouldHaveCalled(
                $"{RaizDaServiceLayer}/{RecursoDeNotasFiscais}(8765)/Cancel")
            .WithVerb(HttpMethod.Post)
            .Times(1);
    }

    // A recusa do sap no cancelamento nao pode ser engolida: deve chegar ao chamador.
    [Fact]
    public void Deve_propagar_excecao_quando_a_service_layer_recusar_o_cancelamento()
    {
        // Arrange
        using var requisicoesSimuladas = SimularServiceLayerComSessaoAberta();
        ResponderComErroDaServiceLayer(requisicoesSimuladas);
        var notaFiscalParaCancelar = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaCancelar();

        // Act + Assert
        var excecao = Assert.ThrowsAny<Exception>(() =>
            _todasAsNotasFiscalXmlDoSapSl.Cancelar(notaFiscalParaCancelar));
        Assert.Contains(DescricaoDoErroDaServiceLayer, ObterMensagensDaExcecao(excecao));
    }

    // Cria o HttpTest e ja responde a criacao de sessao da service layer,
    // e configura o mock para devolver a conexao apontando para a raiz simulada.
    private HttpTest SimularServiceLayerComSessaoAberta()
    {
        // Flurl's HttpTest captures every call the code under test makes for as long as the test
        // lives, so no request leaves the process. Each test disposes it with "using" so calls and
        // queued responses never leak into the next test.
        var requisicoesSimuladas = new HttpTest();

        // Queued responses are consumed in the order the calls happen. The first call the
        // SLConnection makes is the session login, so the login response must be queued before the
        // document or error response the test adds after this method returns. Reversing that order
        // would hand the login body to the invoice POST.
        requisicoesSimuladas
            .RespondWithJson(new LoginResponse<string, int>(SessaoDaServiceLayer, TempoDaSessaoEmMinutos));

        // Mock.Get only works when the container registered IServiceLayerApi as a Moq mock; any
        // other registration makes it throw. Each call replaces the previous setup, so every test
        // gets a fresh SLConnection pointed at the simulated root.
        Mock.Get(_serviceLayerApi)
            .Setup(x => x.ObterServiceLayer(It.IsAny<MeldeVel.Dominio.ContextoDaAplicacao.IDbConnectionStringApi>()))
            .Returns(new B1SLayer.SLConnection(RaizDaServiceLayer, BancoDaEmpresaNaServiceLayer, UsuarioDaServiceLayer,
                SenhaDaServiceLayer));

        return requisicoesSimuladas;
    }

    // Responde as requisicoes depois do login com o corpo de erro padrao da service layer,
    // usando status 400 para evitar novo login pelo tratamento de sessao expirada.
    private static void ResponderComErroDaServiceLayer(HttpTest requisicoesSimuladas)
    {
        // This is queued after the login response from SimularServiceLayerComSessaoAberta, so the
        // login still succeeds and only the following request receives the error envelope.
        requisicoesSimuladas
            .RespondWithJson(new ErrorEnvelope<ErrorDetail<int, LocalizedErrorMessage<string, string>>>(
                    new ErrorDetail<int, LocalizedErrorMessage<string, string>>(CodigoDoErroDaServiceLayer,
                        new LocalizedErrorMessage<string, string>(IdiomaDoErroDaServiceLayer,
                            DescricaoDoErroDaServiceLayer))),
                StatusDeRequisicaoInvalida);
    }

    // Junta a mensagem da excecao e de todas as excecoes internas para a validacao de propagacao.
    private static string ObterMensagensDaExcecao(Exception excecao)
    {
        var mensagens = new List<string>();

        // The loop walks the whole InnerException chain until null. The error description can then
        // be found whether the library throws it directly or wraps it in another exception.
        for (var excecaoAtual = excecao; excecaoAtual != null; excecaoAtual = excecaoAtual.InnerException)
            mensagens.Add(excecaoAtual.Message);

        return string.Join(Environment.NewLine, mensagens);
    }

    // Recupera o corpo JSON enviado para o endpoint de notas fiscais durante uma inclusao simulada.
    private static JsonElement ObterNotaFiscalEnviada(HttpTest requisicoesSimuladas)
    {
        // Last picks the most recent call whose path ends in the invoice resource. The login call
        // and the ".../Cancel" call do not end that way, so they are excluded. If no matching call
        // exists, Last throws and the test fails.
        var requisicaoNotaFiscal = requisicoesSimuladas.CallLog.Last(chamada =>
            chamada.Request.Url.Path.EndsWith(RecursoDeNotasFiscais));

        return JsonDocument.Parse(requisicaoNotaFiscal.RequestBody).RootElement;
    }

    // Extrai as referencias enviadas indexadas pelo documento de referencia (refdocentr).
    private static Dictionary<int, JsonElement> ObterReferenciasEnviadas(HttpTest requisicoesSimuladas)
    {
        var notaFiscalEnviada = ObterNotaFiscalEnviada(requisicoesSimuladas);
        // ToDictionary throws on a duplicate key, so the reference test data must use a distinct
        // RefDocEntr for each reference. The indexes used in the reference tests are those
        // RefDocEntr values, not array positions, so these assertions do not depend on the order
        // in which references are sent.
        return notaFiscalEnviada.GetProperty(CampoReferencias).EnumerateArray()
            .ToDictionary(referencia => referencia.GetProperty(CampoDocumentoDaReferencia).GetInt32());
    }

    // Confere que cada campo da linha foi mapeado e que campos opcionais nao informados ficaram fora do payload.
    private static void ValidarLinha(NotaFiscalLinhaSap linhaEsperada, JsonElement linhaEnviada)
    {
        Assert.Equal(linhaEsperada.LinhaId, linhaEnviada.GetProperty(CampoNumeroDaLinha).GetInt32());
        Assert.Equal(linhaEsperada.ItemCodigo, linhaEnviada.GetProperty(CampoCodigoDoItem).GetString());
        Assert.Equal(linhaEsperada.ItemDescricao, linhaEnviada.GetProperty(CampoDescricaoDoItem).GetString());
        Assert.Equal(linhaEsperada.Quantidade, linhaEnviada.GetProperty(CampoQuantidade).GetDouble());
        Assert.Equal(linhaEsperada.Preco, linhaEnviada.GetProperty(CampoPreco).GetDouble());
        Assert.Equal(linhaEsperada.ContaRazao, linhaEnviada.GetProperty(CampoContaRazao).GetString());
        Assert.Equal(linhaEsperada.CodigoImposto, linhaEnviada.GetProperty(CampoCodigoDoImposto).GetString());
        Assert.Equal(linhaEsperada.UtilizacaoCodigo, linhaEnviada.GetProperty(CampoUtilizacao).GetString());
        Assert.Equal(linhaEsperada.TotalLinha, linhaEnviada.GetProperty(CampoTotalDaLinha).GetDouble());
        // None of the lines validated here carry a document, so DocEntry must be missing from
        // every one of them.
        Assert.False(linhaEnviada.TryGetProperty(CampoDocumentoDaLinha, out _));
        // WTLiable is sent only when the line is liable, and then always as "tYES". A false value
        // means the property is absent, never "tNO".
        var temSujeitoIrf = linhaEnviada.TryGetProperty(CampoSujeitoIrf, out var sujeitoIrfEnviado);
        Assert.Equal(linhaEsperada.SujeitoIrf, temSujeitoIrf);
        if (linhaEsperada.SujeitoIrf)
            Assert.Equal(SujeitoIrfSim, sujeitoIrfEnviado.GetString());
    }

    // Confere que codigo de despesa e total sao mapeados para a despesa enviada.
    private static void ValidarDespesa(NotaFiscalDespesaSap despesaEsperada, JsonElement despesaEnviada)
    {
        Assert.Equal(despesaEsperada.DespesaCodigo,
            despesaEnviada.GetProperty(CampoCodigoDaDespesa).GetInt32());
        Assert.Equal(despesaEsperada.TotalDaLinha, despesaEnviada.GetProperty(CampoTotalDaDespesa).GetDouble());
    }
}
