/*
 * Integration tests for the item repository and for the generic selection list over SboItem, run
 * against a real database. The constructor runs all migrations and resolves the services from the
 * fixture. Each test that reads data first calls SemearItens, which empties the item table and
 * inserts the three rows from DadosDeSboItemParaTeste; the test then queries and compares the
 * results field by field with the expected SboItem objects. The expected counts follow from those
 * three rows. Two tests point at the add-on database, which lacks the item table, and expect an
 * exception that names it.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Itens;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Itens;

/// <summary>
/// xUnit does not run tests of the same collection in parallel, which matters because every test
/// clears and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsSboItem
{
    /// <summary>
    /// Also looked for in exception messages when the table is missing.
    /// </summary>
    private const string TabelaDeItem = "OITM";

    private const int QuantidadeDeItensSemeados = 3;
    /// <summary>
    /// ADIANT01 and ADIANT02 both contain the prefix ADIANT.
    /// </summary>
    private const int QuantidadeDeItensDeAdiantamento = 2;
    /// <summary>
    /// SERV01 matches the code condition and "Material de Embalagem" matches the name condition;
    /// the adiantamento item matches neither.
    /// </summary>
    private const int QuantidadeDeItensDaConsultaPorDuasCondicoesComOr = 2;

    private readonly ITodosOsSboItem _todosOsSboItem;
    private readonly ITodasListaDeSelecao<SboItem> _listaDeSelecaoDeItens;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDadosDaEmpresa;
    private readonly string _bancoDeDadosSemAsTabelasDoSap;

    /// <summary>
    /// xUnit builds a new instance for each test, so the migrations run before every test against
    /// the same database.
    /// </summary>
    public TesteTodosOsSboItem(TesteFixture fixture)
    {
        fixture.Provider
            .GetRequiredService<IFabricaDeMigracoes>()
            .RodarTodasMigracoes();

        _todosOsSboItem = fixture.Provider.GetRequiredService<ITodosOsSboItem>();
        _listaDeSelecaoDeItens = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<SboItem>>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

        // CompanyDb is the database that holds the item table; BancoDeDadosDoAddon serves as a
        // database without it in the failure tests.
        IDbConnectionString dbConnectionString = fixture.Provider.GetRequiredService<IDbConnectionString>();
        _bancoDeDadosDaEmpresa = dbConnectionString.CompanyDb;
        _bancoDeDadosSemAsTabelasDoSap = dbConnectionString.BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_itens_do_banco_de_dados_informado()
    {
        SemearItens();

        SboItem itemDeAdiantamento = DadosDeSboItemParaTeste.ObterItemDeAdiantamento();
        SboItem itemDeEmbalagem = DadosDeSboItemParaTeste.ObterItemDeEmbalagem();
        SboItem itemDeServico = DadosDeSboItemParaTeste.ObterItemDeServico();

        var resultado = _todosOsSboItem.ObterTodosPor(_bancoDeDadosDaEmpresa);

        // The count is checked first, then each item is looked up by code, because the order of
        // the results is not checked.
        Assert.Equal(QuantidadeDeItensSemeados, resultado.Count);

        ValidarSboItem(itemDeAdiantamento, ObterItemDoResultado(resultado, itemDeAdiantamento));
        ValidarSboItem(itemDeEmbalagem, ObterItemDoResultado(resultado, itemDeEmbalagem));
        ValidarSboItem(itemDeServico, ObterItemDoResultado(resultado, itemDeServico));
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_itens_do_banco_de_dados_da_empresa_local_logada_quando_o_banco_nao_for_informado()
    {
        SemearItens();

        SboItem itemDeAdiantamento = DadosDeSboItemParaTeste.ObterItemDeAdiantamento();

        // With no database argument, the repository has to resolve to the database seeded above,
        // since the test expects the three seeded rows.
        var resultado = _todosOsSboItem.ObterTodosPor();

        Assert.Equal(QuantidadeDeItensSemeados, resultado.Count);

        ValidarSboItem(itemDeAdiantamento, ObterItemDoResultado(resultado, itemDeAdiantamento));
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_todos_os_itens_com_a_tabela_de_itens_vazia()
    {
        // The table is emptied and not reseeded, so the query sees zero rows.
        _banco.LimparTabela(TabelaDeItem);

        var resultado = _todosOsSboItem.ObterTodosPor(_bancoDeDadosDaEmpresa);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_estourar_ao_obter_todos_os_itens_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        // ThrowsAny accepts any exception type, including derived ones; only the message is
        // checked for the table name.
        Exception excecao = Assert.ThrowsAny<Exception>(() => _todosOsSboItem.ObterTodosPor(_bancoDeDadosSemAsTabelasDoSap));

        Assert.Contains(TabelaDeItem, excecao.Message);
    }

    [Fact]
    public void Deve_ser_possivel_obter_itens_pelo_campo_e_valor_de_pesquisa()
    {
        SemearItens();

        SboItem itemDeEmbalagem = DadosDeSboItemParaTeste.ObterItemDeEmbalagem();

        // The value is only a fragment of a name, yet exactly one item is expected, so this field
        // and value search has to match partially rather than by equality.
        var resultado = _listaDeSelecaoDeItens.ObterPor(nameof(SboItem.Nome), DadosDeSboItemParaTeste.TrechoDoNomeDoItemDeEmbalagem);

        Assert.Single(resultado);

        ValidarSboItem(itemDeEmbalagem, resultado.First());
    }

    [Fact]
    public void Deve_obter_todos_os_itens_ao_pesquisar_sem_campo_valor_e_condicoes()
    {
        SemearItens();

        SboItem itemDeServico = DadosDeSboItemParaTeste.ObterItemDeServico();

        // With no field, value or conditions, no filter applies and every seeded row comes back.
        var resultado = _listaDeSelecaoDeItens.ObterPor();

        Assert.Equal(QuantidadeDeItensSemeados, resultado.Count);

        ValidarSboItem(itemDeServico, ObterItemDoResultado(resultado, itemDeServico));
    }

    [Fact]
    public void Deve_ser_possivel_obter_itens_por_uma_condicao_de_igualdade()
    {
        SemearItens();

        SboItem itemDeServico = DadosDeSboItemParaTeste.ObterItemDeServico();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            DadosDeSboItemParaTeste.ObterCondicaoPorCodigo(DadosDeSboItemParaTeste.CodigoDoItemDeServico, CondicaoOperacaoEnum.Igual)
        };

        // Igual on SERV01 matches exactly one of the three codes.
        var resultado = _listaDeSelecaoDeItens.ObterPor(condicaoLista: condicoes);

        Assert.Single(resultado);

        ValidarSboItem(itemDeServico, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_itens_por_uma_condicao_que_contenha_o_valor_pesquisado()
    {
        SemearItens();

        SboItem itemDeAdiantamento = DadosDeSboItemParaTeste.ObterItemDeAdiantamento();
        SboItem itemDeEmbalagem = DadosDeSboItemParaTeste.ObterItemDeEmbalagem();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            DadosDeSboItemParaTeste.ObterCondicaoPorCodigo(DadosDeSboItemParaTeste.PrefixoDosCodigosDeAdiantamento, CondicaoOperacaoEnum.Contem)
        };

        // Contem on the code: ADIANT01 matches, ADIANT02 matches and SERV01 does not, giving 2.
        var resultado = _listaDeSelecaoDeItens.ObterPor(condicaoLista: condicoes);

        Assert.Equal(QuantidadeDeItensDeAdiantamento, resultado.Count);

        ValidarSboItem(itemDeAdiantamento, ObterItemDoResultado(resultado, itemDeAdiantamento));
        ValidarSboItem(itemDeEmbalagem, ObterItemDoResultado(resultado, itemDeEmbalagem));
    }

    [Fact]
    public void Deve_ser_possivel_obter_itens_por_duas_condicoes_combinadas_com_o_criterio_or()
    {
        SemearItens();

        SboItem itemDeEmbalagem = DadosDeSboItemParaTeste.ObterItemDeEmbalagem();
        SboItem itemDeServico = DadosDeSboItemParaTeste.ObterItemDeServico();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            DadosDeSboItemParaTeste.ObterCondicaoPorCodigo(
                DadosDeSboItemParaTeste.CodigoDoItemDeServico,
                CondicaoOperacaoEnum.Igual,
                CriterioConsultaEnum.Or
            ),
            DadosDeSboItemParaTeste.ObterCondicaoPorNome(
                DadosDeSboItemParaTeste.TrechoDoNomeDoItemDeEmbalagem,
                CondicaoOperacaoEnum.Contem,
                CriterioConsultaEnum.Or
            )
        };

        // With Or, either condition is enough: SERV01 matches by code and ADIANT02 by name, giving
        // 2.
        var resultado = _listaDeSelecaoDeItens.ObterPor(condicaoLista: condicoes);

        Assert.Equal(QuantidadeDeItensDaConsultaPorDuasCondicoesComOr, resultado.Count);

        ValidarSboItem(itemDeEmbalagem, ObterItemDoResultado(resultado, itemDeEmbalagem));
        ValidarSboItem(itemDeServico, ObterItemDoResultado(resultado, itemDeServico));
    }

    [Fact]
    public void Deve_ser_possivel_obter_itens_por_duas_condicoes_combinadas_com_o_criterio_and()
    {
        SemearItens();

        SboItem itemDeAdiantamento = DadosDeSboItemParaTeste.ObterItemDeAdiantamento();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            DadosDeSboItemParaTeste.ObterCondicaoPorGrupo(
                DadosDeSboItemParaTeste.GrupoDosItensDeAdiantamento,
                CondicaoOperacaoEnum.Igual,
                CriterioConsultaEnum.And
            ),
            DadosDeSboItemParaTeste.ObterCondicaoPorNome(
                DadosDeSboItemParaTeste.TrechoDoNomeDoItemDeAdiantamento,
                CondicaoOperacaoEnum.Contem,
                CriterioConsultaEnum.And
            )
        };

        // With And, both conditions must hold: group 100 gives ADIANT01 and ADIANT02, and only
        // ADIANT01's name contains "Adiantamento", giving 1.
        var resultado = _listaDeSelecaoDeItens.ObterPor(condicaoLista: condicoes);

        Assert.Single(resultado);

        ValidarSboItem(itemDeAdiantamento, resultado.First());
    }

    [Fact]
    public void Deve_ignorar_a_condicao_que_possui_filtros_preenchidos()
    {
        SemearItens();

        SboItem itemDeAdiantamento = DadosDeSboItemParaTeste.ObterItemDeAdiantamento();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            DadosDeSboItemParaTeste.ObterCondicaoIgnoradaPorPossuirFiltros()
        };

        var resultado = _listaDeSelecaoDeItens.ObterPor(condicaoLista: condicoes);

        // All three rows are expected, so the condition with filtros is not applied; if it were,
        // code ZZZ99 would match none.
        Assert.Equal(QuantidadeDeItensSemeados, resultado.Count);

        ValidarSboItem(itemDeAdiantamento, ObterItemDoResultado(resultado, itemDeAdiantamento));
    }

    [Fact]
    public void Deve_combinar_o_campo_de_pesquisa_com_a_condicao_ao_obter_itens()
    {
        SemearItens();

        SboItem itemDeAdiantamento = DadosDeSboItemParaTeste.ObterItemDeAdiantamento();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            DadosDeSboItemParaTeste.ObterCondicaoPorGrupo(DadosDeSboItemParaTeste.GrupoDosItensDeAdiantamento, CondicaoOperacaoEnum.Igual)
        };

        // The field search and the condition both apply: group 100 gives two items and the name
        // fragment narrows them to one.
        var resultado = _listaDeSelecaoDeItens.ObterPor(
            nameof(SboItem.Nome),
            DadosDeSboItemParaTeste.TrechoDoNomeDoItemDeAdiantamento,
            condicoes
        );

        Assert.Single(resultado);

        ValidarSboItem(itemDeAdiantamento, resultado.First());
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_itens_por_um_valor_de_pesquisa_inexistente()
    {
        SemearItens();

        // No seeded row has code ZZZ99.
        var resultado = _listaDeSelecaoDeItens.ObterPor(nameof(SboItem.Codigo), DadosDeSboItemParaTeste.CodigoDeItemInexistente);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_estourar_ao_obter_itens_pela_lista_de_selecao_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        Exception excecao = Assert.ThrowsAny<Exception>(() => _listaDeSelecaoDeItens.ObterPor(
            nameof(SboItem.Codigo),
            DadosDeSboItemParaTeste.CodigoDoItemDeAdiantamento,
            bancoDeDados: _bancoDeDadosSemAsTabelasDoSap
        ));

        Assert.Contains(TabelaDeItem, excecao.Message);
    }

    /// <summary>
    /// Clearing first lets each test start from exactly these three rows, whatever earlier tests
    /// left in the table.
    /// </summary>
    private void SemearItens()
    {
        List<Dictionary<string, object>> itens = DadosDeSboItemParaTeste.ObterItensParaTeste();

        _banco.LimparTabela(TabelaDeItem);
        _banco.Inserir(TabelaDeItem, itens[0]);
        _banco.Inserir(TabelaDeItem, itens[1]);
        _banco.Inserir(TabelaDeItem, itens[2]);
    }

    /// <summary>
    /// First throws when no item has the code, so a missing item fails the test here rather than in
    /// ValidarSboItem.
    /// </summary>
    private SboItem ObterItemDoResultado(List<SboItem> resultado, SboItem itemEsperado)
        => resultado.First(item => item.Codigo == itemEsperado.Codigo);

    /// <summary>
    /// Compares only code, name and group, the three columns that were seeded.
    /// </summary>
    private void ValidarSboItem(SboItem objetoEsperado, SboItem objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
        Assert.Equal(objetoEsperado.GrupoCodigo, objetoDoBanco.GrupoCodigo);
    }
}
