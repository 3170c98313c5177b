/*
 * Tests for the boleto filter classes that run each filter in memory instead of against a
 * database. Each test builds a small list of BoletoDoSap records through CriarBoleto, compiles the
 * expression returned by ObterExpressaoParaFiltro into a delegate, and applies it with LINQ Where.
 * It then checks which BoletoId values remain. Some filters, given no criteria or given a
 * criterion they do not turn into a predicate, return null instead of an expression, and separate
 * tests assert that null.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;
using MeldeVel.Dominio.Sbo.BoletosSap;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap.Filtros;

public class TestesDosFiltrosDeBoletoDoSap
{
    /// <summary>
    /// Every parameter defaults to zero, an empty string or default(DateTime), so a test sets only
    /// the field its filter reads and the records differ in nothing else. Since the default values
    /// match none of the filter values used below, they cannot make a record pass by accident.
    /// </summary>
    private static BoletoDoSap CriarBoleto(
        int boletoId = 0,
        int filialId = 0,
        string statusId = "",
        string tipo = "",
        string formaDePagamento = "",
        DateTime dataDocumento = default,
        DateTime dataVencimento = default) =>
        new()
        {
            BoletoId = boletoId,
            FilialId = filialId,
            StatusId = statusId,
            Tipo = tipo,
            FormaDePagamento = formaDePagamento,
            DataDocumento = dataDocumento,
            DataVencimento = dataVencimento
        };

    [Fact]
    public void FiltroPorIds_deve_selecionar_apenas_os_boletos_informados()
    {
        // The three ids give one excluded record between two selected ones, so a filter that kept
        // everything or only the first match would fail.
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(1),
            CriarBoleto(2),
            CriarBoleto(3)
        };

        var filtro = new FiltroBoletoDoSapPorIds
        {
            Ids = [1, 3]
        };

        // Compile turns the expression tree into an ordinary delegate so Where runs over the List
        // in memory. The null-forgiving operator only silences the nullable warning: if the filter
        // returned null, calling Compile would throw NullReferenceException and the test would
        // fail.
        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        // ToList evaluates the predicate once so the assertions below inspect a fixed result.
        var resultado = boletos.Where(predicado).ToList();

        // The count of two, together with the two Contains checks, proves that id 2 was dropped
        // and that both requested ids were kept, whatever their order in the result.
        Assert.Equal(2, resultado.Count);
        Assert.Contains(resultado, b => b.BoletoId == 1);
        Assert.Contains(resultado, b => b.BoletoId == 3);
    }

    [Fact]
    public void FiltroPorFilialIds_deve_selecionar_apenas_os_boletos_das_filiais_informadas()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(1, filialId: 10),
            CriarBoleto(2, filialId: 20)
        };

        // Filial 10 is not in the list, so only the record with filial 20, id 2, should pass.
        var filtro = new FiltroBoletoDoSapFilialIds
        {
            FilialIds = [20]
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        // Assert.Single fails when the result has zero items or more than one, and it returns the
        // single element for the id check.
        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorStatusIds_deve_selecionar_apenas_os_boletos_com_status_informado()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(1, statusId: "G"),
            CriarBoleto(2, statusId: "P")
        };

        // Only the record whose status equals the one listed value should remain; the other status
        // value tests that no partial or default match slips through.
        var filtro = new FiltroBoletoDoSapPorStatusIds
        {
            StatusIds = ["P"]
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorTipo_deve_selecionar_apenas_os_boletos_com_o_tipo_informado()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(1, tipo: "O"),
            CriarBoleto(2, tipo: "C")
        };

        // A single Tipo value, not a list, so the expected match is equality on that one field.
        var filtro = new FiltroBoletoDoSapPorTipo
        {
            Tipo = "C"
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorFormaDePagamento_deve_selecionar_apenas_os_boletos_com_a_forma_informada()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(1, formaDePagamento: "BOL"),
            CriarBoleto(2, formaDePagamento: "PIX")
        };

        // Same equality check as the Tipo test, applied to FormaDePagamento.
        var filtro = new FiltroBoletoDoSapPorFormaDePagamento
        {
            FormaDePagamento = "PIX"
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorDocumentoTipo_nao_deve_gerar_expressao_de_filtro()
    {
        // Even with a value set, this filter yields no expression, so it adds no predicate when
        // expressions are combined; any code that calls ObterExpressaoParaFiltro must accept null.
        var filtro = new FiltroBoletoDoSapPorDocumentoTipo
        {
            DocumentoTipos = [13]
        };

        var expressao = filtro.ObterExpressaoParaFiltro();

        Assert.Null(expressao);
    }

    [Fact]
    public void FiltroPorDataDoDocumento_deve_filtrar_pelo_intervalo_quando_as_duas_datas_sao_informadas()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(boletoId: 1, dataDocumento: new DateTime(2026, 1, 10)),
            CriarBoleto(boletoId: 2, dataDocumento: new DateTime(2026, 2, 10)),
            CriarBoleto(boletoId: 3, dataDocumento: new DateTime(2026, 3, 10))
        };

        // The start bound falls after the first record and the end bound before the third, so only
        // the middle record, id 2, lies inside the range. No record sits exactly on a bound, so
        // inclusiveness of the ends is not tested here.
        var filtro = new FiltroBoletoDoSapPorDataDoDocumento
        {
            DataDeInicio = new DateTime(2026, 1, 15),
            DataDeTermino = new DateTime(2026, 2, 15)
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorDataDoDocumento_deve_filtrar_apenas_pela_data_de_inicio_quando_termino_nao_e_informado()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(boletoId: 1, dataDocumento: new DateTime(2026, 1, 10)),
            CriarBoleto(boletoId: 2, dataDocumento: new DateTime(2026, 3, 10))
        };

        // With only a start bound the filter must be open at the end: the record before the start
        // is dropped and the later one, id 2, kept.
        var filtro = new FiltroBoletoDoSapPorDataDoDocumento
        {
            DataDeInicio = new DateTime(2026, 2, 1)
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorDataDoDocumento_deve_filtrar_apenas_pela_data_de_termino_quando_inicio_nao_e_informado()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(boletoId: 1, dataDocumento: new DateTime(2026, 1, 10)),
            CriarBoleto(boletoId: 2, dataDocumento: new DateTime(2026, 3, 10))
        };

        // With only an end bound the reverse holds: the later record is dropped and the earlier
        // one, id 1, remains.
        var filtro = new FiltroBoletoDoSapPorDataDoDocumento
        {
            DataDeTermino = new DateTime(2026, 2, 1)
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(1, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorDataDoDocumento_nao_deve_gerar_expressao_quando_nenhuma_data_e_informada()
    {
        // With neither bound set there is nothing to filter on, so the expected result is null
        // rather than a predicate that accepts every record.
        var filtro = new FiltroBoletoDoSapPorDataDoDocumento();

        var expressao = filtro.ObterExpressaoParaFiltro();

        Assert.Null(expressao);
    }

    [Fact]
    public void FiltroPorVencimento_deve_filtrar_pelo_intervalo_quando_as_duas_datas_sao_informadas()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(boletoId: 1, dataVencimento: new DateTime(2026, 1, 10)),
            CriarBoleto(boletoId: 2, dataVencimento: new DateTime(2026, 2, 10)),
            CriarBoleto(boletoId: 3, dataVencimento: new DateTime(2026, 3, 10))
        };

        var filtro = new FiltroBoletoDoSapPorVencimento
        {
            DataDeInicio = new DateTime(2026, 1, 15),
            DataDeTermino = new DateTime(2026, 2, 15)
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorVencimento_deve_filtrar_apenas_pela_data_de_inicio_quando_termino_nao_e_informado()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(boletoId: 1, dataVencimento: new DateTime(2026, 1, 10)),
            CriarBoleto(boletoId: 2, dataVencimento: new DateTime(2026, 3, 10))
        };

        // Start bound only: the due date before it is excluded, leaving id 2.
        var filtro = new FiltroBoletoDoSapPorVencimento
        {
            DataDeInicio = new DateTime(2026, 2, 1)
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(2, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorVencimento_deve_filtrar_apenas_pela_data_de_termino_quando_inicio_nao_e_informado()
    {
        var boletos = new List<BoletoDoSap>
        {
            CriarBoleto(boletoId: 1, dataVencimento: new DateTime(2026, 1, 10)),
            CriarBoleto(boletoId: 2, dataVencimento: new DateTime(2026, 3, 10))
        };

        // End bound only: the due date after it is excluded, leaving id 1.
        var filtro = new FiltroBoletoDoSapPorVencimento
        {
            DataDeTermino = new DateTime(2026, 2, 1)
        };

        var predicado = filtro.ObterExpressaoParaFiltro()!.Compile();

        var resultado = boletos.Where(predicado).ToList();

        var resultadoUnico = Assert.Single(resultado);
        Assert.Equal(1, resultadoUnico.BoletoId);
    }

    [Fact]
    public void FiltroPorVencimento_nao_deve_gerar_expressao_quando_nenhuma_data_e_informada()
    {
        // As with the document-date filter, no bounds means a null expression.
        var filtro = new FiltroBoletoDoSapPorVencimento();

        var expressao = filtro.ObterExpressaoParaFiltro();

        Assert.Null(expressao);
    }
}
