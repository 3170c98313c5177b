/*
 * Integration tests for the cost-centre repository and its selection-list lookup, run against a
 * real test database. xUnit builds a new instance for each test, so the constructor runs all
 * migrations and resolves the services before every test. Each test empties one table, seeds it
 * with rows from the shared test data, and calls a lookup: by code, all rows, by dimension, or by
 * name or condition. The helpers at the end turn a raw seed row into the expected domain object
 * and compare four fields of the result against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CentrosDeCusto;

/// <summary>
/// Tests in this named collection share a fixture and do not run in parallel with each other. This
/// matters because they all clear and refill the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboCentroDeCusto
{
    private readonly ITodosOsSboCentroDeCusto _todosOsSboCentroDeCusto;
    private readonly ITodasListaDeSelecao<SboCentroDeCusto> _todasListaDeSelecaoSboCentroDeCusto;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Holds the company database name from the connection settings. The constructor throws if it
    /// is null, so it is set once construction succeeds.
    /// </summary>
    private readonly string? _bancoDeDados;
    /// <summary>
    /// The single table every test clears and seeds. The repository and selection list are expected
    /// to read from it.
    /// </summary>
    private const string TabelaCentroCusto = "OOCR";

    public TestesTodosOsSboCentroDeCusto(TesteFixture fixture)
    {
        // Migrations run before any service is used, so the table exists before it is cleared or
        // seeded.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsSboCentroDeCusto = fixture.Provider.GetRequiredService<ITodosOsSboCentroDeCusto>()
                                   ?? throw new Exception("Serviço ITodosOsSboCentroDeCusto não encontrado");
        _todasListaDeSelecaoSboCentroDeCusto = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<SboCentroDeCusto>>()
                                               ?? throw new Exception("Serviço ITodasListaDeSelecao<SboCentroDeCusto> não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
                 ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");
        // Passed to EmpresaLocal in the "informando" tests and to the selection list, so those
        // tests target the same database the fixture seeds.
        _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
                        ?? throw new Exception("CompanyDb não configurado");
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pelo_Codigo()
    {
        // First() throws if the test data is empty, so this test needs at least one seed row.
        var centro = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste().First();
        // Indexing throws if the "OcrCode" key is missing. The `!` operators only silence nullable
        // warnings and add no runtime check.
        var codigo = centro["OcrCode"]!.ToString()!;
        var esperado = ObterCentroEsperado(centro);

        // The table is cleared before inserting so rows left by earlier tests cannot change counts
        // or make a lookup match a stale row.
        _banco.LimparTabela(TabelaCentroCusto);
        _banco.Inserir(TabelaCentroCusto, centro);

        var resultado = _todosOsSboCentroDeCusto.ObterPor(codigo);

        Assert.NotNull(resultado);
        ValidarCentroDeCusto(esperado, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pelo_Codigo_informando_a_EmpresaLocal()
    {
        var centro = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste().First();
        var codigo = centro["OcrCode"]!.ToString()!;
        var esperado = ObterCentroEsperado(centro);
        // The company is given the configured database name, so the lookup is pointed at the same
        // database the rows were written to.
        var empresa = new EmpresaLocal { BancoDeDados = _bancoDeDados };

        _banco.LimparTabela(TabelaCentroCusto);
        _banco.Inserir(TabelaCentroCusto, centro);

        var resultado = _todosOsSboCentroDeCusto.ObterPor(codigo, empresa);

        Assert.NotNull(resultado);
        ValidarCentroDeCusto(esperado, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pelo_Codigo_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        var centro = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste().First();
        var codigo = centro["OcrCode"]!.ToString()!;
        var esperado = ObterCentroEsperado(centro);
        // No BancoDeDados is set here. The test still expects the seeded row back, the same as
        // when the name is given.
        var empresa = new EmpresaLocal();

        _banco.LimparTabela(TabelaCentroCusto);
        _banco.Inserir(TabelaCentroCusto, centro);

        var resultado = _todosOsSboCentroDeCusto.ObterPor(codigo, empresa);

        Assert.NotNull(resultado);
        ValidarCentroDeCusto(esperado, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_nulo_ao_buscar_por_Codigo_inexistente()
    {
        var centro = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste().First();
        _banco.LimparTabela(TabelaCentroCusto);
        _banco.Inserir(TabelaCentroCusto, centro);

        // "-1" must not match the seeded row's code. The test relies on the lookup returning null,
        // not throwing, when nothing matches.
        var resultado = _todosOsSboCentroDeCusto.ObterPor("-1");

        Assert.Null(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_Todos_os_CentroDeCusto()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        var resultado = _todosOsSboCentroDeCusto.ObterTodos();

        Assert.NotNull(resultado);
        // Equal counts plus the Single lookup below require every OcrCode in the test data to be
        // unique. A duplicate or missing code makes Single throw.
        Assert.Equal(centros.Count, resultado.Count);

        foreach (var centro in centros)
        {
            var centroEsperado = ObterCentroEsperado(centro);
            // Single fails both when a code is missing from the result and when it appears twice.
            // This catches duplicated rows that the count check alone would let through.
            var resultadoCentro = resultado.Single(x => x.Codigo == centroEsperado.Codigo);
            ValidarCentroDeCusto(centroEsperado, resultadoCentro);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_Todos_os_CentroDeCusto_informando_a_EmpresaLocal()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        var empresa = new EmpresaLocal { BancoDeDados = _bancoDeDados };

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        var resultado = _todosOsSboCentroDeCusto.ObterTodos(empresa);

        Assert.NotNull(resultado);
        Assert.Equal(centros.Count, resultado.Count);

        foreach (var centro in centros)
        {
            var centroEsperado = ObterCentroEsperado(centro);
            var resultadoCentro = resultado.Single(x => x.Codigo == centroEsperado.Codigo);
            ValidarCentroDeCusto(centroEsperado, resultadoCentro);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_Todos_os_CentroDeCusto_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        // This mirrors the earlier test without a database name, this time for the full listing.
        var empresa = new EmpresaLocal();

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        var resultado = _todosOsSboCentroDeCusto.ObterTodos(empresa);

        Assert.NotNull(resultado);
        Assert.Equal(centros.Count, resultado.Count);

        foreach (var centro in centros)
        {
            var centroEsperado = ObterCentroEsperado(centro);
            var resultadoCentro = resultado.Single(x => x.Codigo == centroEsperado.Codigo);
            ValidarCentroDeCusto(centroEsperado, resultadoCentro);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pela_DimensaoId()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        // Builds the expected set by parsing DimCode as an int and keeping only dimension 1. A
        // DimCode that is not numeric makes int.Parse throw before the repository is called.
        var esperados = centros.Where(centro => int.Parse(centro["DimCode"]!.ToString()!) == 1)
            .Select(ObterCentroEsperado)
            .ToList();

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        // Only rows whose dimension is 1 should come back. The count check below rejects any row
        // from another dimension.
        var resultado = _todosOsSboCentroDeCusto.ObterTodosPor(1);

        Assert.NotNull(resultado);
        Assert.Equal(esperados.Count, resultado.Count);

        foreach (var esperado in esperados)
        {
            var item = resultado.Single(x => x.Codigo == esperado.Codigo);
            ValidarCentroDeCusto(esperado, item);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pela_DimensaoId_informando_a_EmpresaLocal()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        var esperados = centros.Where(centro => int.Parse(centro["DimCode"]!.ToString()!) == 1)
            .Select(ObterCentroEsperado)
            .ToList();
        var empresa = new EmpresaLocal { BancoDeDados = _bancoDeDados };

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        var resultado = _todosOsSboCentroDeCusto.ObterTodosPor(1, empresa);

        Assert.NotNull(resultado);
        Assert.Equal(esperados.Count, resultado.Count);

        foreach (var esperado in esperados)
        {
            var item = resultado.Single(x => x.Codigo == esperado.Codigo);
            ValidarCentroDeCusto(esperado, item);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pela_DimensaoId_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        var esperados = centros.Where(centro => int.Parse(centro["DimCode"]!.ToString()!) == 1)
            .Select(ObterCentroEsperado)
            .ToList();
        var empresa = new EmpresaLocal();

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        var resultado = _todosOsSboCentroDeCusto.ObterTodosPor(1, empresa);

        Assert.NotNull(resultado);
        Assert.Equal(esperados.Count, resultado.Count);

        foreach (var esperado in esperados)
        {
            var item = resultado.Single(x => x.Codigo == esperado.Codigo);
            ValidarCentroDeCusto(esperado, item);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pela_lista_de_selecao_usando_campo_de_pesquisa()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        var centroMapeado = centros.First();
        var esperado = ObterCentroEsperado(centroMapeado);
        // The first row's OcrName is used as the search text. It is compared with the result
        // through the domain property "Nome".
        var nome = centroMapeado["OcrName"]!.ToString()!;

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        // Searches by the field "Nome". The test expects exactly one hit, so the first row's name
        // must not match any other seeded row under the list's matching rule.
        var resultado = _todasListaDeSelecaoSboCentroDeCusto.ObterPor("Nome", nome);

        Assert.NotNull(resultado);
        Assert.Single(resultado);
        ValidarCentroDeCusto(esperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pela_lista_de_selecao_usando_condicao()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        // Single throws unless exactly one seed row has DimCode 2. The test data must keep that
        // dimension unique for the assertions to mean anything.
        var esperado = centros.Where(centro => int.Parse(centro["DimCode"]!.ToString()!) == 2)
            .Select(ObterCentroEsperado)
            .Single();

        var condicoes = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                // The condition names the domain property "DimensaoId", not the column "DimCode".
                // The selection list is expected to map it to the column.
                Propriedade = "DimensaoId",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = 2
            }
        };

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        // The search field and text are left empty, so only the condition is expected to narrow
        // the result to the one row with dimension 2.
        var resultado = _todasListaDeSelecaoSboCentroDeCusto.ObterPor(string.Empty, string.Empty, condicoes);

        Assert.NotNull(resultado);
        Assert.Single(resultado);
        ValidarCentroDeCusto(esperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_CentroDeCusto_pela_lista_de_selecao_informando_o_BancoDeDados()
    {
        var centros = DadosCentroDeCustoParaTeste.ObterCentrosDeCustoParaTeste();
        var centroMapeado = centros.First();
        var esperado = ObterCentroEsperado(centroMapeado);
        var nome = centroMapeado["OcrName"]!.ToString()!;

        _banco.LimparTabela(TabelaCentroCusto);
        centros.ForEach(centro => _banco.Inserir(TabelaCentroCusto, centro));

        // No conditions are given, and the database name is passed directly instead of through an
        // EmpresaLocal.
        var resultado = _todasListaDeSelecaoSboCentroDeCusto.ObterPor("Nome", nome, null, _bancoDeDados);

        Assert.NotNull(resultado);
        Assert.Single(resultado);
        ValidarCentroDeCusto(esperado, resultado.First());
    }

    /// <summary>
    /// Builds the expected entity from a raw seed row: OcrCode to Codigo, OcrName to Nome, DimCode
    /// parsed to DimensaoId, and Active as a string to Ativo. For example, a row with DimCode "1"
    /// gives DimensaoId 1. A missing key or a null value throws.
    /// </summary>
    private static SboCentroDeCusto ObterCentroEsperado(Dictionary<string, object?> centroParaTeste)
    {
        return new SboCentroDeCusto
        {
            Codigo = centroParaTeste["OcrCode"]!.ToString()!,
            Nome = centroParaTeste["OcrName"]!.ToString()!,
            DimensaoId = int.Parse(centroParaTeste["DimCode"]!.ToString()!),
            Ativo = centroParaTeste["Active"]!.ToString()!
        };
    }

    /// <summary>
    /// Compares only code, name, dimension and active flag. Any other property on the entity is not
    /// checked by these tests.
    /// </summary>
    private void ValidarCentroDeCusto(SboCentroDeCusto centroEsperado, SboCentroDeCusto resultado)
    {
        Assert.Equal(centroEsperado.Codigo, resultado.Codigo);
        Assert.Equal(centroEsperado.Nome, resultado.Nome);
        Assert.Equal(centroEsperado.DimensaoId, resultado.DimensaoId);
        Assert.Equal(centroEsperado.Ativo, resultado.Ativo);
    }
}
