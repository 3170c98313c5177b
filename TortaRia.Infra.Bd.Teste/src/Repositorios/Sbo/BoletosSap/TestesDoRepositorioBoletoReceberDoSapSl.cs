using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap;

/// <summary>
/// Tests in this collection share the xUnit collection fixture and run one after another. They
/// clear and fill the same tables, so running them in parallel would break the asserted row counts.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioBoletoReceberDoSapSl
{
    /// <summary>
    /// A new instance is built for each test, because xUnit creates a new test-class object per
    /// test method.
    /// </summary>
    private readonly ITodosOsBoletoReceberDoSap _todosOsBoletoReceberDoSapSl;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Name of the boleto table, used by every test that clears or seeds it. Other table names are
    /// written inline.
    /// </summary>
    private const string TabelaBoletoDoSap = "OBOE";

    /// <summary>
    /// Runs before every test. It applies all migrations first, so the tables exist before
    /// LimparTabela or Inserir touch them.
    /// </summary>
    public TestesDoRepositorioBoletoReceberDoSapSl(TesteFixture fixture)
    {
        var fabrica = fixture.Provider.GetRequiredService<IFabricaDeMigracoes>();
        fabrica.RodarTodasMigracoes();

        var controleDeTransacao = fixture.Provider.GetRequiredService<IControleDeTransacao>();
        var empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        var mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
        // A loose Moq mock with no setups, so any call to it returns default values. The
        // assertions below depend only on rows read from the database.
        var serviceLayerApi = new Mock<IServiceLayerApi>().Object;

        // The repository is built by hand instead of resolved from the provider, so the mocked
        // service-layer API can be passed in with the real transaction control, logged company and
        // mapping cache.
        _todosOsBoletoReceberDoSapSl =
            new TodosOsBoletoReceberDoSapSl(
                controleDeTransacao,
                empresaLogada,
                serviceLayerApi,
                mapeamentoCache);

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_boleto_pelo_id()
    {
        // Clearing before seeding keeps rows from earlier tests out of the lookup.
        _banco.LimparTabela(TabelaBoletoDoSap);

        // Boleto 1 with the arguments "G" and "O". This is the same pair that the open-boleto test
        // below expects to be reported as open.
        var dados = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dados);

        var boleto = _todosOsBoletoReceberDoSapSl.ObterPor(1);

        Assert.NotNull(boleto);
        Assert.Equal(1, boleto.BoletoId);
    }

    [Fact]
    public void Nao_deve_encontrar_boleto_com_id_inexistente()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);

        var dados = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dados);

        // 999999 does not match the only seeded id, which is 1, so the lookup must return null
        // rather than throw.
        var boleto = _todosOsBoletoReceberDoSapSl.ObterPor(999999);

        Assert.Null(boleto);
    }

    [Fact]
    public void Deve_indicar_boletos_em_aberto_quando_existe_boleto_gerado_a_receber()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);

        var dados = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dados);

        var existe = _todosOsBoletoReceberDoSapSl.ExisteBoletosEmAberto();

        // With one row seeded with ("G", "O"), the repository must report open boletos. The next
        // two tests change one argument at a time to show that both values matter.
        Assert.True(existe);
    }

    [Fact]
    public void Nao_deve_indicar_boletos_em_aberto_quando_boleto_gerado_nao_e_do_tipo_a_receber()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);

        // Only the third argument changes, from "O" to "C", and the expected result flips to
        // false.
        var dados = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "G", "C");
        _banco.Inserir(TabelaBoletoDoSap, dados);

        var existe = _todosOsBoletoReceberDoSapSl.ExisteBoletosEmAberto();

        Assert.False(existe);
    }

    [Fact]
    public void Nao_deve_indicar_boletos_em_aberto_quando_nao_ha_boleto_com_status_gerado()
    {
        _banco.LimparTabela(TabelaBoletoDoSap);

        // Only the second argument changes, from "G" to "P", and the expected result is again
        // false.
        var dados = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(1, "P", "O");
        _banco.Inserir(TabelaBoletoDoSap, dados);

        var existe = _todosOsBoletoReceberDoSapSl.ExisteBoletosEmAberto();

        Assert.False(existe);
    }

    [Fact]
    public void Deve_lancar_excecao_ao_consultar_boletos_por_filtro_sem_informar_o_tipo_de_documento()
    {
        // Called with no filter at all. Assert.Throws requires the exact type System.Exception,
        // not a subclass, so a change to the thrown type would fail this test.
        Assert.Throws<Exception>(() => _todosOsBoletoReceberDoSapSl.ObterPor());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_filtro_de_tipo_de_documento_so_contem_lancamento_contabil()
    {
        // Nothing is cleared or seeded here. The test expects ObterPor to return a non-null, empty
        // list when the type filter holds only 30, which is the type the ObterPorLcm tests use.
        var filtro = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPor(filtro);

        Assert.NotNull(boletos);
        Assert.Empty(boletos);
    }

    [Fact]
    public void Deve_lancar_excecao_ao_consultar_boletos_por_lcm_sem_informar_o_tipo_de_documento()
    {
        // Same contract as the ObterPor case above: ObterPorLcm with no filter must throw exactly
        // System.Exception.
        Assert.Throws<Exception>(() => _todosOsBoletoReceberDoSapSl.ObterPorLcm());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_ao_consultar_boletos_por_lcm_quando_tipo_de_documento_nao_contem_lancamento_contabil()
    {
        // The mirror case: ObterPorLcm given only type 13, the type the ObterPor join tests use,
        // must return an empty, non-null list.
        var filtro = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPorLcm(filtro);

        Assert.NotNull(boletos);
        Assert.Empty(boletos);
    }

    [Fact]
    public void Deve_retornar_boleto_com_o_join_completo_quando_filtro_e_nota_fiscal_de_saida()
    {
        // The helper clears OBOE and the four invoice-side tables, so only the rows seeded below
        // can join.
        LimparTabelasDoJoin();

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(10, "G", "O");
        // PmntNum links the boleto to the ORCT and RCT2 rows keyed 700. In the invoice-path tests
        // the third ORCT argument is null, so this column is the only shared key.
        dadosDoBoleto["PmntNum"] = 700;
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        // The chain traced: boleto 10 has PmntNum 700. The RCT2 row links 700 to document 500.
        // INV6 holds installment 1 of 500 for 1000. OINV maps 500 to 9001. The assertions expect
        // DocumentoId 500, Documento 9001, ParcelaId 1 and ValorParcela 1000.
        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(700, 1, null, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(700, 500, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(500, 1, 1000m, "13"));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(500, 9001, "13"));

        var filtro = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPor(filtro);

        var boleto = Assert.Single(boletos);
        Assert.Equal(10, boleto.BoletoId);
        Assert.Equal(13, boleto.DocumentoTipo);
        Assert.Equal(500, boleto.DocumentoId);
        Assert.Equal(9001, boleto.Documento);
        Assert.Equal(1, boleto.ParcelaId);
        Assert.Equal(1000m, boleto.ValorParcela);
        // FilialId 1 matches the second argument passed to the ORCT row above.
        Assert.Equal(1, boleto.FilialId);
    }

    [Fact]
    public void Deve_retornar_boleto_quando_filtro_de_tipo_de_documento_contem_mais_de_um_tipo()
    {
        LimparTabelasDoJoin();

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(13, "G", "O");
        dadosDoBoleto["PmntNum"] = 703;
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(703, 1, null, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(703, 503, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(503, 1, 1000m, "13"));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(503, 9004, "13"));

        // The filter lists two types, but only type-13 rows exist. The single match shows that a
        // list of several types selects rows of any listed type rather than requiring all of them.
        var filtro = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13, 18]
        };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPor(filtro);

        var boleto = Assert.Single(boletos);
        Assert.Equal(13, boleto.BoletoId);
        Assert.Equal(13, boleto.DocumentoTipo);
    }

    [Fact]
    public void Deve_retornar_boleto_quando_combinado_com_filtros_adicionais_de_ids_e_status()
    {
        LimparTabelasDoJoin();

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(11, "G", "O");
        dadosDoBoleto["PmntNum"] = 701;
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(701, 1, null, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(701, 501, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(501, 1, 1000m, "13"));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(501, 9002, "13"));

        var filtroPorTipo = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };
        // The extra filters are applied together with the type filter. Here boleto 11 with status
        // "G" satisfies all three, so exactly one row comes back.
        var filtroPorIds = new FiltroBoletoDoSapPorIds { Ids = [11] };
        var filtroPorStatus = new FiltroBoletoDoSapPorStatusIds { StatusIds = ["G"] };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPor(filtroPorTipo, filtroPorIds, filtroPorStatus);

        var boleto = Assert.Single(boletos);
        Assert.Equal(11, boleto.BoletoId);
    }

    [Fact]
    public void Nao_deve_retornar_boleto_quando_filtro_adicional_de_ids_nao_corresponde()
    {
        LimparTabelasDoJoin();

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(12, "G", "O");
        dadosDoBoleto["PmntNum"] = 702;
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(702, 1, null, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(702, 502, 1, 0, "24", "13"));
        _banco.Inserir("INV6", DadosDoJoinDeBoletoParaTeste.ObterParcelaInvoiceParaTeste(502, 1, 1000m, "13"));
        _banco.Inserir("OINV", DadosDoJoinDeBoletoParaTeste.ObterDocumentoInvoiceParaTeste(502, 9003, "13"));

        var filtroPorTipo = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };
        // The data is the same as in the passing case, but the id filter asks for 13 while the
        // seeded boleto is 12. The empty result shows the id filter narrows the joined rows.
        var filtroPorIds = new FiltroBoletoDoSapPorIds { Ids = [13] };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPor(filtroPorTipo, filtroPorIds);

        Assert.Empty(boletos);
    }

    [Fact]
    public void Deve_retornar_boleto_com_o_join_completo_quando_filtro_e_lancamento_contabil()
    {
        LimparTabelasDoJoin();
        // LimparTabelasDoJoin does not touch JDT1 or OJDT, so the journal-entry tests clear those
        // two tables themselves.
        _banco.LimparTabela("JDT1");
        _banco.LimparTabela("OJDT");

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(20, "G", "O");
        // PmntNum is not set here. Instead the third ORCT argument is 20, equal to the boleto id,
        // while the invoice tests passed null there.
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(750, 1, 20, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(750, 800, 1, 3, "24", "30"));
        _banco.Inserir("JDT1", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilLinhaParaTeste(800, 3, 600, 1000m, "30", "30"));
        _banco.Inserir("OJDT", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilParaTeste(800, 7001, 600, "30"));

        var filtro = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPorLcm(filtro);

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

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(21, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(751, 1, 21, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(751, 801, 1, 3, "24", "30"));
        _banco.Inserir("JDT1", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilLinhaParaTeste(801, 3, 601, 1000m, "30", "30"));
        _banco.Inserir("OJDT", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilParaTeste(801, 7002, 601, "30"));

        var filtroPorTipo = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };
        // The id filter names the seeded boleto, 21, so ObterPorLcm keeps the single joined row.
        var filtroPorIds = new FiltroBoletoDoSapPorIds { Ids = [21] };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPorLcm(filtroPorTipo, filtroPorIds);

        var boleto = Assert.Single(boletos);
        Assert.Equal(21, boleto.BoletoId);
    }

    [Fact]
    public void Nao_deve_retornar_boleto_por_lcm_quando_filtro_adicional_de_ids_nao_corresponde()
    {
        LimparTabelasDoJoin();
        _banco.LimparTabela("JDT1");
        _banco.LimparTabela("OJDT");

        var dadosDoBoleto = DadosDeBoletoDoSapParaTeste.ObterBoletoParaTeste(22, "G", "O");
        _banco.Inserir(TabelaBoletoDoSap, dadosDoBoleto);

        _banco.Inserir("ORCT", DadosDoJoinDeBoletoParaTeste.ObterContaReceberParaTeste(752, 1, 22, "24"));
        _banco.Inserir("RCT2", DadosDoJoinDeBoletoParaTeste.ObterContaReceberLinhaParaTeste(752, 802, 1, 3, "24", "30"));
        _banco.Inserir("JDT1", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilLinhaParaTeste(802, 3, 602, 1000m, "30", "30"));
        _banco.Inserir("OJDT", DadosDoJoinDeBoletoParaTeste.ObterLancamentoContabilParaTeste(802, 7003, 602, "30"));

        var filtroPorTipo = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [30]
        };
        // The seeded boleto is 22 and the filter asks for 23, so ObterPorLcm must return an empty
        // list even though the type filter and the join chain both match.
        var filtroPorIds = new FiltroBoletoDoSapPorIds { Ids = [23] };

        var boletos = _todosOsBoletoReceberDoSapSl.ObterPorLcm(filtroPorTipo, filtroPorIds);

        Assert.Empty(boletos);
    }

    /// <summary>
    /// Clears the boleto table and the invoice-side join tables. Tests that reach JDT1 and OJDT
    /// must clear those two tables separately.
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
