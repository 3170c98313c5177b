/*
 * Integration tests for the renegotiation-parameter repository. Each test resolves the repository
 * and a test database helper from the fixture's service provider. It clears or seeds the
 * IV_IB_RenegociacaoParametro table through the helper, calls one repository method, and checks
 * the result directly or by reading the row back through the helper. Every helper call targets the
 * database named by IBancoDeDadosAddon. Each test resets the table itself, so no test depends on
 * rows left by another.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using LinqToDB;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

/// <summary>
/// Tests in the same xUnit collection run one at a time, so no test can clear and reseed the shared
/// tables while another test is using them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRenegociacaoParametro
{
    /// <summary>
    /// Limpar and Preparar both act on this table, and rows inserted here are read back as
    /// RenegociacaoParametro, so it has to be the table that type maps to.
    /// </summary>
    private const string Tabela = "IV_IB_RenegociacaoParametro";
    private readonly ITodasAsRenegociacaoParametro _repositorio;

    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsRenegociacaoParametro(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRenegociacaoParametro>();

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<MeldeVel.Dominio.CobrancaBancaria.Empresa.IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_todos_os_parametros()
    {
        Preparar();

        var todos = _repositorio.ObterTodos();

        // The seed data is expected to hold exactly three parameters.
        Assert.Equal(3, todos.Count);
    }

    [Fact]
    public void Deve_obter_parametros_pelas_empresas()
    {
        Preparar();

        var resultado = _repositorio
            .ObterTodosPor([1, 3])
            .Select(x => x.EmpresaId);

        // Sequence equality is order-sensitive, so this also requires the repository to return
        // company 1 before company 3.
        Assert.Equal([1, 3], resultado);
    }

    [Fact]
    public void Deve_obter_parametro_pela_empresa()
    {
        Preparar();

        var result = _repositorio
            .ObterPor(2)
            .ContaRenegociacao;

        Assert.Equal("2.2.2", result);
    }

    [Fact]
    public void Deve_obter_parametro_pelo_codigo()
    {
        Preparar();

        // The generated Codigo isn't known in advance, so the expected row is read straight from
        // the table and its key is used for the lookup.
        var esperado = _banco.ObterPor<RenegociacaoParametro>(x => x.EmpresaId == 1, _bancoDoAddon);

        var objetoDoBanco = _repositorio.Obter(esperado.Codigo);

        ValidarParametro(esperado, objetoDoBanco);
    }


    [Fact]
    public void Deve_adicionar_parametro()
    {
        Limpar();

        var dominio = new RenegociacaoParametro
        {
            EmpresaId = 9,
            ContaRenegociacao = "9.9.9",
            DataCadastro = new DateTime(2026, 8, 14)
        };

        var id = _repositorio.Adicionar(dominio);

        // A positive id means the insert returned the generated key, which the read-back below
        // then uses to find the row.
        Assert.True(id > 0);

        var salvo = _banco.ObterPor<RenegociacaoParametro>(x => x.Codigo == id, _bancoDoAddon);

        Assert.Equal("9.9.9", salvo.ContaRenegociacao);
    }


    [Fact]
    public void Deve_atualizar_parametro()
    {
        Preparar();
        var parametro = _banco.ObterPor<RenegociacaoParametro>(x => x.EmpresaId == 1, _bancoDoAddon);
        parametro.ContaRenegociacao = "atualizada";

        _repositorio.Atualizar(parametro);

        var salvo = _banco.ObterPor<RenegociacaoParametro>(x => x.Codigo == parametro.Codigo, _bancoDoAddon);
        Assert.Equal("atualizada", salvo.ContaRenegociacao);
    }

    [Fact]
    public void Deve_remover_parametro()
    {
        Preparar();
        var parametro = _banco.ObterPor<RenegociacaoParametro>(x => x.EmpresaId == 1, _bancoDoAddon);

        _repositorio.RemoverPor(parametro.Codigo);

        var remover = _banco.ObterPor<RenegociacaoParametro>(x => x.Codigo == parametro.Codigo, _bancoDoAddon);
        // The test expects the helper to return null once no row has this Codigo.
        Assert.Null(remover);
    }

    [Fact]
    public void Deve_obter_parametros_pelo_layout_de_relatorio()
    {
        Preparar();

        var total = _repositorio.ObterPorLayoutReletorioId(10).Count;

        // Two of the three seeded rows are expected to carry layout id 10.
        Assert.Equal(2, total);
    }

    private void ValidarParametro(
        RenegociacaoParametro objetoEsperado
        , RenegociacaoParametro objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.EmpresaId, objetoDoBanco.EmpresaId);
        Assert.Equal(objetoEsperado.ContaRenegociacao, objetoDoBanco.ContaRenegociacao);
        Assert.Equal(objetoEsperado.PercentualJuros, objetoDoBanco.PercentualJuros);
        Assert.Equal(objetoEsperado.DataCadastro, objetoDoBanco.DataCadastro);
        Assert.Equal(objetoEsperado.LogoId, objetoDoBanco.LogoId);
        Assert.Equal(objetoEsperado.LayoutReletorioId, objetoDoBanco.LayoutReletorioId);
    }

    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRenegociacaoParametroParaTeste.ObterParametrosParaTeste(), _bancoDoAddon);
    }

    private void Limpar() =>
        _banco.LimparTabela(Tabela, _bancoDoAddon);


}
