/*
 * Tests the user repository and its selection-list query against a real test database, and tests
 * the fluent mapping the repository builds for each SAP version. Each data test reseeds the OUSR
 * table through SemearUsuarios, which clears the table and inserts three rows, so every count it
 * checks is absolute. Expected users come from DadosDeUsuarioSboParaTeste, are matched to results
 * by Codigo, and are compared field by field. The mapping tests open a scope, set the mocked
 * version service, resolve a repository from that scope and call its non-public DefinirExtrutura
 * through reflection on a fresh MappingSchema, then inspect the resulting entity descriptor.
 */
using System.Reflection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Usuarios;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Usuarios;

/// <summary>
/// xUnit runs classes in the same collection one after another, not in parallel, which matters
/// because these tests clear and refill shared tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsUsuariosSbo
{
    /// <summary>
    /// The same name serves three purposes: it is the table cleared and seeded, the table name the
    /// mapping must produce, and text the failing query's exception message must contain.
    /// </summary>
    private const string TabelaDeUsuario = "OUSR";
    /// <summary>
    /// These must agree with the seed data: three rows in total.
    /// </summary>
    private const int QuantidadeDeUsuariosSemeados = 3;
    /// <summary>
    /// Two of the three seeded names contain "Analista": the financial user and the commercial
    /// user.
    /// </summary>
    private const int QuantidadeDeUsuariosAnalistas = 2;
    /// <summary>
    /// The Or test matches "manager" or "comercial", which gives the administrator plus the
    /// commercial user, so two rows.
    /// </summary>
    private const int QuantidadeDeUsuariosDaConsultaPorDuasCondicoesComOr = 2;
    /// <summary>
    /// Found with GetMethod by exact name, so a rename on the repository makes the lookup return
    /// null and the Invoke call fail.
    /// </summary>
    private const string MetodoDeDefinicaoDaEstrutura = "DefinirExtrutura";
    private const bool EhSap10OuSuperior = true;
    private const bool EhAnteriorAoSap10 = false;

    private readonly IServiceProvider _provedor;
    private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;
    private readonly ITodasListaDeSelecao<UsuarioSbo> _listaDeSelecaoDeUsuarios;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// This connection targets the add-on database, which lacks the SAP tables, and is used to
    /// force a query failure.
    /// </summary>
    private readonly string _bancoDeDadosSemAsTabelasDoSap;

    public TesteTodosOsUsuariosSbo(TesteFixture fixture)
    {
        // xUnit builds a new class instance per test, so migrations run before every test and each
        // one starts from the same schema.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _provedor = fixture.Provider;
        _todosOsUsuariosSbo = fixture.Provider.GetRequiredService<ITodosOsUsuariosSbo>();
        _listaDeSelecaoDeUsuarios = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<UsuarioSbo>>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_usuarios()
    {
        SemearUsuarios();
        // The font sizes passed here must equal the seeded values, because ValidarUsuarioSbo also
        // compares TamanhoDaFonte.
        var administradorEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministrador(tamanhoDaFonte: 10);
        var financeiroEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioFinanceiro(tamanhoDaFonte: 12);
        var comercialEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioComercial(tamanhoDaFonte: 14);

        var resultado = _todosOsUsuariosSbo.ObterTodos();

        // Checking the count first ensures the per-user lookups below cannot pass when extra or
        // duplicate rows come back.
        Assert.Equal(QuantidadeDeUsuariosSemeados, resultado.Count);
        ValidarUsuarioSbo(administradorEsperado, ObterUsuarioDoResultado(resultado, administradorEsperado));
        ValidarUsuarioSbo(financeiroEsperado, ObterUsuarioDoResultado(resultado, financeiroEsperado));
        ValidarUsuarioSbo(comercialEsperado, ObterUsuarioDoResultado(resultado, comercialEsperado));
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_todos_os_usuarios_com_a_tabela_de_usuarios_vazia()
    {
        // Nothing is seeded here, so the table is left empty after clearing.
        _banco.LimparTabela(TabelaDeUsuario);

        var resultado = _todosOsUsuariosSbo.ObterTodos();

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_o_usuario_pelo_nome()
    {
        SemearUsuarios();
        var esperado = DadosDeUsuarioSboParaTeste.ObterUsuarioFinanceiro(tamanhoDaFonte: 12);

        var resultado = _todosOsUsuariosSbo.ObterPor(nomeUsuario: "Analista Financeiro");

        ValidarUsuarioSbo(esperado, resultado);
    }

    [Fact]
    public void Deve_retornar_nulo_ao_obter_o_usuario_por_um_nome_inexistente()
    {
        SemearUsuarios();

        var resultado = _todosOsUsuariosSbo.ObterPor(nomeUsuario: "Usuario Inexistente");

        Assert.Null(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_o_usuario_pelo_codigo_numerico()
    {
        SemearUsuarios();
        var esperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministrador(tamanhoDaFonte: 10);

        // Codigo 1 is the administrator's numeric key (the USERID column in the mapping).
        var resultado = _todosOsUsuariosSbo.ObterPor(codigo: 1);

        ValidarUsuarioSbo(esperado, resultado);
    }

    [Fact]
    public void Deve_retornar_nulo_ao_obter_o_usuario_por_um_codigo_numerico_inexistente()
    {
        SemearUsuarios();

        // No seeded row has a negative code, so the lookup must yield null rather than throw.
        var resultado = _todosOsUsuariosSbo.ObterPor(codigo: -1);

        Assert.Null(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_o_usuario_pelo_codigo_de_usuario()
    {
        SemearUsuarios();
        var esperado = DadosDeUsuarioSboParaTeste.ObterUsuarioComercial(tamanhoDaFonte: 14);

        // This looks up by the user code string, not by the numeric key used in ObterPor.
        var resultado = _todosOsUsuariosSbo.ObterPorCodigo(codigoUsuario: "comercial");

        ValidarUsuarioSbo(esperado, resultado);
    }

    [Fact]
    public void Deve_retornar_nulo_ao_obter_o_usuario_por_um_codigo_de_usuario_inexistente()
    {
        SemearUsuarios();

        var resultado = _todosOsUsuariosSbo.ObterPorCodigo(codigoUsuario: "inexistente");

        Assert.Null(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_usuarios_pelo_campo_e_valor_de_pesquisa()
    {
        SemearUsuarios();
        // Selection-list results are compared against the ...DaListaDeSelecao helpers rather than
        // the font-size variants used for ObterTodos.
        var esperado = DadosDeUsuarioSboParaTeste.ObterUsuarioFinanceiroDaListaDeSelecao();
        var esperadoOutro = DadosDeUsuarioSboParaTeste.ObterUsuarioComercialDaListaDeSelecao();

        // The field is given by property name. "Analista" matches two of the three seeded names,
        // so the match is partial rather than exact.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(campoDePesquisa: "Nome", valorParaPesquisa: "Analista");
        Assert.Equal(QuantidadeDeUsuariosAnalistas, resultado.Count);
        ValidarUsuarioSbo(esperado, ObterUsuarioDoResultado(resultado, esperado));
        ValidarUsuarioSbo(esperadoOutro, ObterUsuarioDoResultado(resultado, esperadoOutro));
    }

    [Fact]
    public void Deve_obter_todos_os_usuarios_ao_pesquisar_sem_campo_valor_e_condicoes()
    {
        SemearUsuarios();
        var administradorEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministradorDaListaDeSelecao();
        var financeiroEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioFinanceiroDaListaDeSelecao();
        var comercialEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioComercialDaListaDeSelecao();

        // With no field, value or conditions the query applies no filter and returns all three
        // seeded rows.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor();

        Assert.Equal(QuantidadeDeUsuariosSemeados, resultado.Count);
        ValidarUsuarioSbo(administradorEsperado, ObterUsuarioDoResultado(resultado, administradorEsperado));
        ValidarUsuarioSbo(financeiroEsperado, ObterUsuarioDoResultado(resultado, financeiroEsperado));
        ValidarUsuarioSbo(comercialEsperado, ObterUsuarioDoResultado(resultado, comercialEsperado));
    }

    [Fact]
    public void Deve_ser_possivel_obter_usuarios_por_uma_condicao_de_igualdade()
    {
        SemearUsuarios();
        var administradorEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministradorDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorUsuarioCodigo(
                valorDaPropriedade: "manager",
                operacao: CondicaoOperacaoEnum.Igual,
                criterioConsulta: CriterioConsultaEnum.And)
        };

        // A single equality condition on UsuarioCodigo "manager" narrows the result to the
        // administrator alone.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(condicaoLista: condicoes);

        Assert.Single(resultado);
        ValidarUsuarioSbo(administradorEsperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_usuarios_por_uma_condicao_que_contenha_o_valor_pesquisado()
    {
        SemearUsuarios();
        var financeiroEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioFinanceiroDaListaDeSelecao();
        var comercialEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioComercialDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorNome(
                valorDaPropriedade: "Analista",
                operacao: CondicaoOperacaoEnum.Contem,
                criterioConsulta: CriterioConsultaEnum.And)
        };

        // Contem matches a substring: "Analista" selects the financial user and the commercial
        // user, and leaves out the administrator.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(condicaoLista: condicoes);

        Assert.Equal(QuantidadeDeUsuariosAnalistas, resultado.Count);
        ValidarUsuarioSbo(financeiroEsperado, ObterUsuarioDoResultado(resultado, financeiroEsperado));
        ValidarUsuarioSbo(comercialEsperado, ObterUsuarioDoResultado(resultado, comercialEsperado));
    }

    [Fact]
    public void Deve_ser_possivel_obter_usuarios_por_duas_condicoes_combinadas_com_o_criterio_or()
    {
        SemearUsuarios();
        var administradorEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministradorDaListaDeSelecao();
        var comercialEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioComercialDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorUsuarioCodigo(
                valorDaPropriedade: "manager",
                operacao: CondicaoOperacaoEnum.Igual,
                criterioConsulta: CriterioConsultaEnum.Or),
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorUsuarioCodigo(
                valorDaPropriedade: "comercial",
                operacao: CondicaoOperacaoEnum.Igual,
                criterioConsulta: CriterioConsultaEnum.Or)
        };

        // Both conditions carry Or, so a row passes if either holds: manager (administrator) or
        // comercial (commercial user), giving 2.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(condicaoLista: condicoes);

        Assert.Equal(QuantidadeDeUsuariosDaConsultaPorDuasCondicoesComOr, resultado.Count);
        ValidarUsuarioSbo(administradorEsperado, ObterUsuarioDoResultado(resultado, administradorEsperado));
        ValidarUsuarioSbo(comercialEsperado, ObterUsuarioDoResultado(resultado, comercialEsperado));
    }

    [Fact]
    public void Deve_ser_possivel_obter_usuarios_por_duas_condicoes_combinadas_com_o_criterio_and()
    {
        SemearUsuarios();
        var financeiroEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioFinanceiroDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorNome(
                valorDaPropriedade: "Analista",
                operacao: CondicaoOperacaoEnum.Contem,
                criterioConsulta: CriterioConsultaEnum.And),
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorUsuarioCodigo(
                valorDaPropriedade: "financeiro",
                operacao: CondicaoOperacaoEnum.Igual,
                criterioConsulta: CriterioConsultaEnum.And)
        };

        // With And, both conditions must hold. The name contains "Analista" (financial,
        // commercial) and the code equals "financeiro", which leaves 1 row.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(condicaoLista: condicoes);

        Assert.Single(resultado);
        ValidarUsuarioSbo(financeiroEsperado, resultado.First());
    }

    [Fact]
    public void Deve_ignorar_a_condicao_que_possui_filtros_preenchidos()
    {
        SemearUsuarios();
        var administradorEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministradorDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoIgnoradaPorPossuirFiltros()
        };

        // A condition with filters filled in is skipped rather than applied, so the query behaves
        // as unfiltered and returns all three rows.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(condicaoLista: condicoes);

        Assert.Equal(QuantidadeDeUsuariosSemeados, resultado.Count);
        ValidarUsuarioSbo(administradorEsperado, ObterUsuarioDoResultado(resultado, administradorEsperado));
    }

    [Fact]
    public void Deve_combinar_o_campo_de_pesquisa_com_a_condicao_ao_obter_usuarios()
    {
        SemearUsuarios();
        var comercialEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioComercialDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorUsuarioCodigo(
                valorDaPropriedade: "comercial",
                operacao: CondicaoOperacaoEnum.Igual,
                criterioConsulta: CriterioConsultaEnum.And)
        };

        // The search field and the condition are applied together: "Analista" on Nome leaves
        // financial and commercial, and the code condition keeps only "comercial".
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(campoDePesquisa: "Nome", valorParaPesquisa: "Analista", condicaoLista: condicoes);

        Assert.Single(resultado);
        ValidarUsuarioSbo(comercialEsperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_os_super_usuarios_pela_condicao_de_super_usuario()
    {
        SemearUsuarios();
        var administradorEsperado = DadosDeUsuarioSboParaTeste.ObterUsuarioAdministradorDaListaDeSelecao();
        var condicoes = new List<CondicaoListaDeSelecao>()
        {
            DadosDeUsuarioSboParaTeste.ObterCondicaoPorSuperUsuario(
                valorDaPropriedade: "Y",
                operacao: CondicaoOperacaoEnum.Igual,
                criterioConsulta: CriterioConsultaEnum.And)
        };

        // Only the administrator's seeded row has SUPERUSER "Y".
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(condicaoLista: condicoes);

        Assert.Single(resultado);
        ValidarUsuarioSbo(administradorEsperado, resultado.First());
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_usuarios_por_um_valor_de_pesquisa_inexistente()
    {
        SemearUsuarios();

        // UsuarioCodigo "inexistente" matches no row, so the result is an empty list, not null.
        var resultado = _listaDeSelecaoDeUsuarios.ObterPor(campoDePesquisa: "UsuarioCodigo", valorParaPesquisa: "inexistente");

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_estourar_ao_obter_usuarios_pela_lista_de_selecao_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        // The bancoDeDados argument points the query at the add-on database. Any exception type is
        // accepted, as long as its message names the OUSR table.
        var excecao = Assert.ThrowsAny<Exception>(() =>
            _listaDeSelecaoDeUsuarios.ObterPor(
                campoDePesquisa: "UsuarioCodigo",
                valorParaPesquisa: "manager",
                bancoDeDados: _bancoDeDadosSemAsTabelasDoSap));

        Assert.Contains(TabelaDeUsuario, excecao.Message);
    }

    [Fact]
    public void Deve_definir_o_mapeamento_do_usuario_com_o_tamanho_da_fonte_no_sap_10_ou_superior()
    {
        // The mocked version service and the repository are resolved from the same scope, so the
        // setup below affects the repository used here.
        using var escopo = _provedor.CreateScope();
        var repositorio = ObterRepositorioDaVersaoDoSap(escopo, ehSap10OuSuperior: EhSap10OuSuperior);
        var schema = new MappingSchema();
        var builder = new FluentMappingBuilder(schema);

        // Passing the builder to the private method records the mapping, and Build then applies it
        // to the schema before the descriptor is read.
        ObterMetodoDeDefinicaoDaEstrutura().Invoke(repositorio, [builder]);
        builder.Build();
        var descritor = schema.GetEntityDescriptor(typeof(UsuarioSbo));

        ValidarMapeamentoComumDoUsuario(descritor);
        // On SAP 10 or later, TamanhoDaFonte must be mapped to the FontSize column.
        Assert.Equal("FontSize", descritor.Columns.Single(coluna => coluna.MemberName == nameof(UsuarioSbo.TamanhoDaFonte)).ColumnName);
    }

    [Fact]
    public void Deve_definir_o_mapeamento_do_usuario_sem_o_tamanho_da_fonte_no_sap_anterior_ao_10()
    {
        using var escopo = _provedor.CreateScope();
        var repositorio = ObterRepositorioDaVersaoDoSap(escopo, ehSap10OuSuperior: EhAnteriorAoSap10);
        var schema = new MappingSchema();
        var builder = new FluentMappingBuilder(schema);

        ObterMetodoDeDefinicaoDaEstrutura().Invoke(repositorio, [builder]);
        builder.Build();
        var descritor = schema.GetEntityDescriptor(typeof(UsuarioSbo));

        ValidarMapeamentoComumDoUsuario(descritor);
        // Checking both the member name and the column name confirms the font size is absent under
        // any mapping.
        Assert.DoesNotContain(descritor.Columns, coluna => coluna.MemberName == nameof(UsuarioSbo.TamanhoDaFonte));
        Assert.DoesNotContain(descritor.Columns, coluna => coluna.ColumnName == "FontSize");
    }

    private static ITodosOsUsuariosSbo ObterRepositorioDaVersaoDoSap(IServiceScope escopo, bool ehSap10OuSuperior)
    {
        // Mock.Get only works if the registered ITodosSboVersion is a Moq mock. The setup comes
        // before the structure is defined, so the version check sees the chosen value.
        Mock.Get(escopo.ServiceProvider.GetRequiredService<ITodosSboVersion>())
            .Setup(x => x.EhSap10OuSuperior())
            .Returns(ehSap10OuSuperior);

        // The repository is resolved from the scope whose version service was just configured.
        return escopo.ServiceProvider.GetRequiredService<ITodosOsUsuariosSbo>();
    }

    private static MethodInfo ObterMetodoDeDefinicaoDaEstrutura()
    {
        // Instance | NonPublic is needed because DefinirExtrutura is a private instance method.
        // The null-forgiving operator defers a missing method to a failure at Invoke.
        return typeof(TodosOsUsuariosSbo).GetMethod(
            MetodoDeDefinicaoDaEstrutura,
            BindingFlags.Instance | BindingFlags.NonPublic)!;
    }

    /// <summary>
    /// These checks apply to both SAP versions: the table, the primary key and the four column
    /// names that never depend on the version.
    /// </summary>
    private void ValidarMapeamentoComumDoUsuario(EntityDescriptor descritor)
    {
        Assert.Equal(TabelaDeUsuario, descritor.TableName);
        Assert.True(descritor.Columns.Single(coluna => coluna.MemberName == nameof(UsuarioSbo.Codigo)).IsPrimaryKey);
        Assert.Equal("USERID", ObterNomeDaColuna(descritor, nameof(UsuarioSbo.Codigo)));
        Assert.Equal("U_NAME", ObterNomeDaColuna(descritor, nameof(UsuarioSbo.Nome)));
        Assert.Equal("USER_CODE", ObterNomeDaColuna(descritor, nameof(UsuarioSbo.UsuarioCodigo)));
        Assert.Equal("SUPERUSER", ObterNomeDaColuna(descritor, nameof(UsuarioSbo.SuperUsuario)));
        // Master is not mapped to any column, even though ValidarUsuarioSbo compares it.
        Assert.DoesNotContain(descritor.Columns, coluna => coluna.MemberName == "Master");
    }

    private static string ObterNomeDaColuna(EntityDescriptor descritor, string propriedade)
    {
        // Single fails the test if the member is unmapped or mapped more than once.
        return descritor.Columns.Single(coluna => coluna.MemberName == propriedade).ColumnName;
    }

    private void SemearUsuarios()
    {
        var dados = DadosDeUsuarioSboParaTeste.ObterUsuariosParaTeste();
        // Clearing first keeps repeated seeding from adding duplicate rows, so the table always
        // holds exactly the three rows inserted below.
        _banco.LimparTabela(TabelaDeUsuario);
        // The helper must return at least three rows. Only indexes 0 to 2 are inserted, one row
        // each.
        _banco.Inserir(TabelaDeUsuario, dados[0]);
        _banco.Inserir(TabelaDeUsuario, dados[1]);
        _banco.Inserir(TabelaDeUsuario, dados[2]);
    }

    private UsuarioSbo ObterUsuarioDoResultado(List<UsuarioSbo> resultado, UsuarioSbo usuarioEsperado)
    {
        // Results are matched by Codigo rather than by position, since the queries guarantee no
        // order. First throws if the expected user is missing, which fails the test.
        return resultado.First(usuario => usuario.Codigo == usuarioEsperado.Codigo);
    }

    private void ValidarUsuarioSbo(UsuarioSbo objetoEsperado, UsuarioSbo objetoDoBanco)
    {
        // The users are compared field by field rather than with one equality check, so a failure
        // names the property that differs.
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
        Assert.Equal(objetoEsperado.UsuarioCodigo, objetoDoBanco.UsuarioCodigo);
        Assert.Equal(objetoEsperado.SuperUsuario, objetoDoBanco.SuperUsuario);
        Assert.Equal(objetoEsperado.TamanhoDaFonte, objetoDoBanco.TamanhoDaFonte);
        Assert.Equal(objetoEsperado.Master, objetoDoBanco.Master);
    }
}
