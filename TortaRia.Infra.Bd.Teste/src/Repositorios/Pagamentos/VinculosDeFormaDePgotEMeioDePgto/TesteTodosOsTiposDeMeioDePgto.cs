/*
 * Tests the payment means type repository on the shared test database, comparing its results with
 * the expected list of codes and descriptions. Three reads are covered: all types as key-value
 * pairs, all types as objects, and a single type by code.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTiposDeMeioDePgto
{
    private readonly ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioDePgto;

    public TesteTodosOsTiposDeMeioDePgto(TesteFixture fixture)
    {
        // Resolved each time the test class is built; GetRequiredService throws if the repository
        // is not registered.
        _todosOsTiposDeMeioDePgto =
        fixture.Provider.GetRequiredService<ITodosOsTiposDeMeioDePgto>()
        ?? throw new Exception("Serviço ITodosOsTiposDeMeioDePgto não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos_como_chaves_e_valores()
    {
        var tiposEsperados = DadosDeTipoDeMeioDePagamentoParaTeste.ObterTiposDeMeioDePagamentoEsperados();

        var chaveValorRetornado = _todosOsTiposDeMeioDePgto.ObterTodos();

        Assert.NotEmpty(chaveValorRetornado);
        // Each expected entry is searched for on its own, so order and extra rows do not matter.
        foreach (var tipoEsperado in tiposEsperados)
        {
            Assert.Contains(chaveValorRetornado,
                t => t.Key == tipoEsperado.Key && t.Value == tipoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos()
    {
        var tiposEsperados = DadosDeTipoDeMeioDePagamentoParaTeste.ObterTiposDeMeioDePagamentoEsperados();

        var tiposRetornados = _todosOsTiposDeMeioDePgto.Todos();

        Assert.NotEmpty(tiposRetornados);

        foreach (var tipoEsperado in tiposEsperados)
        {
            Assert.Contains(tiposRetornados, t => 
            t.Codigo == tipoEsperado.Key && t.Descricao == tipoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_um_tipo_pelo_codigo()
    {
        // Code 1 is expected to load with the description "Boleto", as in the expected data list.
        var tipo = _todosOsTiposDeMeioDePgto.ObterPeloCodigo(1);

        Assert.NotNull(tipo);
        Assert.Equal(1, tipo.Codigo);
        Assert.Equal("Boleto", tipo.Descricao);
    }
}
