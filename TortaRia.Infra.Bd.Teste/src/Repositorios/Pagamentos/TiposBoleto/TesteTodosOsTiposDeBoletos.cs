/*
 * Checks against the shared test database that the boleto type repository returns every expected
 * code and description, both as key-value pairs and as typed objects, and that it can load one
 * type by its code. The repository is resolved from the fixture's service provider each time the
 * test class is built.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.TiposBoleto;

/// <summary>
/// Tests in this xUnit collection share the fixture and do not run in parallel with one another.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTiposDeBoletos
{
    private readonly ITodosOsTiposDeBoleto _todosOsTiposDeBoleto;

    public TesteTodosOsTiposDeBoletos(TesteFixture fixture)
    {
        _todosOsTiposDeBoleto =
            fixture.Provider.GetRequiredService<ITodosOsTiposDeBoleto>()
            ?? throw new Exception("Serviço ITodosOsTiposDeBoleto não encontrados");
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos_como_chaves_e_valores()
    {
        var tiposEsperados = DadosDeTiposDeBoletoParaTeste.ObterTiposDeBoletoEsperados();

        var chaveValorRetornado = _todosOsTiposDeBoleto.ObterTodos();

        Assert.NotEmpty(chaveValorRetornado);
        // Each expected pair only has to appear somewhere in the result, so extra stored types do
        // not fail the test.
        foreach (var tipoEsperado in tiposEsperados)
        {
            Assert.Contains(chaveValorRetornado,
                t => t.Key == tipoEsperado.Key && t.Value == tipoEsperado.Value);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos()
    {
        var tiposEsperados = DadosDeTiposDeBoletoParaTeste.ObterTiposDeBoletoEsperados();

        var tiposRetornados = _todosOsTiposDeBoleto.Todos();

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
        TiposDeBoleto tipo = _todosOsTiposDeBoleto.ObterPeloCodigo(1);

        Assert.NotNull(tipo);
        // Codigo is cast to int so it compares with the int literal 1.
        Assert.Equal(1, (int)tipo.Codigo);
        Assert.Equal("Boleto Bancário", tipo.Descricao);
    }
}
