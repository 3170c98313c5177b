/*
 * Integration tests for the partner fiscal-data repository against the test database. Each data
 * test empties table CRD7, reseeds it through Preparar and checks one lookup against the expected
 * seed rows, searching by partner, address code, address type, database name or CNPJ. The last
 * test only invokes the private mapping method by reflection, to confirm it runs on an empty
 * builder without throwing.
 */
using System.Reflection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros;

/// <summary>
/// Shares the collection with the other repository tests so xUnit does not run them in parallel
/// over the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioDadosFiscaisDoParceiro
{
    private const string Tabela = "CRD7";

    private readonly ITodosOsDadosFiscaisDoParceiro _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IEmpresaLogada _empresa;

    public TestesDoRepositorioDadosFiscaisDoParceiro(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsDadosFiscaisDoParceiro>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _empresa = fixture.Provider.GetRequiredService<IEmpresaLogada>();
    }

    [Fact]
    public void Deve_obter_dado_fiscal_padrao()
    {
        Preparar();

        // ObterPadraoPor returns only the default entry. For F000001 that entry carries the CNPJ
        // checked below, while its other entry carries a different one.
        var dado = _repositorio.ObterPadraoPor("F000001");

        Assert.NotNull(dado);
        Assert.Equal("12.345.678/0001-90", dado.Cnpj);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_dado_padrao_nao_existir()
    {
        Preparar();

        // An unknown partner gives null, not an exception.
        Assert.Null(_repositorio.ObterPadraoPor("INEXISTENTE"));
    }

    [Fact]
    public void Deve_obter_dados_por_parceiro()
    {
        Preparar();

        Assert.Equal(2, _repositorio.ObterPor("F000001", _empresa.CompanyDb).Count);
    }

    [Fact]
    public void Deve_obter_dado_por_parceiro_e_endereco()
    {
        Preparar();

        // Address code ENTREGA selects F000001's second entry, told apart from the default by its
        // different CNPJ.
        var dado = _repositorio.ObterPor("F000001", "ENTREGA", _empresa.CompanyDb);

        Assert.NotNull(dado);
        Assert.Equal("11.222.333/0001-44", dado.Cnpj);
    }

    [Fact]
    public void Deve_obter_todos_os_dados_fiscais()
    {
        Preparar();

        Assert.Equal(3, _repositorio.ObterTodosPor(_empresa.CompanyDb).Count);
    }

    [Fact]
    public void Deve_obter_por_cnpj_sem_simbolos()
    {
        Preparar();

        // The matching row's CNPJ is read back elsewhere with punctuation. This therefore expects
        // a digits-only search to match the formatted value, and for one partner only.
        var dados = _repositorio.ObterPorCnpj("12345678000190");

        Assert.Single(dados);
        Assert.Equal("F000001", dados[0].CodigoDoParceiro);
    }

    [Fact]
    public void Deve_obter_padrao_por_lista_de_parceiros_e_tipo()
    {
        Preparar();

        // Default entries of type Entrega for two partners; two rows are expected in total.
        var dados = _repositorio.ObterTodosPor(["F000001", "F000002"], TipoDeEnderecoEnum.Entrega);

        Assert.Equal(2, dados.Count);
    }

    [Fact]
    public void Deve_obter_padrao_por_parceiro_e_tipo()
    {
        Preparar();

        Assert.NotNull(_repositorio.ObterPor("F000002", TipoDeEnderecoEnum.Entrega));
    }

    [Fact]
    public void Deve_executar_definicao_de_estrutura_vazia()
    {
        var metodo = typeof(TodosOsDadosFiscaisDoParceiro)
            .GetMethod("DefinirExtrutura", BindingFlags.Instance | BindingFlags.NonPublic);

        // Record.Exception captures anything thrown, including the TargetInvocationException that
        // Invoke wraps around errors. So the test only proves the method completes on an empty
        // builder.
        var erro = Record.Exception(() => metodo!.Invoke(_repositorio, [new FluentMappingBuilder(new MappingSchema())]));

        Assert.Null(erro);
    }

    private void Preparar()
    {
        // Clears CRD7 first so each test counts only the rows seeded here.
        _banco.LimparTabela(Tabela);
        DadosDeDadosFiscaisDoParceiroParaTeste.ObterDadosParaTeste().ForEach(x => _banco.Inserir(Tabela, x));
    }
}
