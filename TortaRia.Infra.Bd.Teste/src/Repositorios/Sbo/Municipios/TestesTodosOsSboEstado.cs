/*
 * Integration tests for the state repository against the OCST table. The constructor runs all
 * migrations and takes three things from the shared fixture: the repository, the test-database
 * helper and the configured company database name. Each test clears OCST. Every test except the
 * empty-table case then reinserts the two seed rows from DadosDeSboEstadoParaTeste and reads them
 * back through ObterTodosPor, with or without a database name. Expected objects are rebuilt from
 * the same dictionaries that were inserted, so seed data and assertions stay in step, and results
 * are matched by Codigo rather than by position.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Municipios;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Municipios;

/// <summary>
/// xUnit does not run tests in the same collection in parallel, which matters because these tests
/// clear and refill tables that other classes in this collection also touch.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboEstado
{
    private const string TabelaEstado = "OCST";

    private readonly ITodosOsSboEstado _todosOsSboEstado;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDados;

    public TestesTodosOsSboEstado(TesteFixture fixture)
    {
        // Aplica todas as migrações — sem isso a tabela OCST não existe no SQL Server e o SELECT quebra.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsSboEstado = fixture.Provider.GetRequiredService<ITodosOsSboEstado>()
                            ?? throw new Exception("Serviço ITodosOsSboEstado não encontrado");
        _banco            = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
                            ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");
        // CompanyDb is the database name given to the ObterTodosPor overload that takes one; if it
        // is null, construction fails and no test in the class runs.
        _bancoDeDados     = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
                            ?? throw new Exception("CompanyDb não configurado");
    }

    // --- Obter todos os estados ------------------------------------------------

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_estados()
    {
        var estadosParaTeste = SemearEstados();

        List<SboEstado> estadosObtidos = _todosOsSboEstado.ObterTodosPor();

        Assert.Equal(estadosParaTeste.Count, estadosObtidos.Count);

        foreach (var estadoParaTeste in estadosParaTeste)
        {
            var estadoEsperado = ObterEstadoEsperado(estadoParaTeste);
            // Single fails if a code is missing or appears twice, so together with the count check
            // this shows each seeded state comes back exactly once.
            var resultado      = estadosObtidos.Single(e => e.Codigo == estadoEsperado.Codigo);

            ValidarEstado(estadoEsperado, resultado);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_estados_informando_o_banco_de_dados()
    {
        var estadosParaTeste = SemearEstados();

        List<SboEstado> estadosObtidos = _todosOsSboEstado.ObterTodosPor(_bancoDeDados);

        Assert.Equal(estadosParaTeste.Count, estadosObtidos.Count);

        foreach (var estadoParaTeste in estadosParaTeste)
        {
            var estadoEsperado = ObterEstadoEsperado(estadoParaTeste);
            var resultado      = estadosObtidos.Single(e => e.Codigo == estadoEsperado.Codigo);

            ValidarEstado(estadoEsperado, resultado);
        }
    }

    // --- Tabela vazia ----------------------------------------------------------

    [Fact]
    public void Deve_obter_lista_vazia_quando_nao_houver_estados_cadastrados()
    {
        // Only clears and inserts nothing, so whatever earlier tests left is gone and the
        // repository must return a list with no items.
        _banco.LimparTabela(TabelaEstado);

        List<SboEstado> estadosObtidos = _todosOsSboEstado.ObterTodosPor();

        Assert.Empty(estadosObtidos);
    }

    // --- Semeadura -------------------------------------------------------------

    private List<Dictionary<string, object>> SemearEstados()
    {
        var estados = DadosDeSboEstadoParaTeste.ObterEstadosParaTeste();
        // Clearing before inserting keeps the count assertion exact: with the seed rows SP and RJ,
        // ObterTodosPor must return exactly 2 whatever earlier tests left behind.
        _banco.LimparTabela(TabelaEstado);
        estados.ForEach(estado => _banco.Inserir(TabelaEstado, estado));
        return estados;
    }

    // --- Auxiliares de validação -----------------------------------------------

    private static SboEstado ObterEstadoEsperado(Dictionary<string, object> estadoParaTeste)
    {
        // Reads the same keys that DadosDeSboEstadoParaTeste writes; a key missing from the
        // dictionary would throw KeyNotFoundException here instead of failing an assertion.
        return new SboEstado
        {
            Codigo     = estadoParaTeste["Code"].ToString(),
            Nome       = estadoParaTeste["Name"].ToString(),
            CodigoPais = estadoParaTeste["Country"].ToString(),
        };
    }

    private void ValidarEstado(SboEstado estadoEsperado, SboEstado resultado)
    {
        Assert.Equal(estadoEsperado.Codigo,     resultado.Codigo);
        Assert.Equal(estadoEsperado.Nome,       resultado.Nome);
        Assert.Equal(estadoEsperado.CodigoPais, resultado.CodigoPais);
    }
}
