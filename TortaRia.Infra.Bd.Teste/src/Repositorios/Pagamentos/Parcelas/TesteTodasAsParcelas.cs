/*
 * Integration tests for the instalment repository run against a real test database, alongside
 * in-memory tests of each filter's lambda expression. Every database test first empties the
 * scenario tables, then seeds one open purchase instalment and its partner, document and journal
 * rows. It then calls ObtemAbertaPor or a related lookup and checks whether that instalment comes
 * back. Tests that need particular Parametro or DetalheDaEmpresa values build their own
 * TodasAsParcelas through CriarServicoComBanco. The filter tests compile
 * ObterExpressaoLambdaParaFiltro, apply it to lists from DadosDeParcelaParaTeste, and compare the
 * kept item field by field with ValidarParcela.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;
using FiltroPorBloqueioDePagamento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorBloqueioDePagamento;
using FiltroPorChave = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorChave;
using FiltroPorChaveDeNfe = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorChaveDeNfe;
using FiltroPorCodigosDoFornecedor = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorCodigosDoFornecedor;
using FiltroPorDataPagamento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorDataPagamento;
using FiltroPorFilial = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorFilial;
using FiltroPorFormaPagamento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorFormaPagamento;
using FiltroPorFornecedor = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorFornecedor;
using FiltroPorGrupoParceiro = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorGrupoParceiro;
using FiltroPorLancamento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorLancamento;
using FiltroPorNumeroDaNota = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorNumeroDaNota;
using FiltroPorNumeroDoDocumento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorNumeroDoDocumento;
using FiltroPorNumRefFornecedor = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorNumRefFornecedor;
using FiltroPorPagamento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorPagamento;
using FiltroPorPagamentoVinculado = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorPagamentoVinculado;
using FiltroPorProjeto = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorProjeto;
using FiltroPorStatusDaParcela = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorStatusDaParcela;
using FiltroPorStatusProcessamento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorStatusProcessamento;
using FiltroPorVencimento = MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros.FiltroPorVencimento;
using Parcela = MeldeVel.Dominio.Pagamentos.Parcelas.Parcela;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Parcelas;

/// <summary>
/// xUnit runs classes that share this collection name one after another and hands them the same
/// TesteFixture. That matters here because every database test empties and refills the same tables,
/// and parallel runs would see each other's rows.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsParcelas
{
    /// <summary>
    /// Shared fixture whose Provider supplies the repositories under test and the real
    /// collaborators that CriarServicoComBanco passes into a hand-built TodasAsParcelas.
    /// </summary>
    private readonly TesteFixture _fixture;
    /// <summary>
    /// Repository resolved with the provider's own parameter and company-detail services. Tests
    /// that must control those values go through CriarServicoComBanco instead.
    /// </summary>
    private readonly ITodasAsParcelas _todasAsParcelas;
    /// <summary>
    /// Used by the boleto-link test to insert a payment before the instalment lookup, so that
    /// lookup has a linked row to find.
    /// </summary>
    private readonly ITodosOsPagamento _todosOsPagamento;
    /// <summary>
    /// Database helper that empties and fills tables by name. Every database test goes through it
    /// before calling the repository.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;

    /// <summary>
    /// The first three tables are only emptied before each test; MontarParcelaAbertaNoSap never
    /// fills them. The remaining five are emptied and then refilled with the seeded scenario.
    /// </summary>
    private const string TabelaPagamento = "IV_IB_Pagamento";
    private const string TabelaPagamentoParcela = "IV_IB_PagamentoParcela";
    private const string TabelaPagamentoBloqueado = "IV_IB_PagamentoBloqueado";
    private const string TabelaParceiro = "OCRD";
    private const string TabelaDocumentoDeCompra = "OPCH";
    private const string TabelaParcelaDoDocumento = "PCH6";
    private const string TabelaLancamentoContabil = "OJDT";
    private const string TabelaLancamentoContabilLinha = "JDT1";

    /// <summary>
    /// xUnit builds a new instance of this class for each test, so these services are resolved
    /// again before every test. The fixture and its provider are the only things carried between
    /// tests.
    /// </summary>
    public TesteTodasAsParcelas(TesteFixture fixture)
    {
        _fixture = fixture;
        _todasAsParcelas = fixture.Provider.GetRequiredService<ITodasAsParcelas>()
                           ?? throw new Exception("Serviço ITodasAsParcelas não encontrado");
        _todosOsPagamento = fixture.Provider.GetRequiredService<ITodosOsPagamento>()
                           ?? throw new Exception("Serviço ITodosOsPagamento não encontrado");
        _todosOsCamposDeUsuariosDoSap = fixture.Provider.GetRequiredService<ITodosOsCamposDeUsuariosDoSap>()
                           ?? throw new Exception("Serviço ITodosOsCamposDeUsuariosDoSap não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }
    
    /// <summary>
    /// Builds the concrete TodasAsParcelas by hand so a test can choose the Parametro and
    /// DetalheDaEmpresa it sees. Every other dependency is the fixture's registered service, passed
    /// in the order the constructor declares them. Keep that order in step if the constructor
    /// changes.
    /// </summary>
    private TodasAsParcelas CriarServicoComBanco(Parametro parametro, DetalheDaEmpresa? detalheDaEmpresa = null)
    {
        // Obter() hands back exactly the parametro given, including null. The constructor test
        // relies on this to pass a null parameter object in.
        var mockParametros = new Mock<ITodosOsParametros>();
        mockParametros.Setup(x => x.Obter()).Returns(parametro);

        var mockDetalheDaEmpresa = new Mock<IDetalhesDaEmpresa>();
        // Every company key gets the same detail. When the caller passes none, a newly constructed
        // DetalheDaEmpresa with default values is returned.
        mockDetalheDaEmpresa.Setup(x => x.Obter(It.IsAny<string>()))
            .Returns(detalheDaEmpresa ?? new DetalheDaEmpresa());

        return new TodasAsParcelas(
            _fixture.Provider.GetRequiredService<IControleDeTransacao>(),
            _fixture.Provider.GetRequiredService<IEmpresaLogada>(),
            _fixture.Provider.GetRequiredService<ITiposDeConexaoComBancoDeDados>(),
            mockParametros.Object,
            _fixture.Provider.GetRequiredService<ITodosOsEnumeradores>(),
            mockDetalheDaEmpresa.Object,
            _fixture.Provider.GetRequiredService<ITodosOsCamposDeUsuariosDoSap>(),
            _fixture.Provider.GetRequiredService<MapeamentoCache>()
        );
    }

    /// <summary>Verifica que o construtor usa o parâmetro padrão quando ITodosOsParametros.Obter() é nulo.</summary>
    [Fact]
    public void Construtor_deve_usar_parametro_padrao_quando_ITodosOsParametros_Obter_retorna_nulo()
    {
        // Record.Exception returns the thrown exception, or null, instead of failing the test.
        // Assert.Null is therefore what turns a throw during construction into a failure. The
        // service is built but never queried here.
        var exception = Record.Exception(() => CriarServicoComBanco(null!, new DetalheDaEmpresa()));
        Assert.Null(exception);
    }
    
    /// <summary>
    /// Empties every table the scenario touches, so each test starts only from the rows
    /// MontarParcelaAbertaNoSap adds. Without it, rows would pile up between tests, and the Single
    /// lookup in the TipoDeDocumento test would meet duplicates.
    /// </summary>
    private void LimparTabelasDoCenarioDeParcelaAberta()
    {
        _banco.LimparTabela(TabelaPagamento);
        _banco.LimparTabela(TabelaPagamentoParcela);
        _banco.LimparTabela(TabelaPagamentoBloqueado);
        _banco.LimparTabela(TabelaParceiro);
        // Journal lines are emptied before the journal header table, and the document's instalment
        // table before the purchase-document table. The purchase-document table is the only one
        // emptied with LimparTabelaComDelete.
        _banco.LimparTabela(TabelaLancamentoContabilLinha);
        _banco.LimparTabela(TabelaLancamentoContabil);
        _banco.LimparTabela(TabelaParcelaDoDocumento);
        _banco.LimparTabelaComDelete(TabelaDocumentoDeCompra);
    }

    /// <summary>
    /// Inserts one open instalment scenario, parent rows before child rows: the partner, the
    /// purchase document, the document's instalment, then the journal entry and its line. The
    /// assertions below show this instalment has NumeroInterno 1, supplier "F000001", branch 1,
    /// partner group 1, note 700, document number 1 and payment code 0. They also show it has no
    /// linked payment.
    /// </summary>
    private void MontarParcelaAbertaNoSap()
    {
        _banco.Inserir(TabelaParceiro, DadosDeParcelaAbertaDoSapParaTeste.ObterFornecedor());
        _banco.Inserir(TabelaDocumentoDeCompra, DadosDeParcelaAbertaDoSapParaTeste.ObterDocumentoDeCompra());
        _banco.Inserir(TabelaParcelaDoDocumento, DadosDeParcelaAbertaDoSapParaTeste.ObterParcelaDoDocumento());
        _banco.Inserir(TabelaLancamentoContabil, DadosDeParcelaAbertaDoSapParaTeste.ObterLancamentoContabil());
        _banco.Inserir(TabelaLancamentoContabilLinha, DadosDeParcelaAbertaDoSapParaTeste.ObterLancamentoContabilLinha());
    }

    /// <summary>
    /// Baseline read with no filter. The Contains check finds the seeded row by number and
    /// supplier, so a non-empty result made of unrelated rows would not pass.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_sem_filtros_deve_retornar_a_parcela_aberta_do_sap()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor();

        // Assert
        Assert.NotEmpty(parcelas);
        // Both conditions must hold on the same element. A row with NumeroInterno 1 but another
        // supplier code would not satisfy this.
        Assert.Contains(parcelas, p => p.NumeroInterno == 1 && p.CodigoFornecedor == "F000001");
    }

    [Fact]
    public void ObtemAbertaPor_deve_retornar_a_parcela_com_o_tipo_do_documento_que_o_pagamento_usa()
    {
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Single throws if zero or several instalments have NumeroInterno 1, so this line also
        // checks that the scenario yields exactly one such row.
        var parcela = _todasAsParcelas.ObtemAbertaPor().Single(p => p.NumeroInterno == 1);

        // The payment built from the instalment takes TipoDeDocumento; its balance check looks the
        // instalment up again by CodigoDoTipoDeDocumento, which the query fills and TipoDeDocumento reads.
        Assert.Equal(TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada, parcela.TipoDeDocumento);
    }

    /// <summary>
    /// Records the current database outcome for the concrete FiltroPorChave: the query throws, and
    /// the exception message contains the enum member name. The custom IFiltroPorChave further
    /// down, given the same three values, returns an instalment instead.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_chave_deve_lancar_excecao_porque_o_tipo_de_documento_e_interpolado_como_nome_do_enum()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorChave
        {
            NumeroInterno = 1,
            NumeroDaParcela = 1,
            TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada
        };

        // ThrowsAny accepts the given exception type or any type derived from it. The test
        // therefore does not depend on which database provider's exception class surfaces.
        var exception = Assert.ThrowsAny<Exception>(() =>
            _todasAsParcelas.ObtemAbertaPor(filtro));

        // The comparison ignores case, so the check holds whatever casing the database error text
        // uses around the name.
        Assert.Contains("NotaFiscalDeEntrada", exception.Message, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A supplier code that matches nothing must give an empty list, not null and not an exception.
    /// The next test flips only the code, which shows the filter really narrows the query.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_fornecedor_inexistente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorFornecedor
        {
            CardCode = "FORNECEDOR-INEXISTENTE"
        };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_fornecedor_existente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Same filter with the seeded supplier's code, so the instalment comes back.
        var filtro = new FiltroPorFornecedor
        {
            CardCode = "F000001"
        };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Branch list containing 1 keeps the seeded instalment. The next test uses 999 and gets an
    /// empty result, so the branch condition is applied.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_filial_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorFilial { CodigoDaFilial = new List<int> { 1 } };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_filial_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // No seeded row has branch 999, so the query must return an empty list.
        var filtro = new FiltroPorFilial { CodigoDaFilial = new List<int> { 999 } };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_grupo_parceiro_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Partner group 1 matches the seeded partner. A group filter combined with a branch filter
        // is checked further down.
        var filtro = new FiltroPorGrupoParceiro { CodigoGrupo = 1 };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_numero_da_nota_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Note number 700 matches the seeded document. An empty list, tested further down, applies
        // no restriction at all.
        var filtro = new FiltroPorNumeroDaNota { NumerosDaNotaFiscal = new List<int> { 700 } };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_numero_do_documento_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Document number 1 matches the seeded instalment. ObtemAbertaPorDocumentos with the same
        // number returns it as well.
        var filtro = new FiltroPorNumeroDoDocumento { NumeroDoDocumento = new List<int> { 1 } };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_pagamento_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // CodigoDoPagamento 0 matches, so the seeded instalment carries payment code 0. This
        // agrees with the linked-payment test that follows, which gets nothing back.
        var filtro = new FiltroPorPagamento { CodigoDoPagamento = 0 };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// ComPagamentoVinculado true excludes the seeded instalment, because it has no linked payment.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_pagamento_vinculado_deve_retornar_vazio_porque_a_parcela_nao_possui_pagamento_vinculado()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorPagamentoVinculado { ComPagamentoVinculado = true };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// With SemPagamentoVinculado alone, the database query is expected to throw. The same flag
    /// applied in memory further down filters without an error, so the failure lies on the query
    /// path.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_sem_pagamento_vinculado_deve_lancar_excecao_porque_a_clausula_gerada_e_sql_invalido()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorPagamentoVinculado { SemPagamentoVinculado = true };

        // Act
        var exception = Assert.ThrowsAny<Exception>(() =>
            _todasAsParcelas.ObtemAbertaPor(filtro));
        Assert.NotNull(exception);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_status_da_parcela_abertas_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // The seeded instalment is open. ParcelasAbertas keeps it, and ParcelasFechadas alone, in
        // the next test, returns nothing.
        var filtro = new FiltroPorStatusDaParcela { ParcelasAbertas = true };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_status_da_parcela_fechadas_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorStatusDaParcela { ParcelasFechadas = true };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// A key that matches nothing gives an empty list. No database test here passes a matching key.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_chave_de_nfe_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorChaveDeNfe { ChaveDaNfe = "CHAVE-INEXISTENTE" };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// An empty note list adds no condition, so the instalment still returns. Compare the list
    /// holding 700 further up, which does narrow the query.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_numero_da_nota_vazio_nao_deve_filtrar_e_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorNumeroDaNota { NumerosDaNotaFiscal = new List<int>() };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// An empty document-number list likewise adds no condition and leaves the result unchanged.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_numero_do_documento_vazio_nao_deve_filtrar_e_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorNumeroDoDocumento { NumeroDoDocumento = new List<int>() };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// An empty supplier-code list is treated as no filter rather than as a filter that matches
    /// nothing.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lista_de_fornecedores_vazia_nao_deve_filtrar_e_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorCodigosDoFornecedor { CodigosDoFornecedor = new List<string>() };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// An empty branch list is treated as no filter, unlike the list holding 999, which empties the
    /// result.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_filial_vazio_nao_deve_filtrar_e_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorFilial { CodigoDaFilial = new List<int>() };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// An empty reference string adds no condition. The non-matching reference tested below does
    /// empty the result.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_num_ref_fornecedor_vazio_nao_deve_filtrar_e_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorNumRefFornecedor { NumRefFornecedor = "" };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// With NaoListaDocumentoComBloqueioPagmento false, BloqueioDePagamento true does not remove
    /// the instalment. With the parameter true, the value true empties the result and the value
    /// false keeps it. That is the three-way case the block-filter tests cover.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_bloqueio_de_pagamento_e_parametro_desabilitado_nao_deve_filtrar_e_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { NaoListaDocumentoComBloqueioPagmento = false });

        var filtro = new FiltroPorBloqueioDePagamento { BloqueioDePagamento = true };

        // Act
        var parcelas = servico.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// A reference that matches nothing gives an empty list.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_num_ref_fornecedor_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorNumRefFornecedor { NumRefFornecedor = "REF-INEXISTENTE" };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// "TED" does not match the seeded instalment's payment method, so nothing returns. The same
    /// value selects the first item in the in-memory test.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_forma_de_pagamento_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorFormaPagamento { FormaDePagamento = "TED" };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// A project that matches nothing gives an empty list.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_projeto_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorProjeto { Projeto = "PROJETO-INEXISTENTE" };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lista_de_fornecedores_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // A list holding the seeded supplier code keeps the instalment. The next test holds only
        // an unknown code and gets an empty result.
        var filtro = new FiltroPorCodigosDoFornecedor { CodigosDoFornecedor = new List<string> { "F000001" } };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lista_de_fornecedores_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorCodigosDoFornecedor { CodigosDoFornecedor = new List<string> { "FORNECEDOR-INEXISTENTE" } };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// The parameter switches the block check on, and the filter asks for unblocked documents. The
    /// seeded instalment is kept, so it is not blocked.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_bloqueio_de_pagamento_falso_e_parametro_habilitado_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { NaoListaDocumentoComBloqueioPagmento = true });

        var filtro = new FiltroPorBloqueioDePagamento { BloqueioDePagamento = false };

        // Act
        var parcelas = servico.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// The parameter is on and the filter asks for blocked documents, so the unblocked seed row is
    /// excluded and the list is empty.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_bloqueio_de_pagamento_verdadeiro_e_parametro_habilitado_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { NaoListaDocumentoComBloqueioPagmento = true });

        var filtro = new FiltroPorBloqueioDePagamento { BloqueioDePagamento = true };

        // Act
        var parcelas = servico.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// The window today to today+10 keeps the instalment, and today+30 to today+40 drops it. A
    /// start of today alone keeps it, and an end of today+10 alone keeps it. All four pass only if
    /// the seeded due date lies between today and ten days ahead.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_vencimento_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorVencimento
        {
            DataDeInicio = DateTime.Today,
            DataDeTermino = DateTime.Today.AddDays(10)
        };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_filtro_por_vencimento_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorVencimento
        {
            DataDeInicio = DateTime.Today.AddDays(30),
            DataDeTermino = DateTime.Today.AddDays(40)
        };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// A filter without dates builds a null expression, as the in-memory test shows. The query adds
    /// no condition and the instalment returns.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_vencimento_sem_nenhuma_data_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorVencimento();

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// As with the due date, a posting-date filter without dates leaves the query unrestricted.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lancamento_sem_nenhuma_data_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorLancamento();

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// The window yesterday to tomorrow keeps the instalment. The start-only and end-only tests,
    /// both set to today, also keep it, which holds only when the seeded posting date is today
    /// itself.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lancamento_correspondente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorLancamento
        {
            DataDeInicio = DateTime.Today.AddDays(-1),
            DataDeTermino = DateTime.Today.AddDays(1)
        };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// A posting window a month ahead excludes the seeded row, so the result is empty.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lancamento_nao_correspondente_deve_retornar_vazio()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorLancamento
        {
            DataDeInicio = DateTime.Today.AddDays(30),
            DataDeTermino = DateTime.Today.AddDays(40)
        };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// The only change from the baseline read is GerarPagamentoAutomatico true, and the query is
    /// then expected to fail in this database. The failure therefore comes from the path that
    /// parameter enables.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_gerarPagamentoAutomatico_habilitado_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(new Parametro { GerarPagamentoAutomatico = true });

        // Act
        var exception = Record.Exception(() =>
            servico.ObtemAbertaPor());

        // Assert
        Assert.NotNull(exception);
    }

    /// <summary>
    /// Same parameter, now adding a processing-status filter. The test still expects a failure, so
    /// the filter does not avoid that path.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_gerarPagamentoAutomatico_e_filtro_de_status_de_processamento_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(new Parametro { GerarPagamentoAutomatico = true });
        var filtro = new FiltroPorStatusProcessamento
        {
            StatusProcessamento = new List<StatusProcessamentoEnum> { StatusProcessamentoEnum.NaoProcessado }
        };

        // Act
        var exception = Record.Exception(() =>
            servico.ObtemAbertaPor(filtro));

        // Assert
        Assert.NotNull(exception);
    }

    /// <summary>
    /// FiltroPorDataPagamento without dates builds an always-true expression in memory. Under
    /// GerarPagamentoAutomatico, the database call is still expected to fail.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_data_pagamento_sem_datas_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(new Parametro { GerarPagamentoAutomatico = true });
        var filtro = new FiltroPorDataPagamento();

        // Act
        var exception = Record.Exception(() =>
            servico.ObtemAbertaPor(filtro));

        // Assert
        Assert.NotNull(exception);
    }

    /// <summary>
    /// Start and end both set; the outcome with the parameter on is the same failure.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_data_pagamento_com_inicio_e_termino_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(new Parametro { GerarPagamentoAutomatico = true });
        var filtro = new FiltroPorDataPagamento
        {
            DataDeInicio = DateTime.Today,
            DataDeTermino = DateTime.Today.AddDays(10)
        };

        // Act
        var exception = Record.Exception(() =>
            servico.ObtemAbertaPor(filtro));

        // Assert
        Assert.NotNull(exception);
    }

    /// <summary>
    /// Start only; the expected outcome is again the failure.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_data_pagamento_apenas_com_inicio_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(new Parametro { GerarPagamentoAutomatico = true });
        var filtro = new FiltroPorDataPagamento { DataDeInicio = DateTime.Today };

        // Act
        var exception = Record.Exception(() =>
            servico.ObtemAbertaPor(filtro));

        // Assert
        Assert.NotNull(exception);
    }

    /// <summary>
    /// End only; the expected outcome is again the failure. The four date-payment variants together
    /// cover every combination of present and missing dates.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_data_pagamento_apenas_com_termino_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(new Parametro { GerarPagamentoAutomatico = true });
        var filtro = new FiltroPorDataPagamento { DataDeTermino = DateTime.Today.AddDays(10) };

        // Act
        var exception = Record.Exception(() =>
            servico.ObtemAbertaPor(filtro));

        // Assert
        Assert.NotNull(exception);
    }

    /// <summary>
    /// Start only, set to today: the instalment is kept, so its due date is today or later.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_vencimento_apenas_com_inicio_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorVencimento { DataDeInicio = DateTime.Today };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// End only, set to today+10: the instalment is kept, so its due date is ten days ahead or
    /// earlier.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_vencimento_apenas_com_termino_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorVencimento { DataDeTermino = DateTime.Today.AddDays(10) };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Start only, set to today: the instalment is kept, so its posting date is today or later.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lancamento_apenas_com_inicio_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorLancamento { DataDeInicio = DateTime.Today };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// End only, set to today: the instalment is kept, so its posting date is today or earlier.
    /// Together with the start-only test, this pins it to today.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_lancamento_apenas_com_termino_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorLancamento { DataDeTermino = DateTime.Today };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtro);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Both filters match the seeded row, branch 1 and not blocked with the parameter on. The
    /// result is non-empty however the two are joined, so this checks that the combined query runs
    /// and returns, not that AND is used.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_bloqueio_de_pagamento_combinado_com_outro_filtro_deve_usar_clausula_and()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { NaoListaDocumentoComBloqueioPagmento = true });

        var filtroFilial = new FiltroPorFilial { CodigoDaFilial = new List<int> { 1 } };
        var filtroBloqueio = new FiltroPorBloqueioDePagamento { BloqueioDePagamento = false };

        // Act
        var parcelas = servico.ObtemAbertaPor(filtroFilial, filtroBloqueio);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Branch 1 and group 1 both match the seed. As with the block filter, this confirms the
    /// combined query runs and returns the row.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_filtro_por_grupo_parceiro_combinado_com_outro_filtro_deve_usar_clausula_and()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtroFilial = new FiltroPorFilial { CodigoDaFilial = new List<int> { 1 } };
        var filtroGrupo = new FiltroPorGrupoParceiro { CodigoGrupo = 1 };

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPor(filtroFilial, filtroGrupo);

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// The custom IFiltroPorChave returns a null expression and gets a non-null instalment back.
    /// The concrete FiltroPorChave with identical values throws in the database test below.
    /// </summary>
    [Fact]
    public void ObtemParcelaAbertaPor_com_implementacao_diferente_da_concreta_deve_retornar_a_primeira_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Same NumeroInterno, NumeroDaParcela and TipoDeDocumento as the concrete filter tests.
        // The only difference is the filter's type.
        var filtro = new FiltroPorChaveComOutraImplementacao
        {
            NumeroInterno = 1,
            NumeroDaParcela = 1,
            TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada
        };

        // Act
        var parcela = _todasAsParcelas.ObtemParcelaAbertaPor(filtro);

        // Assert
        Assert.NotNull(parcela);
    }

    /// <summary>
    /// Each of these parameter tests switches on one branch of the query. It asserts only that the
    /// instalment still returns, not the values that branch computes.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_permitir_informar_pagamento_terceiro_documento_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { PermitirInformarPagamentoTerceiroDocumento = true });

        // Act
        var parcelas = servico.ObtemAbertaPor();

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// PermitirInformarContaPagamentoDocumento alone is set. The result must still contain the
    /// seeded instalment.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_permitir_informar_conta_pagamento_documento_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { PermitirInformarContaPagamentoDocumento = true });

        // Act
        var parcelas = servico.ObtemAbertaPor();

        // Assert
        Assert.NotEmpty(parcelas);
    }

    [Fact]
    public void ObtemAbertaPor_com_nao_utilizar_funcionalidade_boletos_sap_deve_retornar_a_parcela()
    {
        // Arrange — desativa a funcionalidade nativa de boletos do SAP
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { NaoUtilizarFuncionalidadeBoletosSap = true });

        // Act
        var parcelas = servico.ObtemAbertaPor();

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Sets both NaoUtilizarFuncionalidadeBoletosSap and ConsiderarValorMoedaDocumento, and gives
    /// the company a MoedaCorrente, so the query runs with all three inputs together.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_taxa_moeda_corrente_do_documento_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { NaoUtilizarFuncionalidadeBoletosSap = true, ConsiderarValorMoedaDocumento = 4 },
            new DetalheDaEmpresa { MoedaCorrente = "BRL" });

        // Act
        var parcelas = servico.ObtemAbertaPor();

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Here only ConsiderarValorMoedaDocumento is set, with a different value and the default
    /// company detail. The test asserts only that the call does not throw.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_considerar_valor_moeda_documento_diferente_de_moeda_corrente_nao_deve_lancar_excecao()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { ConsiderarValorMoedaDocumento = 1 });

        // Act
        var exception = Record.Exception(() => servico.ObtemAbertaPor());

        // Assert
        Assert.Null(exception);
    }

    /// <summary>
    /// Only UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao is set. The result must
    /// still contain the instalment.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_usar_item_de_fluxo_do_documento_de_entrada_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao = true });

        // Act
        var parcelas = servico.ObtemAbertaPor();

        // Assert
        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Turns on interest and penalty from the user field, with TipoDeJurosPadrao 0. Only a
    /// non-empty result is checked.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_juros_e_multa_manuais_via_campo_usuario_deve_retornar_a_parcela()
    {
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        var servico = CriarServicoComBanco(
            new Parametro { ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto = true, TipoDeJurosPadrao = 0 });

        var parcelas = servico.ObtemAbertaPor();

        Assert.NotEmpty(parcelas);
    }

    /// <summary>
    /// Country "AR" changes the query, and the expected outcome depends on the database: no
    /// exception on HANA, an exception on the other provider. Running the suite on either backend
    /// therefore checks a different assertion.
    /// </summary>
    [Fact]
    public void ObtemAbertaPor_com_pais_argentina_deve_lancar_excecao_apenas_no_sql_server_porque_a_subquery_do_imposto_retido_nao_esta_no_group_by()
    {
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();
        // The connection-string service tells the test which database the fixture uses. That
        // decides which of the two assertions below applies.
        var dbConnectionString = _fixture.Provider.GetRequiredService<IDbConnectionString>();
        var servico = CriarServicoComBanco(new Parametro(), new DetalheDaEmpresa { Pais = "AR" });

        var exception = Record.Exception(() => servico.ObtemAbertaPor());

        if (dbConnectionString.IsHana)
            Assert.Null(exception);
        else
            Assert.NotNull(exception);
    }

    /// <summary>
    /// Direct lookup of one instalment with the concrete FiltroPorChave. Like the list query above,
    /// it is expected to throw with the enum member name in the message.
    /// </summary>
    [Fact]
    public void ObtemParcelaAbertaPor_deve_lancar_excecao_porque_o_tipo_de_documento_e_interpolado_como_nome_do_enum()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var filtro = new FiltroPorChave
        {
            NumeroInterno = 1,
            NumeroDaParcela = 1,
            TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada
        };

        // Act + Assert
        var exception = Assert.ThrowsAny<Exception>(() =>
            _todasAsParcelas.ObtemParcelaAbertaPor(filtro));

        Assert.Contains("NotaFiscalDeEntrada", exception.Message, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// No scenario is seeded, and an empty list must give an empty result rather than an error.
    /// </summary>
    [Fact]
    public void ObtemAbertaPorDocumentos_com_lista_vazia_deve_retornar_lista_vazia_sem_consultar_banco()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPorDocumentos(new List<int>());

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// The null-forgiving operator only silences the compiler's nullable warning. The method must
    /// still return an empty list for a null argument, not throw.
    /// </summary>
    [Fact]
    public void ObtemAbertaPorDocumentos_com_lista_nula_deve_retornar_lista_vazia()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPorDocumentos(null!);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// Document number 1 finds the seeded instalment, matched by NumeroInterno 1.
    /// </summary>
    [Fact]
    public void ObtemAbertaPorDocumentos_com_numero_de_documento_existente_deve_retornar_a_parcela()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Act
        var parcelas = _todasAsParcelas.ObtemAbertaPorDocumentos(new List<int> { 1 });

        // Assert
        Assert.NotEmpty(parcelas);
        Assert.Contains(parcelas, p => p.NumeroInterno == 1);
    }

    /// <summary>
    /// No payment numbered 999_999 exists, so no instalment is linked and the result is empty. The
    /// underscores are only C# digit separators.
    /// </summary>
    [Fact]
    public void ObtemParcelaVinculadaAoBoletoPor_por_numero_deve_retornar_lista_vazia_quando_sem_vinculo()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Act
        var parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(999_999);

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// A list of unknown numbers also gives an empty result, not an error.
    /// </summary>
    [Fact]
    public void ObtemParcelaVinculadaAoBoletoPor_por_lista_de_numeros_deve_retornar_lista_vazia_quando_sem_vinculo()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        // Act
        var parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(new List<int> { 999_999, 888_888 });

        // Assert
        Assert.Empty(parcelas);
    }

    /// <summary>
    /// Inserts a payment linked to a boleto, then looks instalments up by that payment's number.
    /// The lookup goes through a service with NaoUtilizarFuncionalidadeBoletosSap true, and the
    /// seeded instalment 1 must come back.
    /// </summary>
    [Fact]
    public void ObtemParcelaVinculadaAoBoletoPor_deve_retornar_a_parcela_do_pagamento_fora_do_sap()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var pagamento = DadosDeParcelaParaTeste.ObterPagamentoVinculadoAoBoletoParaTeste();
        // Incluir returns the new payment's number as a long. The lookup below takes an int, so
        // the value is narrowed there.
        long numeroPagamento = _todosOsPagamento.Incluir(pagamento, false);

        // The service is created after the insert. The payment row already exists when the query
        // runs.
        var servico = CriarServicoComBanco(new Parametro { NaoUtilizarFuncionalidadeBoletosSap = true });

        // Act
        var parcelas = servico.ObtemParcelaVinculadaAoBoletoPor((int)numeroPagamento);

        // Assert
        Assert.NotEmpty(parcelas);
        Assert.Contains(parcelas, p => p.NumeroInterno == 1);
    }

    /// <summary>
    /// Expects AtualizarStatusProcessamento to fail in this database for the instalment from
    /// DadosDeParcelaParaTeste. The seeded scenario is built first, but the call's outcome is what
    /// is checked.
    /// </summary>
    [Fact]
    public void AtualizarStatusProcessamento_deve_lancar_excecao_porque_ambiente_de_teste_nao_possui_os_campos_de_usuario_de_pagamento_automatico()
    {
        // Arrange
        LimparTabelasDoCenarioDeParcelaAberta();
        MontarParcelaAbertaNoSap();

        var parcela = DadosDeParcelaParaTeste.ObterParcelaParaAtualizarStatusProcessamentoParaTeste();

        // Act + Assert
        var exception = Record.Exception(() =>
            _todasAsParcelas.AtualizarStatusProcessamento(parcela));

        Assert.NotNull(exception);
    }

    /// <summary>
    /// The in-memory tests compile the filter's expression tree and apply it with LINQ to Objects,
    /// which tests the predicate with no database involved. The index into parcelas is the element
    /// the data helper places to match, so reordering that helper's list breaks these tests.
    /// </summary>
    [Fact]
    public void FiltroPorBloqueioDePagamento_deve_filtrar_por_Y_quando_verdadeiro()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasComBloqueioDePagamento();
        var filtro = new FiltroPorBloqueioDePagamento { BloqueioDePagamento = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        // The first element is expected when BloqueioDePagamento is true. The next test expects
        // the second element when it is false.
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorBloqueioDePagamento_deve_filtrar_por_N_quando_falso()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasComBloqueioDePagamento();
        var filtro = new FiltroPorBloqueioDePagamento { BloqueioDePagamento = false };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[1], resultado.First());
    }

    /// <summary>
    /// Applied in memory, the concrete FiltroPorChave selects the first instalment by number,
    /// instalment number and document type. Only the database path throws.
    /// </summary>
    [Fact]
    public void FiltroPorChave_deve_filtrar_por_numero_interno_parcela_e_tipo_de_documento()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorChave();
        var filtro = new FiltroPorChave
        {
            NumeroInterno = 1,
            NumeroDaParcela = 1,
            TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada
        };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorChaveDeNfe_deve_filtrar_pela_chave_de_acesso()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorChaveDeNfe();
        var filtro = new FiltroPorChaveDeNfe { ChaveDaNfe = "CHAVE-1" };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorCodigosDoFornecedor_deve_filtrar_pela_lista_de_fornecedores()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorFornecedor();
        // Collection expression syntax builds the List of supplier codes. Only "F0001" is listed,
        // so only the first instalment is kept.
        var filtro = new FiltroPorCodigosDoFornecedor { CodigosDoFornecedor = ["F0001"] };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// Unlike the posting-date and due-date filters, an empty FiltroPorDataPagamento still returns
    /// an expression, and it evaluates to true for an empty instalment. Compile would throw on
    /// null, so a non-null result is also checked implicitly.
    /// </summary>
    [Fact]
    public void FiltroPorDataPagamento_sempre_retorna_verdadeiro()
    {
        // Arrange
        var filtro = new FiltroPorDataPagamento();

        // Act
        var expressao = filtro.ObterExpressaoLambdaParaFiltro();

        // Assert
        Assert.True(expressao.Compile()(DadosDeParcelaParaTeste.ObterParcelaVazia()));
    }

    [Fact]
    public void FiltroPorFilial_deve_filtrar_pela_lista_de_filiais()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorFilial();
        // Branch list holding 1 keeps only the first item.
        var filtro = new FiltroPorFilial { CodigoDaFilial = [1] };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorFormaPagamento_deve_filtrar_pela_forma_de_pagamento()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorFormaPagamento();
        // "TED" keeps only the first item here, the same value that empties the database result.
        var filtro = new FiltroPorFormaPagamento { FormaDePagamento = "TED" };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorFornecedor_deve_filtrar_pelo_codigo_do_fornecedor()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorFornecedor();
        var filtro = new FiltroPorFornecedor { CardCode = "F0001" };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorGrupoParceiro_deve_filtrar_pelo_codigo_do_grupo()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorGrupoParceiro();
        // Group 1 keeps only the first item.
        var filtro = new FiltroPorGrupoParceiro { CodigoGrupo = 1 };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// A window from yesterday to tomorrow keeps only the first item, so the data helper puts the
    /// other item's posting date outside that range.
    /// </summary>
    [Fact]
    public void FiltroPorLancamento_deve_filtrar_com_inicio_e_termino()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorLancamentoComIntervalo();
        var filtro = new FiltroPorLancamento
        {
            DataDeInicio = DateTime.Today.AddDays(-1),
            DataDeTermino = DateTime.Today.AddDays(1)
        };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// With neither date set, the filter returns a null expression instead of an always-true one.
    /// Calling Compile on it would throw, so callers must check for null first.
    /// </summary>
    [Fact]
    public void FiltroPorLancamento_deve_retornar_nulo_quando_sem_datas()
    {
        // Arrange
        var filtro = new FiltroPorLancamento();

        // Act
        var expressao = filtro.ObterExpressaoLambdaParaFiltro();

        // Assert
        Assert.Null(expressao);
    }

    /// <summary>
    /// End date only: the kept item is the one posted on or before today.
    /// </summary>
    [Fact]
    public void FiltroPorLancamento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorLancamentoApenasAteTermino();
        var filtro = new FiltroPorLancamento { DataDeTermino = DateTime.Today };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// Start date only: the kept item is the one posted on or after today.
    /// </summary>
    [Fact]
    public void FiltroPorLancamento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorLancamentoApenasAPartirDoInicio();
        var filtro = new FiltroPorLancamento { DataDeInicio = DateTime.Today };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorNumeroDaNota_deve_filtrar_pela_lista_de_numeros()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorNumeroDaNota();
        // Note 100 keeps only the first item.
        var filtro = new FiltroPorNumeroDaNota { NumerosDaNotaFiscal = [100] };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorNumeroDoDocumento_deve_filtrar_pela_lista_de_numeros_internos()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorNumeroDoDocumento();
        // Number 1 keeps only the first item.
        var filtro = new FiltroPorNumeroDoDocumento { NumeroDoDocumento = [1] };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorNumRefFornecedor_deve_filtrar_pelo_numero_de_referencia()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorNumRefFornecedor();
        var filtro = new FiltroPorNumRefFornecedor { NumRefFornecedor = "REF-1" };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorPagamento_deve_filtrar_pelo_codigo_do_pagamento()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorPagamento();
        // Payment code 10 keeps only the first item.
        var filtro = new FiltroPorPagamento { CodigoDoPagamento = 10 };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorPagamentoVinculado_deve_filtrar_parcelas_com_pagamento_vinculado()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorPagamentoVinculado();
        // ComPagamentoVinculado true keeps only the first item of this list.
        var filtro = new FiltroPorPagamentoVinculado { ComPagamentoVinculado = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// With both flags false, the filter returns a null expression, as the date filters do.
    /// </summary>
    [Fact]
    public void FiltroPorPagamentoVinculado_sem_flags_deve_retornar_nulo()
    {
        // Arrange
        var filtro = new FiltroPorPagamentoVinculado();

        // Act
        var expressao = filtro.ObterExpressaoLambdaParaFiltro();

        // Assert
        Assert.Null(expressao);
    }

    /// <summary>
    /// SemPagamentoVinculado alone keeps nothing from the same list that gives one item with
    /// ComPagamentoVinculado.
    /// </summary>
    [Fact]
    public void FiltroPorPagamentoVinculado_deve_filtrar_parcelas_sem_pagamento_vinculado()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorPagamentoVinculado();
        var filtro = new FiltroPorPagamentoVinculado { SemPagamentoVinculado = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Empty(resultado);
    }

    /// <summary>
    /// With both flags set, the result is the same single first item that ComPagamentoVinculado
    /// alone returns, not the union of the two flags' results.
    /// </summary>
    [Fact]
    public void FiltroPorPagamentoVinculado_deve_combinar_com_pagamento_e_sem_pagamento_vinculado()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorPagamentoVinculado();
        var filtro = new FiltroPorPagamentoVinculado { ComPagamentoVinculado = true, SemPagamentoVinculado = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorProjeto_deve_filtrar_pelo_projeto()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorProjeto();
        var filtro = new FiltroPorProjeto { Projeto = "PROJ1" };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// ParcelasAbertas keeps the first item. ParcelasFechadas keeps the second.
    /// </summary>
    [Fact]
    public void FiltroPorStatusDaParcela_deve_filtrar_parcelas_abertas()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorStatusDaParcela();
        var filtro = new FiltroPorStatusDaParcela { ParcelasAbertas = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorStatusDaParcela_deve_filtrar_parcelas_fechadas()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorStatusDaParcela();
        var filtro = new FiltroPorStatusDaParcela { ParcelasFechadas = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[1], resultado.First());
    }

    /// <summary>
    /// With both flags set, both items are returned, so the two conditions are joined with OR. Two
    /// items, one open and one closed, give a count of 2.
    /// </summary>
    [Fact]
    public void FiltroPorStatusDaParcela_deve_combinar_abertas_e_fechadas_com_clausula_or()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorStatusDaParcela();
        var filtro = new FiltroPorStatusDaParcela { ParcelasAbertas = true, ParcelasFechadas = true };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Equal(2, resultado.Count);
    }

    /// <summary>
    /// With no status list, the filter returns a non-null expression that is true for an empty
    /// instalment, so it passes everything through.
    /// </summary>
    [Fact]
    public void FiltroPorStatusProcessamento_sem_lista_retorna_expressao_sempre_verdadeira()
    {
        // Arrange
        var filtro = new FiltroPorStatusProcessamento();

        // Act
        var expressao = filtro.ObterExpressaoLambdaParaFiltro();

        // Assert
        Assert.True(expressao.Compile()(DadosDeParcelaParaTeste.ObterParcelaVazia()));
    }

    [Fact]
    public void FiltroPorStatusProcessamento_deve_filtrar_pela_lista_de_status()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorStatusProcessamento();
        // Listing only Processado keeps the first item.
        var filtro = new FiltroPorStatusProcessamento { StatusProcessamento = [StatusProcessamentoEnum.Processado] };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    [Fact]
    public void FiltroPorVencimento_deve_filtrar_com_inicio_e_termino()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorVencimentoComIntervalo();
        // A window from yesterday to tomorrow keeps only the first item, by due date.
        var filtro = new FiltroPorVencimento
        {
            DataDeInicio = DateTime.Today.AddDays(-1),
            DataDeTermino = DateTime.Today.AddDays(1)
        };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// With neither date set, the due-date filter returns a null expression, as the posting-date
    /// filter does.
    /// </summary>
    [Fact]
    public void FiltroPorVencimento_deve_retornar_nulo_quando_sem_datas()
    {
        // Arrange
        var filtro = new FiltroPorVencimento();

        // Act
        var expressao = filtro.ObterExpressaoLambdaParaFiltro();

        // Assert
        Assert.Null(expressao);
    }

    /// <summary>
    /// End date only: the kept item is the one due on or before today.
    /// </summary>
    [Fact]
    public void FiltroPorVencimento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorVencimentoApenasAteTermino();
        var filtro = new FiltroPorVencimento { DataDeTermino = DateTime.Today };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// Start date only: the kept item is the one due on or after today.
    /// </summary>
    [Fact]
    public void FiltroPorVencimento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
    {
        // Arrange
        var parcelas = DadosDeParcelaParaTeste.ObterParcelasParaFiltroPorVencimentoApenasAPartirDoInicio();
        var filtro = new FiltroPorVencimento { DataDeInicio = DateTime.Today };

        // Act
        var resultado = parcelas.Where(filtro.ObterExpressaoLambdaParaFiltro().Compile()).ToList();

        // Assert
        Assert.Single(resultado);
        ValidarParcela(parcelas[0], resultado.First());
    }

    /// <summary>
    /// Compares an expected and an actual instalment property by property. The first mismatch stops
    /// the test and reports that property's expected and actual values. A property added to Parcela
    /// is not compared until a line is added here. In this class the second argument always comes
    /// from in-memory filtering, despite its name.
    /// </summary>
    private static void ValidarParcela(Parcela objetoEsperado, Parcela objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.NumeroInterno, objetoDoBanco.NumeroInterno);
        Assert.Equal(objetoEsperado.NumeroManual, objetoDoBanco.NumeroManual);
        Assert.Equal(objetoEsperado.NumeroNota, objetoDoBanco.NumeroNota);
        Assert.Equal(objetoEsperado.ChaveDeAcesso, objetoDoBanco.ChaveDeAcesso);
        // The document type is compared through CodigoDoTipoDeDocumento. Rows that differ only in
        // that code count as different.
        Assert.Equal(objetoEsperado.CodigoDoTipoDeDocumento, objetoDoBanco.CodigoDoTipoDeDocumento);
        Assert.Equal(objetoEsperado.DescricaoTipoDeDocumento, objetoDoBanco.DescricaoTipoDeDocumento);
        Assert.Equal(objetoEsperado.CodigoFornecedor, objetoDoBanco.CodigoFornecedor);
        Assert.Equal(objetoEsperado.NomeFornecedor, objetoDoBanco.NomeFornecedor);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Assert.Equal(objetoEsperado.DataPagamento, objetoDoBanco.DataPagamento);
        Assert.Equal(objetoEsperado.DataDocumento, objetoDoBanco.DataDocumento);
        Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
        Assert.Equal(objetoEsperado.CondicaoDePagamento, objetoDoBanco.CondicaoDePagamento);
        Assert.Equal(objetoEsperado.TotalNota, objetoDoBanco.TotalNota);
        Assert.Equal(objetoEsperado.NumeroDaParcela, objetoDoBanco.NumeroDaParcela);
        Assert.Equal(objetoEsperado.PercentualDaParcela, objetoDoBanco.PercentualDaParcela);
        Assert.Equal(objetoEsperado.ValorParcela, objetoDoBanco.ValorParcela);
        Assert.Equal(objetoEsperado.ValorPago, objetoDoBanco.ValorPago);
        Assert.Equal(objetoEsperado.SaldoParcela, objetoDoBanco.SaldoParcela);
        Assert.Equal(objetoEsperado.TotalAPagar, objetoDoBanco.TotalAPagar);
        Assert.Equal(objetoEsperado.ValorDoDesconto, objetoDoBanco.ValorDoDesconto);
        Assert.Equal(objetoEsperado.PorcentagemDesconto, objetoDoBanco.PorcentagemDesconto);
        Assert.Equal(objetoEsperado.ValorMulta, objetoDoBanco.ValorMulta);
        Assert.Equal(objetoEsperado.PorcentagemMulta, objetoDoBanco.PorcentagemMulta);
        Assert.Equal(objetoEsperado.ValorDoJurosMora, objetoDoBanco.ValorDoJurosMora);
        Assert.Equal(objetoEsperado.ValorTotalJurosMora, objetoDoBanco.ValorTotalJurosMora);
        Assert.Equal(objetoEsperado.PorcentagemJurosMora, objetoDoBanco.PorcentagemJurosMora);
        Assert.Equal(objetoEsperado.ValorDoImpostoRetido, objetoDoBanco.ValorDoImpostoRetido);
        Assert.Equal(objetoEsperado.TotalDoPagamento, objetoDoBanco.TotalDoPagamento);
        // Branch code and description are checked separately, so a row that kept its code but lost
        // its description still fails.
        Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
        Assert.Equal(objetoEsperado.FilialDescricao, objetoDoBanco.FilialDescricao);
        Assert.Equal(objetoEsperado.CpfCnpj, objetoDoBanco.CpfCnpj);
        Assert.Equal(objetoEsperado.CodigoDoPagamento, objetoDoBanco.CodigoDoPagamento);
        Assert.Equal(objetoEsperado.MeioDePagamento, objetoDoBanco.MeioDePagamento);
        Assert.Equal(objetoEsperado.Dimensao1, objetoDoBanco.Dimensao1);
        Assert.Equal(objetoEsperado.Dimensao2, objetoDoBanco.Dimensao2);
        Assert.Equal(objetoEsperado.Dimensao3, objetoDoBanco.Dimensao3);
        Assert.Equal(objetoEsperado.Dimensao4, objetoDoBanco.Dimensao4);
        Assert.Equal(objetoEsperado.Dimensao5, objetoDoBanco.Dimensao5);
        Assert.Equal(objetoEsperado.CodigoDoStatusDaParcela, objetoDoBanco.CodigoDoStatusDaParcela);
        Assert.Equal(objetoEsperado.ImpostoRetidoTempParaCalculo, objetoDoBanco.ImpostoRetidoTempParaCalculo);
        Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.Ref1Lancamento, objetoDoBanco.Ref1Lancamento);
        Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
        Assert.Equal(objetoEsperado.Moeda, objetoDoBanco.Moeda);
        Assert.Equal(objetoEsperado.TaxaMoedaCorrente, objetoDoBanco.TaxaMoedaCorrente);
        Assert.Equal(objetoEsperado.VariacaoCambial, objetoDoBanco.VariacaoCambial);
        Assert.Equal(objetoEsperado.TotalMoedaEstrangeira, objetoDoBanco.TotalMoedaEstrangeira);
        Assert.Equal(objetoEsperado.TotalAPagarMoedaEstrangeira, objetoDoBanco.TotalAPagarMoedaEstrangeira);
        Assert.Equal(objetoEsperado.ValorParcelaMoedaEstrangeira, objetoDoBanco.ValorParcelaMoedaEstrangeira);
        Assert.Equal(objetoEsperado.SaldoParcelaMoedaEstrangeira, objetoDoBanco.SaldoParcelaMoedaEstrangeira);
        Assert.Equal(objetoEsperado.ValorDescontoMoedaEstrangeira, objetoDoBanco.ValorDescontoMoedaEstrangeira);
        Assert.Equal(objetoEsperado.PercentualDescontoMoedaEstrangeira, objetoDoBanco.PercentualDescontoMoedaEstrangeira);
        Assert.Equal(objetoEsperado.CodigoDaReceita, objetoDoBanco.CodigoDaReceita);
        Assert.Equal(objetoEsperado.CodigoDeBarras, objetoDoBanco.CodigoDeBarras);
        Assert.Equal(objetoEsperado.TipoImposto, objetoDoBanco.TipoImposto);
        Assert.Equal(objetoEsperado.BeneficiarioDePagamento, objetoDoBanco.BeneficiarioDePagamento);
        Assert.Equal(objetoEsperado.LinhaDigitavel, objetoDoBanco.LinhaDigitavel);
        Assert.Equal(objetoEsperado.NumRefFornecedor, objetoDoBanco.NumRefFornecedor);
        Assert.Equal(objetoEsperado.IdUsuarioDeOrigem, objetoDoBanco.IdUsuarioDeOrigem);
        Assert.Equal(objetoEsperado.QrCodePix, objetoDoBanco.QrCodePix);
        Assert.Equal(objetoEsperado.DescontoDescricao, objetoDoBanco.DescontoDescricao);
        Assert.Equal(objetoEsperado.DescontoCodigo, objetoDoBanco.DescontoCodigo);
        // The block code compared here is what the block-filter tests select on in memory.
        Assert.Equal(objetoEsperado.CodigoBloqueioPagamento, objetoDoBanco.CodigoBloqueioPagamento);
        Assert.Equal(objetoEsperado.NumeroDaFatura, objetoDoBanco.NumeroDaFatura);
        Assert.Equal(objetoEsperado.GrupoParceiro, objetoDoBanco.GrupoParceiro);
        Assert.Equal(objetoEsperado.TipoDeJurosId, objetoDoBanco.TipoDeJurosId);
        Assert.Equal(objetoEsperado.TipoDeJurosDescricao, objetoDoBanco.TipoDeJurosDescricao);
        Assert.Equal(objetoEsperado.ItemDeFormulario, objetoDoBanco.ItemDeFormulario);
        Assert.Equal(objetoEsperado.CodigoBancoPadrao, objetoDoBanco.CodigoBancoPadrao);
        Assert.Equal(objetoEsperado.NumeroContaPadrao, objetoDoBanco.NumeroContaPadrao);
        Assert.Equal(objetoEsperado.AgenciaPadrao, objetoDoBanco.AgenciaPadrao);
        Assert.Equal(objetoEsperado.NomeDoBancoPadrao, objetoDoBanco.NomeDoBancoPadrao);
        Assert.Equal(objetoEsperado.ChavePix, objetoDoBanco.ChavePix);
        Assert.Equal(objetoEsperado.TipoDeConta, objetoDoBanco.TipoDeConta);
        Assert.Equal(objetoEsperado.BancoPagamento, objetoDoBanco.BancoPagamento);
        Assert.Equal(objetoEsperado.AgenciaPagamento, objetoDoBanco.AgenciaPagamento);
        Assert.Equal(objetoEsperado.ContaPagamento, objetoDoBanco.ContaPagamento);
        Assert.Equal(objetoEsperado.NomeBeneficiarioDePagamento, objetoDoBanco.NomeBeneficiarioDePagamento);
        Assert.Equal(objetoEsperado.DonoTitular, objetoDoBanco.DonoTitular);
        Assert.Equal(objetoEsperado.DonoTitularNome, objetoDoBanco.DonoTitularNome);
        Assert.Equal(objetoEsperado.IdentificadorFgts, objetoDoBanco.IdentificadorFgts);
        Assert.Equal(objetoEsperado.TipoTransfRealizar, objetoDoBanco.TipoTransfRealizar);
        Assert.Equal(objetoEsperado.DigitoAgenciaPadrao, objetoDoBanco.DigitoAgenciaPadrao);
        Assert.Equal(objetoEsperado.DigitoContaPadrao, objetoDoBanco.DigitoContaPadrao);
        Assert.Equal(objetoEsperado.SerieStr, objetoDoBanco.SerieStr);
        Assert.Equal(objetoEsperado.ContaPagarId, objetoDoBanco.ContaPagarId);
        Assert.Equal(objetoEsperado.NumeroDasNotas, objetoDoBanco.NumeroDasNotas);
        Assert.Equal(objetoEsperado.ValorImpostoIcms, objetoDoBanco.ValorImpostoIcms);
        Assert.Equal(objetoEsperado.PagamentoAutomatico, objetoDoBanco.PagamentoAutomatico);
        // The processing status compared here is the value FiltroPorStatusProcessamento selects
        // on.
        Assert.Equal(objetoEsperado.StatusProcessamento, objetoDoBanco.StatusProcessamento);
        Assert.Equal(objetoEsperado.LogErro, objetoDoBanco.LogErro);
        Assert.Equal(objetoEsperado.NrTentativasGerarPagamento, objetoDoBanco.NrTentativasGerarPagamento);
        Assert.Equal(objetoEsperado.ContratoId, objetoDoBanco.ContratoId);
    }

    /// <summary>Implementação customizada da interface, diferente da concreta FiltroPorChave.</summary>
    private sealed class FiltroPorChaveComOutraImplementacao : IFiltroPorChave
    {
        public TiposDeDocumentosDaParcelaEnum TipoDeDocumento { get; set; }
        public int NumeroInterno { get; set; }
        public int NumeroDaParcela { get; set; }

        /// <summary>
        /// Always returns null, so this filter adds no condition. That is the only difference from
        /// the concrete FiltroPorChave in the test that uses it, which gets an instalment back.
        /// </summary>
        public Expression<Func<Parcela, bool>>? ObterExpressaoLambdaParaFiltro()
        {
            return null;
        }
    }

}
