/*
 * Integration tests for the receivable boleto repository that run against a real database. Each
 * test empties the tables it uses through IBancoDeDadosParaTeste, inserts rows built by
 * DadosDeBoletoDoSapParaTeste and DadosDoJoinDeBoletoParaTeste, then checks the repository
 * results. Invoice-based tests link OBOE, ORCT, RCT2, INV6 and OINV rows. Journal-entry tests
 * query through ObterPorLcm and link ORCT, RCT2, JDT1 and OJDT rows. Because tests share and wipe
 * tables, each one must set up all the rows it needs.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap;


/// <summary>
/// Tests in one xUnit collection never run in parallel with each other, which matters here because
/// every test clears and refills the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioBoletoReceberDoSap
{
    /// <summary>
    /// The repository under test, resolved from the fixture's service provider, so it works against
    /// the same database the tests fill.
    /// </summary>
    private readonly MeldeVel.Dominio.Sbo.BoletosSap.ITodosOsBoletoReceberDoSap _todosOsBoletoReceberDoSap;
    /// <summary>
    /// Helper used to clear tables and insert raw rows by table name, bypassing the repository.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    private const string TabelaBoletoDoSap = "OBOE";
    /// <summary>
    /// xUnit builds a new instance for every test, so migrations run before each test and the
    /// schema exists before any table is cleared or filled.
    /// </summary>
    public TestesDoRepositorioBoletoReceberDoSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            
        _todosOsBoletoReceberDoSap = fixture.Provider.GetRequiredService<MeldeVel.Dominio.Sbo.BoletosSap.ITodosOsBoletoReceberDoSap>()
                                     ?? throw new Exception("Serviço ITodosOsBoletoReceberDoSap não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_boleto_pelo_id()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);
        
        // The test name links status "G" to a generated boleto and "O" to the receivable type;
        // later tests change one of the two letters to get a negative case.
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "O");
        
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);

        
        // The lookup key 1 matches the boleto id passed to ObterBoletoParaTeste.
        var boleto = _todosOsBoletoReceberDoSap.ObterPor(1);

        Assert.NotNull(boleto);
        Assert.Equal(1, boleto.BoletoId);
    }

    [Fact]
    public void Nao_deve_encontrar_boleto_com_id_inexistente()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);
        
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "O");
        
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);
        
        // The id 999999 differs from the only row inserted, so a missing row yields null rather
        // than an exception.
        var boleto = _todosOsBoletoReceberDoSap.ObterPor(999999);

        Assert.Null(boleto);
    }

    [Fact]
    public void Deve_indicar_boletos_em_aberto_quando_existe_boleto_gerado_a_receber()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);
        
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "O");
        
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);
        
        var retorno = _todosOsBoletoReceberDoSap.ExisteBoletosEmAberto();

        Assert.True(retorno);
    }

    [Fact]
    public void Nao_deve_indicar_boletos_em_aberto_quando_boleto_gerado_nao_e_do_tipo_a_receber()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);
        
        // Same status "G" as the positive case, with the type changed to "C", so only the type
        // rule is exercised.
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "C");
        
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);
        
        var retorno = _todosOsBoletoReceberDoSap.ExisteBoletosEmAberto();

        Assert.False(retorno);
    }

    [Fact]
    public void Nao_deve_indicar_boletos_em_aberto_quando_nao_ha_boleto_com_status_gerado()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);
        
        // The type stays "O" and only the status changes to "P", isolating the status rule.
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "P", "O");
        
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);
        
        var retorno = _todosOsBoletoReceberDoSap.ExisteBoletosEmAberto();

        Assert.False(retorno);
    }

    [Fact]
    public void Deve_lancar_excecao_ao_consultar_boletos_por_filtro_sem_informar_o_tipo_de_documento()
    {
        // Calling ObterPor with no filters must fail. xUnit's Assert.Throws requires exactly
        // Exception, not a subclass, so throwing a derived type would fail this test.
        Assert.Throws<Exception>(() => _todosOsBoletoReceberDoSap.ObterPor());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_filtro_de_tipo_de_documento_so_contem_lancamento_contabil()
    {
        // No tables are cleared here: the test expects document type 30 alone to give ObterPor an
        // empty, non-null list, whatever rows earlier tests left behind.
        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPor(filtroTipoDocumento);

        Assert.NotNull(boletos);
        Assert.Empty(boletos);
    }

    [Fact]
    public void Deve_lancar_excecao_ao_consultar_boletos_por_lcm_sem_informar_o_tipo_de_documento()
    {
        // ObterPorLcm follows the same rule as ObterPor and must throw when no document-type
        // filter is passed.
        Assert.Throws<Exception>(() => _todosOsBoletoReceberDoSap.ObterPorLcm());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_ao_consultar_boletos_por_lcm_quando_tipo_de_documento_nao_contem_lancamento_contabil()
    {
        // The mirror of the ObterPor case: the journal-entry query given only type 13 must return
        // an empty, non-null list.
        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPorLcm(filtroTipoDocumento);

        Assert.NotNull(boletos);
        Assert.Empty(boletos);
    }

    [Fact]
    public void Deve_retornar_boleto_com_o_join_completo_quando_filtro_e_nota_fiscal_de_saida()
    {
        LimparTabelasDoJoin();

        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(10, "G", "O");
        // PmntNum is set to 700, the same number passed to the ORCT and RCT2 builders, so the
        // boleto row and the receipt rows share that value.
        dadosBoleto["PmntNum"] = 700;
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);

        // The chain shares keys: 700 in ORCT and RCT2, then 500 in RCT2, INV6 and OINV. The
        // asserts below expect DocumentoId 500, Documento 9001 from OINV and ValorParcela 1000
        // from INV6.
        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(700, 1));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(700, 500, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(500, 1, 1000m));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(500, 9001));

        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPor(filtroTipoDocumento);

        // Assert.Single both checks that exactly one row came back and returns it for the field
        // checks.
        var boleto = Assert.Single(boletos);
        Assert.Equal(10, boleto.BoletoId);
        Assert.Equal(13, boleto.DocumentoTipo);
        Assert.Equal(500, boleto.DocumentoId);
        Assert.Equal(9001, boleto.Documento);
        Assert.Equal(1, boleto.ParcelaId);
        Assert.Equal(1000m, boleto.ValorParcela);
        Assert.Equal(1, boleto.FilialId);
    }

    [Fact]
    public void Deve_retornar_boleto_quando_filtro_de_tipo_de_documento_contem_mais_de_um_tipo()
    {
        // Uses its own key numbers (703 and 503) but clears the same tables first, so earlier
        // tests' rows cannot add extra results.
        LimparTabelasDoJoin();

        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(13, "G", "O");
        dadosBoleto["PmntNum"] = 703;
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(703, 1));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(703, 503, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(503, 1, 1000m));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(503, 9004));

        // Only a type-13 document is inserted. Adding 18 to the list still returns the boleto, so
        // extra types widen the match instead of narrowing it.
        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = 
            [
                13,
                18
            ]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPor(filtroTipoDocumento);

        var boleto = Assert.Single(boletos);
        Assert.Equal(13, boleto.BoletoId);
        Assert.Equal(13, boleto.DocumentoTipo);
    }

    [Fact]
    public void Deve_retornar_boleto_quando_combinado_com_filtros_adicionais_de_ids_e_status()
    {
        LimparTabelasDoJoin();
        
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(11, "G", "O");
        dadosBoleto["PmntNum"] = 701;
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);
        
        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(701, 1));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(701, 501, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(501, 1, 1000m));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(501, 9002));

        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };
        
        // Each extra filter matches the inserted row (id 11, status "G"), so the single result
        // shows the filters combine without excluding a valid row.
        var filtroIds = new FiltroBoletoDoSapPorIds
        {
            Ids = [11]
        };
        
        var filtroStatus = new FiltroBoletoDoSapPorStatusIds
        {
            StatusIds = ["G"]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPor(filtroTipoDocumento, filtroIds, filtroStatus);

        var boleto = Assert.Single(boletos);
        Assert.Equal(11, boleto.BoletoId);
    }

    [Fact]
    public void Nao_deve_retornar_boleto_quando_filtro_adicional_de_ids_nao_corresponde()
    {
        LimparTabelasDoJoin();
        
        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(12, "G", "O");
        dadosBoleto["PmntNum"] = 702;
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);
        
        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(702, 1));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(702, 502, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(502, 1, 1000m));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(502, 9003));

        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };
        
        // Here 13 is a boleto id, not a document type. It differs from the inserted boleto 12, so
        // an extra filter that fails makes the result empty even though the type filter matches.
        var filtroIds = new FiltroBoletoDoSapPorIds
        {
            Ids = [13]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPor(filtroTipoDocumento, filtroIds);

        Assert.Empty(boletos);
    }

    [Fact]
    public void Deve_retornar_boleto_com_o_join_completo_quando_filtro_e_lancamento_contabil()
    {
        LimparTabelasDoJoin();
        // LimparTabelasDoJoin leaves the journal-entry tables alone, so the ObterPorLcm tests
        // clear JDT1 and OJDT themselves.
        _banco.LimparTabela("JDT1");
        _banco.LimparTabela("OJDT");

        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(20, "G", "O");
        // Unlike the invoice tests, PmntNum is not overridden. The boleto id 20 is passed as the
        // third argument of ObterContaReceberParaTeste instead.
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(750, 1, 20));
        // Keys chain as 750 (ORCT, RCT2), then 800 (RCT2, JDT1, OJDT). The asserts expect
        // DocumentoId 600 from JDT1 and OJDT, Documento 7001 from OJDT, ParcelaId 3 from RCT2 and
        // JDT1, and ValorParcela 1000 from JDT1.
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(750, 800, 1, 3, "24", "30"));
        _banco.Inserir("JDT1", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilLinhaParaTeste(800, 3, 600, 1000m, "30", "30"));
        _banco.Inserir("OJDT", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilParaTeste(800, 7001, 600, "30"));

        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPorLcm(filtroTipoDocumento);

        var boleto = Assert.Single(boletos);
        Assert.Equal(20, boleto.BoletoId);
        Assert.Equal(30, boleto.DocumentoTipo);
        Assert.Equal(600, boleto.DocumentoId);
        Assert.Equal(7001, boleto.Documento);
        Assert.Equal(3, boleto.ParcelaId);
        Assert.Equal(1000m, boleto.ValorParcela);
    }

    [Fact]
    public void Deve_retornar_boleto_por_lcm_quando_combinado_com_filtro_adicional_de_ids()
    {
        LimparTabelasDoJoin();
        _banco.LimparTabela("JDT1");
        _banco.LimparTabela("OJDT");

        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(21, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);

        // Setup mirrors the previous test with new keys (751, 801, 601), and boleto id 21 again
        // passed as ORCT's third argument.
        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(751, 1, 21));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(751, 801, 1, 3, "24", "30"));
        _banco.Inserir("JDT1", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilLinhaParaTeste(801, 3, 601, 1000m, "30", "30"));
        _banco.Inserir("OJDT", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilParaTeste(801, 7002, 601, "30"));

        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };

        // The id filter matches the inserted boleto 21, so it keeps the single row that the type
        // filter already selects.
        var filtroIds = new FiltroBoletoDoSapPorIds
        {
            Ids = [21]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPorLcm(filtroTipoDocumento, filtroIds);

        var boleto = Assert.Single(boletos);
        Assert.Equal(21, boleto.BoletoId);
    }

    [Fact]
    public void Nao_deve_retornar_boleto_por_lcm_quando_filtro_adicional_de_ids_nao_corresponde()
    {
        LimparTabelasDoJoin();
        _banco.LimparTabela("JDT1");
        _banco.LimparTabela("OJDT");

        var dadosBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(22, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dadosBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(752, 1, 22));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(752, 802, 1, 3, "24", "30"));
        _banco.Inserir("JDT1", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilLinhaParaTeste(802, 3, 602, 1000m, "30", "30"));
        _banco.Inserir("OJDT", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilParaTeste(802, 7003, 602, "30"));

        var filtroTipoDocumento = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };

        // Id 23 matches no inserted boleto (22), so the id filter narrows the ObterPorLcm result
        // to empty.
        var filtroIds = new FiltroBoletoDoSapPorIds
        {
            Ids = [23]
        };

        var boletos = _todosOsBoletoReceberDoSap.ObterPorLcm(filtroTipoDocumento, filtroIds);

        Assert.Empty(boletos);
    }

    /// <summary>
    /// Clears the boleto table and the four tables used by the invoice tests. Tests that also use
    /// JDT1 and OJDT must clear those separately.
    /// </summary>
    private void LimparTabelasDoJoin()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);
        _banco.LimparTabela("ORCT");
        _banco.LimparTabela("RCT2");
        _banco.LimparTabela("INV6");
        _banco.LimparTabela("OINV");
    }
}
