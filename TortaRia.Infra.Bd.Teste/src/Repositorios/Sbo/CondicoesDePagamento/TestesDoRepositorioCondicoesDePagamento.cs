/*
 * Integration tests for the payment-condition repository over table OCTG. Each test clears the
 * table, seeds rows, and then calls either the interface methods or the concrete class's ObterPor
 * overloads, which take a search field, a search value and a list of CondicaoListaDeSelecao
 * conditions. The assertions pin down the filtering rules: an empty field, value or list returns
 * every row; Igual and Contem conditions are joined by And or Or; a condition with filled Filtros
 * is ignored; and the field search is combined with the condition list.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CondicoesDePagamento;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CondicoesDePagamento;

/// <summary>
/// xUnit runs the tests of one collection one after another and shares the fixture among them, so
/// clearing and seeding the shared table in one test does not race with another test.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioCondicoesDePagamento
{
    private readonly ITodasAsSboCondicaoDePagamento _todasAsSboCondicaoDePagamento;
    private readonly IBancoDeDadosParaTeste _banco;
    private const string TabelaCondicaoDePagamento = "OCTG";
    /// <summary>
    /// Casts to the concrete repository to reach its named-argument ObterPor overloads; if the
    /// registered service is of another type, the cast throws InvalidCastException.
    /// </summary>
    private TodasAsSboCondicaoDePagamento Repositorio => (TodasAsSboCondicaoDePagamento)_todasAsSboCondicaoDePagamento;

    /// <summary>
    /// These codes must match GroupNum values in the seed rows, since the assertions compare
    /// against them directly.
    /// </summary>
    private const int CodigoAVista = 1;
    private const int CodigoTrintaSessentaNoventaDias = 2;
    private const int CodigoSessentaDias = 3;
    /// <summary>
    /// Chosen only because no seeded row uses it, so any lookup with it must come back empty.
    /// </summary>
    private const int CodigoInexistente = 9999;
    private const int NumeroDeParcelaUnica = 1;
    private const string SubstringDias = "Dias";
    private const string SubstringSessenta = "60";
    private const string ValorDePesquisaIrrelevante = "qualquer valor";
    /// <summary>
    /// Any non-empty entry in Filtros makes the repository skip that condition, so the text itself
    /// does not matter.
    /// </summary>
    private const string FiltroQueDesativaACondicao = "filtro-que-desativa-a-condicao";
    /// <summary>
    /// Column names in OCTG, used as keys to read values out of the seed dictionaries.
    /// </summary>
    private const string CondicaoDePagamentoCodigo = "GroupNum";
    private const string CondicaoDePagamentoDescricao = "PymntGroup";

    public TestesDoRepositorioCondicoesDePagamento(TesteFixture fixture)
    {
        // xUnit creates a new instance for each test, so migrations run before every test, ahead
        // of any clear or insert on OCTG.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todasAsSboCondicaoDePagamento =
            fixture.Provider.GetRequiredService<ITodasAsSboCondicaoDePagamento>()
            ?? throw new Exception("Serviço ITodasAsSboCondicaoDePagamento não encontrado");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Clears the table before inserting, so rows left by earlier tests do not inflate counts or
    /// collide with seeded keys. Returns the seeded list so callers can compare result counts
    /// against dados.Count.
    /// </summary>
    private List<Dictionary<string, object>> SemearCondicoesDePagamento()
    {
        var dados = DadosDeCondicaoDePagamentoParaTeste.ObterCondicoesDePagamentoParaTeste();
        _banco.LimparTabela(TabelaCondicaoDePagamento);
        _banco.Inserir(TabelaCondicaoDePagamento, dados);
        return dados;
    }

    [Fact]
    public void Deve_ser_possivel_obter_condicao_de_pagamento_pelo_codigo()
    {
        var condicaoParaTeste = DadosDeCondicaoDePagamentoParaTeste
            .ObterCondicoesDePagamentoParaTeste()
            .First();
        _banco.LimparTabela(TabelaCondicaoDePagamento);
        // Inserts only the first seed row, so the lookup cannot succeed by matching another row.
        _banco.Inserir(TabelaCondicaoDePagamento, condicaoParaTeste);

        // The value is stored as object; the (int) unboxing throws InvalidCastException if the
        // seed holds anything other than an int.
        SboCondicaoDePagamento condicaoDePagamento = _todasAsSboCondicaoDePagamento
            .ObterPor((int)condicaoParaTeste[CondicaoDePagamentoCodigo]);

        Assert.NotNull(condicaoDePagamento);
        Assert.Equal((int)condicaoParaTeste[CondicaoDePagamentoCodigo], condicaoDePagamento.Codigo);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_codigo_da_condicao_de_pagamento_nao_existir()
    {
        // Leaves the table empty without reseeding, so the missing code is absent no matter what
        // the seed data contains.
        _banco.LimparTabela(TabelaCondicaoDePagamento);

        SboCondicaoDePagamento? condicaoDePagamento = _todasAsSboCondicaoDePagamento
            .ObterPor(CodigoInexistente);

        Assert.Null(condicaoDePagamento);
    }

    [Fact]
    public void Deve_ser_possivel_obter_condicoes_de_pagamento_por_uma_lista_de_codigos()
    {
        // Arrange
        var condicoesParaTeste = DadosDeCondicaoDePagamentoParaTeste.ObterCondicoesDePagamentoParaTeste();
        _banco.LimparTabela(TabelaCondicaoDePagamento);
        _banco.Inserir(TabelaCondicaoDePagamento, condicoesParaTeste);
        // Asks for every seeded code; the count check below then needs each code to return exactly
        // one row.
        var codigosParaBuscar = condicoesParaTeste
            .Select(c => (int)c[CondicaoDePagamentoCodigo])
            .ToList();

        // Act
        List<SboCondicaoDePagamento> condicoesEncontradas = _todasAsSboCondicaoDePagamento.ObterPor(codigosParaBuscar);

        // Assert
        Assert.NotEmpty(condicoesEncontradas);
        Assert.Equal(condicoesParaTeste.Count, condicoesEncontradas.Count);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_condicoes_de_pagamento()
    {
        // Arrange
        var condicoesParaTeste = DadosDeCondicaoDePagamentoParaTeste.ObterCondicoesDePagamentoParaTeste();
        _banco.LimparTabela(TabelaCondicaoDePagamento);
        _banco.Inserir(TabelaCondicaoDePagamento, condicoesParaTeste);

        // Act
        var condicoesEncontradas = _todasAsSboCondicaoDePagamento.ObterTodas();

        // Assert
        Assert.NotEmpty(condicoesEncontradas);
        Assert.Equal(condicoesParaTeste.Count, condicoesEncontradas.Count);
    }

    [Fact]
    public void Deve_ser_possivel_obter_condicao_de_pagamento_por_campo_de_pesquisa()
    {
        // Arrange
        var condicaoParaTeste = DadosDeCondicaoDePagamentoParaTeste
            .ObterCondicoesDePagamentoParaTeste()
            .First();

        _banco.LimparTabela(TabelaCondicaoDePagamento);
        _banco.Inserir(TabelaCondicaoDePagamento, condicaoParaTeste);

        // Act
        var repositorio = (TodasAsSboCondicaoDePagamento)_todasAsSboCondicaoDePagamento;

        // "Descricao" names the entity property, not the PymntGroup column; the value is taken
        // from PymntGroup and passed through ToString() because the dictionary stores object.
        List<SboCondicaoDePagamento> condicoesEncontradas = repositorio.ObterPor(
            campoDePesquisa: "Descricao",
            valorParaPesquisa: condicaoParaTeste[CondicaoDePagamentoDescricao].ToString()!
        );

        // Assert
        Assert.NotEmpty(condicoesEncontradas);
        Assert.Contains(condicoesEncontradas, c => c.Codigo == (int)condicaoParaTeste[CondicaoDePagamentoCodigo]);
    }

    [Fact]
    public void Deve_retornar_todas_as_condicoes_quando_campo_de_pesquisa_esta_vazio()
    {
        var dados = SemearCondicoesDePagamento();

        // An empty search field means no property filter, so the value is ignored and every seeded
        // row comes back.
        var condicoes = Repositorio.ObterPor(
            campoDePesquisa: string.Empty,
            valorParaPesquisa: ValorDePesquisaIrrelevante);

        Assert.Equal(dados.Count, condicoes.Count);
    }

    [Fact]
    public void Deve_retornar_todas_as_condicoes_quando_valor_de_pesquisa_esta_vazio()
    {
        var dados = SemearCondicoesDePagamento();

        // A named field with an empty value also applies no filter.
        var condicoes = Repositorio.ObterPor(
            campoDePesquisa: "Descricao",
            valorParaPesquisa: string.Empty);

        Assert.Equal(dados.Count, condicoes.Count);
    }

    [Fact]
    public void Deve_retornar_todas_as_condicoes_quando_lista_de_condicao_esta_vazia_e_sem_campo_de_pesquisa()
    {
        var dados = SemearCondicoesDePagamento();

        // An empty condition list with no search field adds no predicate, giving the full table.
        var condicoes = Repositorio.ObterPor(
            condicaoLista: new List<CondicaoListaDeSelecao>());

        Assert.Equal(dados.Count, condicoes.Count);
    }

    [Fact]
    public void Deve_filtrar_por_igualdade_quando_condicao_usa_operacao_igual_a()
    {
        SemearCondicoesDePagamento();

        var condicaoDeBusca = new CondicaoListaDeSelecao
        {
            Propriedade = "Codigo",
            Operacao = CondicaoOperacaoEnum.Igual,
            ValorDaPropriedade = CodigoTrintaSessentaNoventaDias
        };

        // Igual on Codigo with value 2 must match exactly one row; Assert.Single fails on zero or
        // several rows.
        var resultado = Repositorio.ObterPor(condicaoLista: new List<CondicaoListaDeSelecao> { condicaoDeBusca });

        var condicaoEncontrada = Assert.Single(resultado);
        Assert.Equal(2, condicaoEncontrada.Codigo);
    }

    [Fact]
    public void Deve_filtrar_por_substring_quando_condicao_usa_operacao_que_contenha()
    {
        SemearCondicoesDePagamento();

        var condicaoDeBusca = new CondicaoListaDeSelecao
        {
            Propriedade = "Descricao",
            Operacao = CondicaoOperacaoEnum.Contem,
            ValorDaPropriedade = SubstringDias
        };

        // The test expects exactly two seeded descriptions to contain "Dias", and checks each
        // returned Descricao for it.
        var resultado = Repositorio.ObterPor(condicaoLista: new List<CondicaoListaDeSelecao> { condicaoDeBusca });

        Assert.Equal(2, resultado.Count);
        Assert.All(resultado, item => Assert.Contains(SubstringDias, item.Descricao));
    }

    [Fact]
    public void Deve_ignorar_condicao_que_possui_filtros_preenchidos()
    {
        var dados = SemearCondicoesDePagamento();

        var condicaoComFiltrosPreenchidos = new CondicaoListaDeSelecao
        {
            Propriedade = "Codigo",
            Operacao = CondicaoOperacaoEnum.Igual,
            ValorDaPropriedade = CodigoTrintaSessentaNoventaDias,
            Filtros = { FiltroQueDesativaACondicao }
        };

        // The condition would match only code 2 on its own; because Filtros is filled, it is
        // skipped and all rows return.
        var resultado = Repositorio.ObterPor(condicaoLista: new List<CondicaoListaDeSelecao> { condicaoComFiltrosPreenchidos });

        Assert.Equal(dados.Count, resultado.Count);
    }

    [Fact]
    public void Deve_combinar_duas_condicoes_com_criterio_and_por_padrao()
    {
        SemearCondicoesDePagamento();

        // Codigo = 2 and a description containing "Dias" are both required; the second condition's
        // CriterioConsulta joins it to the first.
        var condicoes = new List<CondicaoListaDeSelecao>
        {
            new CondicaoListaDeSelecao
            {
                Propriedade = "Codigo",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = CodigoTrintaSessentaNoventaDias
            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "Descricao",
                Operacao = CondicaoOperacaoEnum.Contem,
                ValorDaPropriedade = SubstringDias,
                CriterioConsulta = CriterioConsultaEnum.And
            }
        };

        var resultado = Repositorio.ObterPor(condicaoLista: condicoes);

        var condicaoEncontrada = Assert.Single(resultado);
        Assert.Equal(2, condicaoEncontrada.Codigo);
    }

    [Fact]
    public void Deve_combinar_duas_condicoes_com_criterio_or_quando_especificado()
    {
        SemearCondicoesDePagamento();

        // Code 1 OR code 3: two rows come back, and code 2 is left out, as the DoesNotContain
        // check confirms.
        var condicoes = new List<CondicaoListaDeSelecao>
        {
            new CondicaoListaDeSelecao
            {
                Propriedade = "Codigo",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = CodigoAVista
            },
            new CondicaoListaDeSelecao
            {
                Propriedade = "Codigo",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = CodigoSessentaDias,
                CriterioConsulta = CriterioConsultaEnum.Or
            }
        };

        var resultado = Repositorio.ObterPor(condicaoLista: condicoes);

        Assert.Equal(2, resultado.Count);
        Assert.Contains(resultado, c => c.Codigo == CodigoAVista);
        Assert.Contains(resultado, c => c.Codigo == CodigoSessentaDias);
        Assert.DoesNotContain(resultado, c => c.Codigo == CodigoTrintaSessentaNoventaDias);
    }

    [Fact]
    public void Deve_combinar_filtro_de_propriedade_com_lista_de_condicao_via_and()
    {
        SemearCondicoesDePagamento();

        var condicaoDeBusca = new CondicaoListaDeSelecao
        {
            Propriedade = "NumeroPrestacao",
            Operacao = CondicaoOperacaoEnum.Igual,
            ValorDaPropriedade = NumeroDeParcelaUnica
        };

        // The field search (description containing "60") is combined by AND with NumeroPrestacao =
        // 1; the test expects code 3 to be the only seeded row that meets both.
        var resultado = Repositorio.ObterPor(
            campoDePesquisa: "Descricao",
            valorParaPesquisa: SubstringSessenta,
            condicaoLista: new List<CondicaoListaDeSelecao> { condicaoDeBusca });

        var condicaoEncontrada = Assert.Single(resultado);
        Assert.Equal(CodigoSessentaDias, condicaoEncontrada.Codigo);
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_nenhum_registro_corresponde_ao_filtro()
    {
        SemearCondicoesDePagamento();

        var condicaoQueNaoCasaComNada = new CondicaoListaDeSelecao
        {
            Propriedade = "Codigo",
            Operacao = CondicaoOperacaoEnum.Igual,
            ValorDaPropriedade = CodigoInexistente
        };

        // A condition that matches nothing gives an empty list, not null; Assert.Empty would throw
        // on null.
        var resultado = Repositorio.ObterPor(condicaoLista: new List<CondicaoListaDeSelecao> { condicaoQueNaoCasaComNada });

        Assert.Empty(resultado);
    }
}
